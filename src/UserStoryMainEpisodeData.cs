/// <summary>
/// メインエピソードデータ
/// </summary>
public class UserStoryMainEpisodeData : UserStoryEpisodeBaseData
{

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public UserStoryMainEpisodeData(MstStoryMainEpisodeData mstData, DEFINE_APP.EPISODE.READ_STATUS status = DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN)
	{
		mainEpisodeId = mstData.mainEpisodeId;
		// The part id comes from the chapter master, so the episode's chapter must exist there.
		partId = Cache.mst.storyMainChapter[mstData.chapterId].partId;
		chapterId = mstData.chapterId;
		this.status = status;
	}

	/// <summary>
	/// エピソードデータをサーバーから取得したパラメータから生成
	/// </summary>
	public UserStoryMainEpisodeData(AppData appData)
    {
        SetData(appData);
    }

    /// <summary>
    /// ID
    /// </summary>
	public int id { get; private set;}

    /// <summary>
    /// ユーザーID
    /// </summary>
	public string userId { get; private set;}

	/// <summary>
	/// エピソードID
	/// </summary>
	public int mainEpisodeId { get; private set;}
	/// <summary>
	/// パートID
	/// </summary>
	public int partId { get; private set; }
	/// <summary>
	/// チャプターID
	/// </summary>
	public int chapterId { get; private set; }

	/// <summary>
	/// エピソードマスターデータ
	/// </summary>
	public MstStoryMainEpisodeData mst
	{
		get
        {
			if (!Cache.mst.storyMainEpisode.ContainsKey(mainEpisodeId))
			{
				// Returns null after logging. description and mstChapter read this value without
				// checking it.
				AppDebug.LogError("<color=red>storyId:" + mainEpisodeId + " のマスターが存在しない</color>");
				return null;
			}
			return Cache.mst.storyMainEpisode[mainEpisodeId];
        }
	}

	/// <summary>
	/// チャプターマスターデータ
	/// </summary>
	public MstStoryMainChapterData mstChapter
	{
		get
		{
			// Uses the chapter id from the episode master, not the stored chapterId.
			if (!Cache.mst.storyMainChapter.ContainsKey(mst.chapterId))
			{
				AppDebug.LogError("<color=red>chapterId:" + mst.chapterId + " のマスターが存在しない</color>");
				return null;
			}
			return Cache.mst.storyMainChapter[mst.chapterId];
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
				// An unopened episode shows its story number and a placeholder instead of the
				// description.
				return string.Format("第{0}話\n{1}", mst.storyNo, "？？？？？");
			}
			return mst.description;
		}
	}

	public override string tableName { get { return "user_story_main_episode"; } }
	
	/// <summary>
	/// Badges are grouped by part and then by chapter.
	/// </summary>
	public override long baseId1 { get { return partId; } }

	public override long baseId2 { get { return chapterId; } }

	#endregion

  #region serverGet:APIからデータを取得して設定

	/// <summary>
	/// データセット
	/// </summary>
	/// <param name="appData">API取得データ</param>
	public void SetData(AppData appData)
    {
		// Accepts either main_episode_id or story_id as the episode id. With neither,
		// mainEpisodeId keeps its previous value, which is 0 for a new instance.
		if (appData.ContainsKey("main_episode_id")) {
    	  mainEpisodeId = (int)appData["main_episode_id"];		// エピソードID
		} else if (appData.ContainsKey("story_id")) {
      mainEpisodeId = (int)appData["story_id"];		// エピソードID
		}
		partId = (int)appData["part_id"];							// パート
		chapterId = (int)appData["chapter_id"];			// 章
		// Run last, so the status and badge come from the same data as the ids.
		SetBaseData(appData);
    }

	#endregion
}
