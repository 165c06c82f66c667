/*
 * Holds room state read from server data and resolves the room story that can be played with the
 * current main-room avatars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UserRoomCommonData {
    public int order_remain { get; private set; }
    public int room_story_id { get; private set; }

    public UserRoomCommonData(AppData appData) {
        order_remain = (int)appData["order_remain"];
        // room_story_id stays 0 when the key is missing or null.
        if (appData.ContainsKey("room_story_id") && !appData["room_story_id"].isNull) {
            room_story_id = (int)appData["room_story_id"];
        }
    }

    /// <summary>
    /// 再生できるストーリーを返します。
    /// </summary>
    public MstRoomStoryData GetStoryData() {
        if (!Cache.mst.room.story.ContainsKey(this.room_story_id)) {
            return null;
        }

        IList<AvatarData> agents = Cache.user.room.GetMainRoomAvatarData();
        MstRoomStoryData mstData = null;
        List<int> agentCharaIds = new List<int>();

        for (int i=0; i < agents.Count; i++) {
            agentCharaIds.Add(agents[i].charaId);
        }

        bool isPlayable = true;
        mstData = Cache.mst.room.story[this.room_story_id];
        // The story is playable only if every character it needs is among the main room's avatars;
        // a story with no characters is always playable.
        for (int i = 0; i < mstData.charaIds.Count; i++) {
            isPlayable &= agentCharaIds.Contains(mstData.charaIds[i]);
        }

        return isPlayable ? mstData : null;
    }
}
