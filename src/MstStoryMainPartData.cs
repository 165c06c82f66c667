/*
 * Holds one main-story part row, filled by SetData. Chapters refer to it through
 * MstStoryMainChapterData.partId.
 */
using UnityEngine;

public class MstStoryMainPartData : MstBaseData {
	public MstStoryMainPartData(AppData data) {
		SetData(data);
	}
	public int partId { get; private set; }
	public int partNo { get; private set; }
	public int partType { get; private set; }
	public string partName { get; private set; }

	public override void SetData(AppData appData){
		this.partId = (int)appData["part_id"];
		this.partNo = (int)appData["part_no"];
		this.partType = (int)appData["part_type"];
		this.partName = (string)appData["part_name"];

	}
}
