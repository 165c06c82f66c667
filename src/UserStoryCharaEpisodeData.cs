/*
 * Holds one character episode for the user. It is built from a master row with a given status, or
 * from server data through SetData, which passes the shared fields to SetBaseData. The character
 * id, description and badge grouping are all read from the episode master in
 * Cache.mst.storyCharaEpisode.
 */
using UnityEngine;

/// <summary>
/// キャラエピソードデータ
/// </summary>
public class UserStoryCharaEpisodeData : UserStoryEpisodeBaseData
{

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public UserStoryCharaEpisodeData(MstStoryCharaEpisodeData mstData, DEFINE_APP.EPISODE.READ_STATUS status = DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN)
	{
		// Master-only construction leaves the base id at 0 and uses the status passed in, which
		// defaults to NOT_OPEN.
		charaEpisodeId = mstData.charaEpisodeId;
		this.status = status;
	}

	/// <summary>
	/// エピソードデータをサーバーから取得したパラメータから生成
	/// </summary>
	public UserStoryCharaEpisodeData(AppData appData)
    {
        SetData(appData);
    }

	/// <summary>
	/// キャラエピソードID
	/// </summary>
	public int charaEpisodeId { get; private set; }

    /// <summary>
    /// キャラID
    /// </summary>
    public int charaId
    {
        get
        {
            if (mst == null)
            {
                AppDebug.LogError("<color=red>" +
                                  "charaEpisodeId:" + charaEpisodeId +
                                  " のマスターが存在しない" +
                                  "</color>");
                // When the master is missing the result is 0, which mstChara then looks up as the
                // character id.
                return 0;
            }
            return mst.charaId;
        }
    }

	/// <summary>
	/// エピソードマスターデータ
	/// </summary>
	public MstStoryCharaEpisodeData mst
	{
		get
        {
			if (!Cache.mst.storyCharaEpisode.ContainsKey(charaEpisodeId))
			{
				AppDebug.LogError("<color=red>" +
				           "charaEpisodeId:" + charaEpisodeId +
				           " のマスターが存在しない" +
				           "</color>");
				return null;
			}
			return Cache.mst.storyCharaEpisode[charaEpisodeId];
        }
	}

    /// <summary>
    /// キャラマスターデータ
    /// </summary>
    public MstCharaData mstChara
    {
        get
        {
            if (!Cache.mst.chara.ContainsKey(charaId))
            {
                AppDebug.LogError("<color=red>" +
                                  "charaId:" + charaId +
                                  " のマスターが存在しない" +
                                  "</color>");
                return null;
            }
            return Cache.mst.chara[charaId];
        }
    }

	#region UserStoryEpisodeBaseData

	public override IMstUnlockInfo mstUnlock { get { return mst; } }

	/// <summary>
	/// description and the badge ids read mst without a null check, so they need the episode's
	/// master entry.
	/// </summary>
	public override string description { get { return mst.description; } }

	public override string tableName { get { return "user_story_chara_episode"; } }
	
	public override long baseId1 { get { return mst.charaId; } }

	/// <summary>
	/// Badges are grouped by character and by episode type.
	/// </summary>
	public override long baseId2 { get { return (int)mst.charaEpisodeType; } }

	#endregion

	/// <summary>
	/// データセット
	/// </summary>
	/// <param name="appData">API取得データ</param>
	public void SetData(AppData appData)
    {
        charaEpisodeId = (int)appData["chara_episode_id"];
		
		// SetBaseData fills the id, user id and status, and sets the badge when the status is
		// UNREAD.
		SetBaseData(appData);
    }
}
