/*
 * Represents one furniture item the user owns: its placement, storage state and lock state, plus
 * lookups into the master caches for its item, skill and sub-item definitions. Storage is encoded
 * in room_id, where -1 means the item is in storage. Storage and Entry switch that value, and Move
 * changes position and direction. The AppData constructor fills fields from server data. The two
 * id-only constructors build a bare item that leaves room_id and position at 0 and both end times
 * at DateTime.MinValue.
 */
using System;
using UnityEngine;

// ユーザーが持つ家具アイテム
public class UserRoomItemData {
    public long user_room_item_id { get; private set; }
    public long room_item_id { get; private set; }
    public int room_id { get; private set; }
    public int x { get; private set; }
    public int y { get; private set; }
    public int z { get; private set; }
    public int item_direction { get; private set; }
    public int level { get; private set; }
    public bool is_evolving { get; private set; }
    public DateTime evol_end_time { get; private set; }
    public int evol_need_sec { get; private set; }
    public int evol_need_rank { get; private set; }
    public int evol_need_soundoll { get; private set; }
    public DateTime drop_end_time { get; private set; }
    public string drop_text { get; private set; }
    public bool is_storaged {
        get { return this.room_id == -1; }
    }
    public bool is_locked { get; private set; }
    public long subItemId { get; private set; }
    public bool isRuntimeLevelUp { get; private set; }
    public string evolNeedTime { get; private set; }

    public DateTime createdAt { get; private set; }
    public DateTime updatedAt { get; private set; }

    /// <summary>
    /// Logs an error and returns null when the item id is not in the master cache, so callers must
    /// handle null.
    /// </summary>
    public MstRoomItemData mstItem {
        get {
            if (!Cache.mst.room.item.ContainsKey(this.room_item_id)) {
                AppDebug.LogError("[UserRoomItemData] m_room_itemに存在しないキー room_item_id -> " + this.room_item_id, "Develop");
                return null;
            }
            return Cache.mst.room.item[this.room_item_id];
        }
    }

    /// <summary>
    /// Null when the item itself is missing or its skill_id has no entry.
    /// </summary>
    public MstRoomSkillData mstSkill {
        get {
            if (this.mstItem == null) {
                return null;
            }
            if (!Cache.mst.room.roomSkill.ContainsKey(this.mstItem.skill_id)) {
                return null;
            }
            return Cache.mst.room.roomSkill[this.mstItem.skill_id];
        }
    }

    /// <summary>
    /// Sub items are keyed first by the parent room_item_id, then by subItemId; either missing key
    /// logs an error and yields null.
    /// </summary>
    public MstRoomSubItemData mstSubItem {
        get {
            if (!Cache.mst.room.subItem.ContainsKey(this.room_item_id)) {
                AppDebug.LogError("[UserRoomItemData] m_room_sub_itemに存在しないキー room_item_id -> " + this.room_item_id, "Develop");
                return null;
            }
            if (!Cache.mst.room.subItem[this.room_item_id].ContainsKey(this.subItemId)) {
                AppDebug.LogError("[UserRoomItemData] m_room_sub_itemに存在しないキー room_sub_item_id -> " + this.subItemId, "Develop");
                return null;
            }
            return Cache.mst.room.subItem[this.room_item_id][this.subItemId];
        }
    }

    /// <summary>
    /// The AppData constructor sets subItemId to 0, so only items built with a positive subItemId
    /// count as grouped.
    /// </summary>
    public bool isGrouped {
        get { return this.subItemId > 0; }
    }

    public bool isEvolElapsed {
        // DateTime.MinValue marks an unset time, so an item with no evolution end time never
        // counts as elapsed, even though that time is in the past.
        get { return RoomUtility.IsTimeOver(this.evol_end_time) && !DateTime.Equals(this.evol_end_time, DateTime.MinValue); }
    }

    public bool isDropElapsed {
        get { return RoomUtility.IsTimeOver(this.drop_end_time) && !DateTime.Equals(this.drop_end_time, DateTime.MinValue); }
    }

    public UserRoomItemData(AppData appData) {
        this.user_room_item_id = (long)appData["user_room_item_id"];
        this.room_item_id = (long)appData["room_item_id"];
        this.room_id = (int)appData["room_id"];
        this.x = (int)appData["x"];
        this.y = (int)appData["y"];
        this.z = (int)appData["z"];
        this.item_direction = (int)appData["item_direction"];
        this.subItemId = 0;
        this.createdAt = (DateTime)appData["created_at"];
        this.updatedAt = (DateTime)appData["updated_at"];

        if (appData.ContainsKey("is_storaged")) {
            // The storage flag overrides the stored room: 1 forces room_id to -1, and any other
            // value keeps it.
            this.room_id = ((int)appData["is_storaged"]).Equals(1) ? -1 : this.room_id;
        }

        if (appData.ContainsKey("is_locked")) {
            // Without this key, is_locked stays false.
            this.is_locked = ((int)appData["is_locked"]).Equals(1);
        }
    }

    public UserRoomItemData(long itemId, long subItemId) {
        this.room_item_id = itemId;
        this.subItemId = subItemId;
    }

    public UserRoomItemData(long itemId) {
        this.room_item_id = itemId;
    }

    // 位置移動
    public void Move(int x, int y, int z, int direction) {
        this.x = x;
        this.y = y;
        this.z = z;
        this.item_direction = direction;
    }

    // 物置へ搬送
    public void Storage() {
        this.room_id = -1;
    }

    // ルームへ搬送
    public void Entry() {
        // Entry moves the item to the main room, whatever room it was in before.
        this.room_id = Cache.user.param.mainRoomId;
    }

    // UFO移動ロック
    public void Lock() {
        this.is_locked = true;
    }

    // UFO移動ロック解除
    public void Unlock() {
        this.is_locked = false;
    }
}
