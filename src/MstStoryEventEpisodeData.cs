/*
 * Holds one event story episode. SetBaseData fills the fields shared with main-story episodes,
 * then the event ids are read. The release message is rebuilt by UtilApp from the finished object.
 * Its IMstStoryData members report the EVENT type and the event_episode_id column.
 */
using UnityEngine;

public class MstStoryEventEpisodeData : MstStoryEpisodeBaseData, IMstStoryData, IMstUnlockInfo
{
	public MstStoryEventEpisodeData(AppData data)
	{
		SetData(data);
	}

    public int eventEpisodeId { get; private set; }
    public int eventId { get; private set; }
    public DEFINE_APP.EPISODE.TYPE episodeType { get { return DEFINE_APP.EPISODE.TYPE.EVENT; } }
    public int episodeId { get { return this.eventEpisodeId; } }
    public string episodeIdColumnName { get { return "event_episode_id"; } }
    /// <summary>
    /// storyNo 3 gives "第3話".
    /// </summary>
    public string synopsisTitle { get { return string.Format("第{0}話", this.storyNo); } }
    public override string description { get { return  string.Format("第{0}話\n{1}", this.storyNo, this.storyName); } }

	public override  void SetData(AppData appData)
	{
		// The base fields must come first, so storyNo, storyName, releaseCondition and the raw
		// releaseMessage are set before UtilApp reads this object.
		SetBaseData(appData);
		eventEpisodeId = (int)appData["event_episode_id"];
		eventId = (int)appData["event_id"];

		this.releaseMessage = UtilApp.GetUnlockCharaReleaseMessage( this );
    }
	
}
