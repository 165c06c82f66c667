/*
 * Records which cached room items changed during an edit and applies each change straight to the
 * cached UserRoomItemData, then builds the update payload from that cache. Move and Add register
 * an item id once and change the cached data. SetRadioColor writes the color to the cached room
 * status and raises a flag. GetUpdateJson reads each registered item's current cached state, so
 * the payload reflects the latest values rather than the sequence of edits. Clear resets both
 * kinds of change.
 */
using UnityEngine;

using System.Collections.Generic;

public class RoomFurnitureHistory {

    /// <summary>
    /// Ids of changed items, kept unique by the Contains checks in Move and Add; its order sets the
    /// order of entries in the JSON.
    /// </summary>
    private List<long> historyIds;

    public RoomFurnitureHistory(){
        historyIds = new List<long>();
    }

    /// <summary>
    /// True when items or the radio color changed since the last Clear.
    /// </summary>
    public bool isUpdate {
        get {
            bool value = false;

            value |= this.isChangedItem;
            value |= this.isChangedRadioColor;

            return value;
        }
    }

    public bool isChangedItem {
        get { return this.historyIds.Count >= 1; }
    }

    public bool isChangedRadioColor {
        get;
        private set;
    }

    /// <summary>
    /// An id missing from the cache is ignored entirely: nothing is recorded and nothing moves.
    /// </summary>
    public void Move(long userRoomItemId, RoomFurnitureBase item)
    {
        if (Cache.user.room.item.ContainsKey(userRoomItemId)) {
            UserRoomItemData data = Cache.user.room.item[userRoomItemId];
            if (!this.historyIds.Contains(data.user_room_item_id)) {
                this.historyIds.Add(data.user_room_item_id);
            }

            // The new position is the furniture's current cell and direction, so the furniture
            // must already sit on its destination cell.
            data.Move(item.cell.x, item.cell.y, item.cell.z, item.direction);
        }
    }

    public void Add(long userRoomItemId, DEFINE_APP.ROOM.HISTOTY_TYPE historyType)
    {
        if (Cache.user.room.item.ContainsKey(userRoomItemId)) {
            UserRoomItemData data = Cache.user.room.item[userRoomItemId];
            if (!this.historyIds.Contains(data.user_room_item_id)) {
                this.historyIds.Add(data.user_room_item_id);
            }

            // Any other history type still records the id but leaves the data unchanged.
            switch (historyType)
            {
                case DEFINE_APP.ROOM.HISTOTY_TYPE.STORAGE: data.Storage(); break;
                case DEFINE_APP.ROOM.HISTOTY_TYPE.ENTRY: data.Entry(); break;
                case DEFINE_APP.ROOM.HISTOTY_TYPE.LOCK: data.Lock(); break;
                case DEFINE_APP.ROOM.HISTOTY_TYPE.UNLOCK: data.Unlock(); break;
            }
        }
    }

    public void SetRadioColor(Color color)
    {
        Cache.user.room.status.SetRadioColor(color);

        this.isChangedRadioColor = true;
    }

    public void Clear()
    {
        this.historyIds.Clear();

        this.isChangedRadioColor = false;
    }

    public string GetUpdateJson()
    {
        // Returns empty when no items changed, even if the radio color did; the color is read
        // separately through GetRadioColorCode.
        if( this.isChangedItem == false ){
            return string.Empty;
        }

        List<Dictionary<string, object>> updateList = new List<Dictionary<string, object>>();

        UserRoomItemData updateItemData;
        for (int i = 0; i < this.historyIds.Count; i++) {
            // Ids whose items have since left the cache are skipped, so the result can still be
            // empty.
            if (Cache.user.room.item.ContainsKey(this.historyIds[i])) {
                updateItemData = Cache.user.room.item[this.historyIds[i]];

                Dictionary<string, object> updateItem = new Dictionary<string, object>();
                updateItem.Add("user_room_item_id", updateItemData.user_room_item_id);
                // Stored items are sent with room_id -1; placed items are sent with the user's
                // main room id.
                updateItem.Add("room_id", (updateItemData.is_storaged)? -1 : Cache.user.param.mainRoomId);
                updateItem.Add("room_item_id", updateItemData.room_item_id);
                updateItem.Add("x", updateItemData.x);
                updateItem.Add("y", updateItemData.y);
                updateItem.Add("z", updateItemData.z);
                updateItem.Add("item_direction", updateItemData.item_direction);
                // The lock flag is sent as 1 or 0 rather than a boolean.
                updateItem.Add("is_locked", updateItemData.is_locked ? 1 : 0);

                updateList.Add(updateItem);
            }
        }

        return (updateList.Count >= 1)? MiniJSON.Json.Serialize(updateList) : string.Empty;
    }

    public string GetRadioColorCode()
    {
        // ToHtmlStringRGB gives six hex digits without alpha, so pure red becomes "FF0000" and is
        // returned as "#FF0000".
        string value = ColorUtility.ToHtmlStringRGB(Cache.user.room.status.radioColor);
        return string.Format("#{0}", value);
    }
}
