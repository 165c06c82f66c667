/*
 * Holds one event episode for the user. It is built from a master row with a given status, or from
 * server data through SetData and SetBaseData. The event id, description and badge grouping come
 * from the master in Cache.mst.storyEventEpisode.
 */
using UnityEngine;

/// <summary>
/// イベントエピソードデータ
/// </summary>
public class UserStoryEventEpisodeData : UserStoryEpisodeBaseData
{

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public UserStoryEventEpisodeData(MstStoryEventEpisodeData mstData, DEFINE_APP.EPISODE.READ_STATUS status = DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN)
	{
		eventEpisodeId = mstData.eventEpisodeId;
		this.status = status;
	}

	/// <summary>
	/// エピソードデータをサーバーから取得したパラメータから生成
	/// </summary>
	public UserStoryEventEpisodeData(AppData appData)
    {
        SetData(appData);
    }

	/// <summary>
	/// イベントエピソードID
	/// </summary>
	public int eventEpisodeId { get; private set; }

    /// <summary>
    /// イベントID
    /// </summary>
    public int eventId { get { return mst.eventId; } }
	
	/// <summary>
	/// エピソードマスターデータ
	/// </summary>
	public MstStoryEventEpisodeData mst
	{
		get
        {
			if (!Cache.mst.storyEventEpisode.ContainsKey(eventEpisodeId))
			{
				// A missing master here is logged with Log, not LogError.
				AppDebug.Log("<color=red>[UserEventEpisodeData] " +
				           "eventEpisodeId:" + eventEpisodeId +
				           " のマスタが存在しない" +
				           "</color>");
				return null;
			}
			return Cache.mst.storyEventEpisode[eventEpisodeId];
        }
	}

	#region UserStoryEpisodeBaseData

	public override IMstUnlockInfo mstUnlock { get { return mst; } }

	public override string description 
	{ 
		get
		{
			if (!isOpen)
			{
				// An unopened episode shows only its story number and a placeholder. Story 3 gives
				// "第3話", then the placeholder on the next line.
				return string.Format("第{0}話\n{1}", mst.storyNo, "？？？？？");
			}
			return mst.description;
		}
	}

	public override string tableName { get { return "user_story_event_episode"; } }
	
	/// <summary>
	/// Badges are grouped by event, with the second grouping id fixed at -1.
	/// </summary>
	public override long baseId1 { get { return mst.eventId; } }

	public override long baseId2 { get { return -1L; } }

	#endregion

	/// <summary>
	/// データセット
	/// </summary>
	/// <param name="appData">API取得データ</param>
	public void SetData(AppData appData)
    {
        eventEpisodeId = (int)appData["event_episode_id"];
		
		SetBaseData(appData);
    }
}
