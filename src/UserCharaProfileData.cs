using UnityEngine;

/// <summary>
/// キャラプロフィールデータ
/// </summary>
public class UserCharaProfileData
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="appData">キャラクターパラメータ</param>
	public UserCharaProfileData(AppData appData)
	{
        SetData(appData);
	}

    /// <summary>
    /// ユーザーキャラプロフィールID
    /// </summary>
    public int charaProfileUniqueId { get; private set; }

    /// <summary>
    /// ユーザーID
    /// </summary>
    public int userId { get; private set; }

    /// <summary>
    /// キャラプロフィール固有ID
    /// </summary>
	public int charaProfileId { get; private set; }

	/// <summary>
	/// キャラID
	/// </summary>
	public int charaId { get; private set; }


    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="appData">API取得データ</param>
    public void SetData(AppData appData)
    {
		charaProfileUniqueId = (int)appData["id"];
		userId = (int)appData["user_id"];
		charaId = (int)appData["chara_id"];
		charaProfileId = (int)appData["chara_profile_id"];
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
	/// キャラプロフィールマスターデータ
	/// </summary>
	public MstCharaProfileData mstCharaProfileData
	{
		get
		{
			// Only the character level is checked; a missing profile ID under an existing
			// character still throws.
			if (!Cache.mst.charaProfile.ContainsKey(charaId))
			{
                AppDebug.LogError("<color=red>[UserCharaData.mst] 存在しないキャラID: " + charaId + "</color>");
				return null;
			}
			return Cache.mst.charaProfile[charaId][charaProfileId];
		}
	}
}
