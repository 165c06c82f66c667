/*
 * Holds one character voice line for the user. It is built from a master row alone, with unique id
 * 0, or from server data through SetData. It supplies unlock and badge information for the
 * user_chara_voice table. The line counts as open when it has a unique id or its master has no
 * release condition.
 */
using UnityEngine;
using System;

/// <summary>
/// キャラセリフデータ
/// </summary>
public class UserCharaVoiceData : IUserUnlockInfo, IUserBadgeData
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UserCharaVoiceData(MstCharaVoiceData mstCharaVoiceData)
	{
		// The unique id stays 0 here, so isOpen relies only on the master's release condition.
		charaVoiceId = mstCharaVoiceData.charaVoiceId;
		charaId = mstCharaVoiceData.charaId;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="appData">セリフパラメータ</param>
	public UserCharaVoiceData(AppData appData)
	{
		SetData(appData);
	}

    /// <summary>
    /// ユーザーセリフID
    /// </summary>
    public int charaVoiceUniqueId { get; private set; }

	/// <summary>
	/// ユーザーID
	/// </summary>
	public int userId { get; private set; }

    /// <summary>
    /// キャラセリフ固有ID
    /// </summary>
    public long charaVoiceId { get; private set; }

    /// <summary>
    /// キャラID
    /// </summary>
	public int charaId { get; private set; }

	#region IUserExistInfo implement

	public long uniqueID { get { return charaVoiceUniqueId;  } }

	public string uniqueColumnName { get { return "id"; } }

	public string tableName { get { return "user_chara_voice"; } }

	#endregion

	# region IUserBadgeData

	public bool isBadge { get; set;}

	/// <summary>
	/// Badges are grouped by character, with the second grouping id fixed at -1.
	/// </summary>
	public long baseId1 { get { return charaId; } }

	public long baseId2 { get { return -1L; } }

	#endregion

    /// <summary>
    /// 表示中か
    /// </summary>
    public bool isOpen
    {
        get
        {
            // The master row is needed here whenever the unique id is 0.
            return charaVoiceUniqueId != 0 || String.IsNullOrEmpty(mstCharaVoiceData.releaseCondition);
        }
    }

	#region IUserUnlockInfo implement

	public IMstUnlockInfo mstUnlock { get { return mstCharaVoiceData; } }

	#endregion

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="appData">API取得データ</param>
    public void SetData(AppData appData)
    {
        charaVoiceUniqueId = (int)appData["id"];
		userId = (int)appData["user_id"];
		charaId = (int)appData["chara_id"];
		// chara_voice_id is cast to long, unlike the other ids, which are cast to int.
		charaVoiceId = (long)appData["chara_voice_id"];
		// Only the integer 1 sets the badge.
		isBadge = (int)appData["badge_flg"] == 1;
    }

	/// <summary>
	/// キャラマスターデータ
	/// </summary>
	public MstCharaData mstCharaData
	{
		get
		{
			if (!Cache.mst.chara.ContainsKey(charaId))
			{
                AppDebug.LogError("<color=red>[UserCharaData.mst] 存在しないキャラID: " + charaId + "</color>");
				return null;
			}
			return Cache.mst.chara[charaId];
		}
	}

	/// <summary>
	/// キャラセリフマスターデータ
	/// </summary>
	public MstCharaVoiceData mstCharaVoiceData
	{
		get
		{
			// Only the character key is checked, so a voice id that is absent under a known
			// character is not caught by this check.
			if (!Cache.mst.charaVoice.ContainsKey(charaId))
			{
                AppDebug.LogError("<color=red>[UserCharaData.mst] 存在しないキャラID: " + charaId + "</color>");
				return null;
			}
			return Cache.mst.charaVoice[charaId][charaVoiceId];
		}
	}
}
