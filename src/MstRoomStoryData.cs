/*
 * Reads one room-story replay row with up to five character slots and turns them into two parallel
 * lists. A slot counts only when its avatar id is positive. Its balloon text is converted
 * case-insensitively to the balloon enum, so charaIds[i] and balloonTypes[i] always describe the
 * same character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 部屋上で再生できるリプレイデータマスターデータ
/// </summary>
public class MstRoomStoryData : MstBaseData
{
	public MstRoomStoryData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_story_dataマスタID
	/// </summary>
	public int room_story_id { get; private set; }

	/// <summary>登場キャラ1</summary>
	public int avatar_id1 { get; private set; }

	/// <summary>登場キャラ2</summary>
	public int avatar_id2 { get; private set; }

	/// <summary>登場キャラ3</summary>
	public int avatar_id3 { get; private set; }

	/// <summary>登場キャラ4</summary>
	public int avatar_id4 { get; private set; }

	/// <summary>登場キャラ5</summary>
	public int avatar_id5 { get; private set; }

	/// <summary>吹き出しの種類1</summary>
	public string balloon_type1 { get; private set; }

	/// <summary>吹き出しの種類2</summary>
	public string balloon_type2 { get; private set; }

	/// <summary>吹き出しの種類3</summary>
	public string balloon_type3 { get; private set; }

	/// <summary>吹き出しの種類4</summary>
	public string balloon_type4 { get; private set; }

	/// <summary>吹き出しの種類5</summary>
	public string balloon_type5 { get; private set; }

	/// <summary> キャラストーリーの話数ID </summary>
	public int chara_episode_id { get; private set; }

	/// <summary> 解放条件 </summary>
	public string release_condition { get; private set; }

	/// <summary>キャラストーリーの話数ID (下2桁) </summary>
	public int episodeIndex { get; private set; }

	/// <summary>再生に必要なキャラIDのリスト</summary>
	public List<int> charaIds { get; private set; }

	/// <summary>キャラの吹き出しの種類のリスト</summary>
	public List<DEFINE_APP.ROOM.BALLOON_TYPE> balloonTypes { get; private set; }
	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_story_id = (int)appData["room_story_id"];
		avatar_id1 = (int)appData["avatar_id1"];
		avatar_id2 = (int)appData["avatar_id2"];
		avatar_id3 = (int)appData["avatar_id3"];
		avatar_id4 = (int)appData["avatar_id4"];
		avatar_id5 = (int)appData["avatar_id5"];
		balloon_type1 = (string)appData["balloon_type1"];
		balloon_type2 = (string)appData["balloon_type2"];
		balloon_type3 = (string)appData["balloon_type3"];
		balloon_type4 = (string)appData["balloon_type4"];
		balloon_type5 = (string)appData["balloon_type5"];
		chara_episode_id = (int)appData["chara_episode_id"];
		release_condition = (string)appData["release_condition"];
		// Keeps the last two decimal digits of the episode id, so 10203 % 100 gives 3.
		episodeIndex = chara_episode_id % 100;

		// The lists are rebuilt on each SetData call, so reloading a row does not append to old
		// entries.
		charaIds = new List<int>();
		balloonTypes = new List<DEFINE_APP.ROOM.BALLOON_TYPE>();

		// Slots are checked in order, and empty ones are skipped without leaving gaps: avatar ids
		// 5, 0, 8, 0, 0 give charaIds [5, 8] with balloon types from slots 1 and 3. The balloon
		// text of a skipped slot is never converted.
		if (avatar_id1 > 0)
		{
			charaIds.Add(avatar_id1);
			balloonTypes.Add(UtilSystem.ToEnum<DEFINE_APP.ROOM.BALLOON_TYPE>(balloon_type1, StringComparison.OrdinalIgnoreCase));
		}
		if (avatar_id2 > 0)
		{
			charaIds.Add(avatar_id2);
			balloonTypes.Add(UtilSystem.ToEnum<DEFINE_APP.ROOM.BALLOON_TYPE>(balloon_type2, StringComparison.OrdinalIgnoreCase));
		}
		if (avatar_id3 > 0)
		{
			charaIds.Add(avatar_id3);
			balloonTypes.Add(UtilSystem.ToEnum<DEFINE_APP.ROOM.BALLOON_TYPE>(balloon_type3, StringComparison.OrdinalIgnoreCase));
		}
		if (avatar_id4 > 0)
		{
			charaIds.Add(avatar_id4);
			balloonTypes.Add(UtilSystem.ToEnum<DEFINE_APP.ROOM.BALLOON_TYPE>(balloon_type4, StringComparison.OrdinalIgnoreCase));
		}
		if (avatar_id5 > 0)
		{
			charaIds.Add(avatar_id5);
			balloonTypes.Add(UtilSystem.ToEnum<DEFINE_APP.ROOM.BALLOON_TYPE>(balloon_type5, StringComparison.OrdinalIgnoreCase));
		}
	}
}
