/*
 * Holds one character motion for the user. It is built either from a master row alone, leaving the
 * unique id at 0, or from server data through SetData. It exposes what IUserUnlockInfo and
 * IUserBadgeData read: the table name, the unique id column, the badge flag and grouping ids.
 * Master rows are looked up through Cache.mst. A motion counts as open when it has a nonzero
 * unique id or when its master has no release condition.
 */
using UnityEngine;
using System;

public class UserCharaMotionData : IUserUnlockInfo, IUserBadgeData
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UserCharaMotionData(MstCharaMotionData mstCharaMotionData)
	{
		// The unique id stays 0 here, so isOpen depends only on the master's release condition.
		charaMotionId = mstCharaMotionData.charaMotionId;
		charaId = mstCharaMotionData.charaId;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="appData">モーションパラメータ</param>
	public UserCharaMotionData(AppData appData)
	{
		SetData(appData);
	}

    /// <summary>
    /// ユーザーモーションID
    /// </summary>
    public int charaMotionUniqueId { get; private set; }

	/// <summary>
	/// ユーザーID
	/// </summary>
	public int userId { get; private set; }

    /// <summary>
    /// キャラモーション固有ID
    /// </summary>
    public int charaMotionId { get; private set; }

    /// <summary>
    /// キャラID
    /// </summary>
	public int charaId { get; private set; }

    /// <summary>
    /// 表示中か
    /// </summary>
    public bool isOpen
    {
        get
        {
            return charaMotionUniqueId != 0 || String.IsNullOrEmpty(mstCharaMotionData.releaseCondition);
        }
    }

	#region IUserExistInfo implement

	public long uniqueID { get { return charaMotionUniqueId;  } }

	public string uniqueColumnName { get { return "id"; } }

	public string tableName { get { return "user_chara_motion"; } }

	#endregion

	# region IUserBadgeData

	public bool isBadge { get; set;}

	/// <summary>
	/// Badges are grouped by character, and the second grouping id is fixed at -1.
	/// </summary>
	public long baseId1 { get { return charaId; } }

	public long baseId2 { get { return -1L; } }

	#endregion

	#region IUserUnlockInfo implement

	public IMstUnlockInfo mstUnlock { get { return mstCharaMotionData; } }

	#endregion

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="appData">API取得データ</param>
    public void SetData(AppData appData)
    {
        charaMotionUniqueId = (int)appData["id"];
		userId = (int)appData["user_id"];
		charaId = (int)appData["chara_id"];
		charaMotionId = (int)appData["chara_motion_id"];
		// Only the integer 1 sets the badge; any other value clears it.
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
	/// キャラモーションマスターデータ
	/// </summary>
	public MstCharaMotionData mstCharaMotionData
	{
		get
		{
			// This lookup has no key check, unlike mstCharaData, so both the character id and the
			// motion id must exist in the master. isOpen and mstUnlock both read through here.
			return Cache.mst.charaMotion[charaId][charaMotionId];
		}
	}
}
