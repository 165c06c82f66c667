/*
 * Holds one main-story chapter row. partId points to an MstStoryMainPartData. chapterName is what
 * MstStoryMainEpisodeData.synopsisTitle shows after looking up Cache.mst.storyMainChapter.
 */
using UnityEngine;

public class MstStoryMainChapterData : MstBaseData {
	public MstStoryMainChapterData(AppData data) {
		SetData(data);
	}
	public int chapterId { get; private set; }
	public int chapterNo{ get; private set; }
	public int chapterType { get; private set; }
	public string chapterName { get; private set; }
	public int partId { get; private set; }

	public override void SetData(AppData appData){
		this.chapterId = (int)appData["chapter_id"];
		this.chapterNo = (int)appData["chapter_no"];
		this.chapterType = (int)appData["chapter_type"];
		this.chapterName = (string)appData["chapter_name"];
		this.partId = (int)appData["part_id"];
	}
}
