/*
 * Holds one character radio entry for the user. It is built from a master row alone, with id 0
 * meaning not held, or from server data. It supplies unlock and badge information keyed by the
 * user_chara_radio table. Open means it has a nonzero id or its master has no release condition.
 */
using UnityEngine;
using System;

public class UserCharaRadioData : IUserUnlockInfo, IUserBadgeData
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="mstCharaRadioData">キャララジオマスターデータ</param>
	public UserCharaRadioData(MstCharaRadioData mstCharaRadioData)
	{
		// id stays 0 here, so isOpen depends on the master's release condition.
		chara_radio_id = mstCharaRadioData.chara_radio_id;
		chara_id = mstCharaRadioData.chara_id;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="appData">ラジオパラメータ</param>
	public UserCharaRadioData(AppData appData)
	{
        id = (int)appData["id"];
        user_id = (string)appData["user_id"];
        chara_radio_id = (int)appData["chara_radio_id"];
        chara_id = (int)appData["chara_id"];
        // The badge is set only when badge_flg is exactly 1.
        isBadge = ((int)appData["badge_flg"]).Equals(1);
    }

    /// <summary>
    /// ユニークID
    /// </summary>
    public int id { get; private set; }

	/// <summary>
	/// ユーザーID
	/// </summary>
	public string user_id { get; private set; }

	/// <summary>
	/// ラジオID
	/// </summary>
	public int chara_radio_id { get; private set; }

    /// <summary>
    /// キャラID
    /// </summary>
    public int chara_id { get; private set; }

    /// <summary>
    /// 表示中か
    /// </summary>
    public bool isOpen
    {
        get
        {
            return id != 0 || String.IsNullOrEmpty(mstCharaRadioData.releaseCondition);
        }
    }

    /// <summary>
	/// キャララジオマスターデータ
    /// </summary>
    MstCharaRadioData mstCharaRadioData
	{
		get
		{
			// The master is looked up by radio id alone in charaRadioPK. A missing entry returns
			// null without logging, and both isOpen and mstUnlock read this value.
			if (!Cache.mst.charaRadioPK.ContainsKey(chara_radio_id))
            {
				return null;
            }
			return Cache.mst.charaRadioPK[chara_radio_id];
		}
    }

	#region IUserUnlockInfo implement

	public IMstUnlockInfo mstUnlock { get { return mstCharaRadioData; } }

	#endregion

	#region IUserExistInfo implement

	public long uniqueID { get { return id;  } }

	public string uniqueColumnName { get { return "id"; } }

	public string tableName { get { return "user_chara_radio"; } }

	#endregion

	# region IUserBadgeData

	public bool isBadge { get; set;}

	/// <summary>
	/// Badges are grouped by character, with the second grouping id fixed at -1.
	/// </summary>
	public long baseId1 { get { return chara_id; } }

	public long baseId2 { get { return -1L; } }

	#endregion
}
