/*
 * Holds one master-data row for a sub item attached to a parent item: its x/y/z offsets, depth,
 * height and width. The constructor fills every property through SetData, which reads each of the
 * eight keys by name and casts it directly to long or int.
 */
using UnityEngine;

public class MstRoomSubItemData : MstBaseData {
    
    public long room_sub_item_id { get; private set; }
    public long parent_item_id   { get; private set; }
    public int  offset_x         { get; private set; }
    public int  offset_y         { get; private set; }
    public int  offset_z         { get; private set; }
    public int  depth            { get; private set; }
    public int  height           { get; private set; }
    public int  width            { get; private set; }

    public MstRoomSubItemData(AppData data) {
        SetData(data);
    }

    public override void SetData(AppData appData) {
        room_sub_item_id = (long)appData["room_sub_item_id"];
        parent_item_id   = (long)appData["parent_item_id"];
        offset_x         = (int)appData["offset_x"];
        offset_y         = (int)appData["offset_y"];
        offset_z         = (int)appData["offset_z"];
        depth            = (int)appData["depth"];
        height           = (int)appData["height"];
        width            = (int)appData["width"];
    }
}
