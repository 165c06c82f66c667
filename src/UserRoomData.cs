/*
 * Holds a user's room record from server data, with width, height and depth clamped to the
 * MST_CONFIG limits.
 */
using UnityEngine;

public class UserRoomData {
    public int user_room_id { get; private set; }
    public string user_id { get; private set; }
    public string room_name { get; private set; }
    public int extend_count { get; private set; }
    public int width { get; private set; }
    public int height { get; private set; }
    public int depth { get; private set; }

    public UserRoomData(AppData appData) {
        user_room_id = (int)appData["user_room_id"];
        user_id = (string)appData["user_id"];
        room_name = (string)appData["room_name"];
        extend_count = (int)appData["extend_count"];
        // Clamping turns an out-of-range value into the nearest limit, so a width below
        // MIN_ROOM_WIDTH is stored as MIN_ROOM_WIDTH.
        width = Mathf.Clamp((int)appData["width"], MST_CONFIG.MIN_ROOM_WIDTH, MST_CONFIG.MAX_ROOM_WIDTH);
        height = Mathf.Clamp((int)appData["height"], MST_CONFIG.MIN_ROOM_HEIGHT, MST_CONFIG.MAX_ROOM_HEIGHT);
        depth = Mathf.Clamp((int)appData["depth"], MST_CONFIG.MIN_ROOM_DEPTH, MST_CONFIG.MAX_ROOM_DEPTH);
    }
}
