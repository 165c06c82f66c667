/*
 * Holds one saved room layout slot: its name, room size, registration date and a thumbnail kept as
 * a PNG file per slot. The AppData constructor marks the slot registered and loads its thumbnail
 * from disk. The slot constructor builds an unregistered placeholder named after its slot, with no
 * size or thumbnail. SaveThumbnail and LoadThumbnail use the same slot-based path, so a saved
 * image is found again through the same slot index.
 */
using System;
using System.IO;
using UnityEngine;

public class UserRoomPresetData {

    public int       user_room_favorite_id { get; private set; }
    public string    name                  { get; private set; }
    public int       width                 { get; private set; }
    public int       height                { get; private set; }
    public int       depth                 { get; private set; }
    public DateTime  registered_date       { get; private set; }
    public Texture2D thumbnail             { get; private set; }
    public bool      isRegister            { get; private set; }
    public bool      isEdit                { get; private set; }
    public bool      isLock                { get; private set; }

    /// <summary>
    /// slotIndex is another name for user_room_favorite_id; setting one changes both.
    /// </summary>
    public int    slotIndex   { get { return user_room_favorite_id; } set { user_room_favorite_id = value; } }
    public string defaultName { get { return string.Format("お気に入り {0}", slotIndex); } }
    /// <summary>
    /// Falls back to the default name when name is null or empty.
    /// </summary>
    public string editName    { get { return string.IsNullOrEmpty(name) ? defaultName : name; } }

    public string timeStamp {
        // Formats the date as year/month/day hour:minute in 24-hour time.
        get { return registered_date.ToString("yyyy/MM/dd HH:mm"); }
    }

    /// <summary>
    /// {0:d2} pads the slot number to two digits, so slot 3 gives preset_thumbnail_03.png.
    /// </summary>
    private const string THUMBNAIL_PATH = "user_temp/room/preset_thumbnail_{0:d2}.png";

    /// <summary>
    /// カスタムコンストラクタ
    /// </summary>
    /// <param name="appData"></param>
    public UserRoomPresetData(AppData appData) {
        this.SetData(appData);
        this.LoadThumbnail();
    }

    /// <summary>
    /// カスタムコンストラクタ
    /// </summary>
    public UserRoomPresetData(int slotIndex, bool isLock) {
        this.user_room_favorite_id = slotIndex;
        this.name                  = this.defaultName;
        this.registered_date       = DateTime.Now;

        this.isRegister            = false;
        this.isEdit                = false;
        this.isLock                = isLock;
    }

    public void SetData(AppData appData) {
        this.user_room_favorite_id = (int)appData["user_room_favorite_id"];
        this.name                  = (string)appData["name"];
        this.width                 = (int)appData["width"];
        this.height                = (int)appData["height"];
        this.depth                 = (int)appData["depth"];
        this.registered_date       = (DateTime)appData["registered_date"];

        // Data from the server always counts as registered, with edit and lock cleared.
        this.isRegister  = true;
        this.isEdit      = false;
        this.isLock      = false;
    }

    public void SetEditMode(bool isEditMode) {
        this.isEdit = isEditMode;
    }

    public void SetName(string name) {
        this.name = name;
    }

    public void SetThumbnail(Texture2D thumbnail) {
        this.thumbnail = thumbnail;
    }

    public void UpdateRegisteredDate(DateTime registeredDate) {
        this.registered_date = registeredDate;
    }

    public void LoadThumbnail() {
        string path = DEFINE_APP.FILE.TEMP_PATH + string.Format(THUMBNAIL_PATH, this.slotIndex);
        // When no file exists, the current thumbnail is kept. LoadImage resizes the texture to fit
        // the image, so THUMBNAIL_SIZE only sets the starting size.
        if (File.Exists(path)) {
            byte[] bytes = File.ReadAllBytes(path);
            this.thumbnail = new Texture2D((int)DEFINE_APP.ROOM.THUMBNAIL_SIZE.x, (int)DEFINE_APP.ROOM.THUMBNAIL_SIZE.y, TextureFormat.ARGB32, false);
            this.thumbnail.LoadImage(bytes);
        }
    }

    public void SaveThumbnail() {
        string path = DEFINE_APP.FILE.TEMP_PATH + string.Format(THUMBNAIL_PATH, this.slotIndex);

        if (this.thumbnail != null) {
            // Nothing is written when there is no thumbnail; an existing file for the slot is
            // overwritten.
            if (!File.Exists(path)) UtilFile.MakeDirectory(path);
            File.WriteAllBytes(path, this.thumbnail.EncodeToPNG());
        }
    }
}
