/*
 * The abstract base parses the columns that main and event episodes share: story number, name,
 * background path, audio list, release fields and release time. Each subclass's SetData calls
 * SetBaseData first, then reads its own ids. It then replaces releaseMessage with the text UtilApp
 * builds from the completed object. MstStoryMainEpisodeData adds the main episode and chapter ids
 * and builds its synopsis title from the chapter cache.
 */
using System;
using UnityEngine;

public abstract class MstStoryEpisodeBaseData : MstBaseData, IMstUnlockInfo
{
    public int storyNo { get; private set; }
    public string storyName { get; private set; }
    public string bgImgFilePath { get; protected set; }
    public string[] audioFileNames { get; protected set; }
    public DateTime releasedAt { get; private set; }

    /// <summary>
    /// Another name for bgImgFilePath: setting either one changes both.
    /// </summary>
    public string chapterImageName
    {
        get { return bgImgFilePath; }
        set { bgImgFilePath = value; }
    }

	/// <summary> 解放条件 hor 	1:初期開放 2:ハートレベル 3:好感度レベル 4:イベント  </summary>
	public string releaseCondition { get; private set; }


	public string releaseMessage{ get; protected set; }

	public abstract string description { get ; }

	public string unlockType { get { return "chara_episode"; } }

    protected void SetBaseData( AppData appData )
    {
        this.storyNo = (int)appData["story_no"];
        this.storyName = (string)appData["story_name"];
        this.bgImgFilePath = (string)appData["bg_img_file_path"];
        var audioFileNamesString = (string)appData["audio_file_names"];
        if (string.IsNullOrEmpty(audioFileNamesString)) {
            this.audioFileNames = new string[0];
        }
        else {
            // For example "op, ed.acb" becomes ["op.acb","ed.acb"]. Entries are trimmed, and empty
            // ones, as from "a,,b", are left as empty strings without an extension.
            this.audioFileNames = audioFileNamesString.Split(',');
            for (int i = 0; i < this.audioFileNames.Length; ++i) {
                this.audioFileNames[i] = this.audioFileNames[i].Trim();

                if (string.IsNullOrEmpty(this.audioFileNames[i])) continue;

                if (!this.audioFileNames[i].Contains(".acb")) {
                    this.audioFileNames[i] = this.audioFileNames[i] + ".acb";
                }
                
            }
        }

		this.releaseCondition = (string)appData["release_condition"];

		this.releaseMessage = (string)appData["release_message"];
		

        // Cast straight to DateTime, with no fallback when released_at is missing or holds another
        // type.
        this.releasedAt = (DateTime)appData["released_at"];
    }
}

public class MstStoryMainEpisodeData : MstStoryEpisodeBaseData, IMstStoryData, IMstUnlockInfo
{
	public MstStoryMainEpisodeData(AppData data)
	{
		SetData(data);
	}

    public int mainEpisodeId { get; private set; }
    public int chapterId { get; private set; }
    public DEFINE_APP.EPISODE.TYPE episodeType { get { return DEFINE_APP.EPISODE.TYPE.MAIN; } }
    public int episodeId { get { return this.mainEpisodeId; } }
    public string episodeIdColumnName { get { return "story_id"; } }
    /// <summary>
    /// Needs chapterId to exist in Cache.mst.storyMainChapter, otherwise the indexer throws. A
    /// chapter named "X" with storyNo 2 gives "X 第2話".
    /// </summary>
    public string synopsisTitle { get { return string.Format("{0} 第{1}話", Cache.mst.storyMainChapter[this.chapterId].chapterName, this.storyNo); } }

    public override string description { get { return  string.Format("第{0}話\n{1}", this.storyNo, this.storyName); } }

	public override  void SetData(AppData appData)
	{
        SetBaseData(appData);
		this.mainEpisodeId = (int)appData["main_episode_id"];
        this.chapterId = (int)appData["chapter_id"];

		// Runs after SetBaseData and the id reads, so UtilApp sees a fully filled object.
		this.releaseMessage = UtilApp.GetUnlockCharaReleaseMessage( this );
    }


	
}
