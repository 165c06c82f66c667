/*
 * Holds one loading-screen tips row, filled by SetData. The id comes from the same
 * front_loading_manga_id column that MstFrontLoadingMangaData uses, alongside group_id.
 */
using UnityEngine;

public class MstFrontLoadingTipsData : MstBaseData {
    public MstFrontLoadingTipsData(AppData data) {
        SetData(data);
    }

    /// <summary> super_group id. </summary>
    public int frontLoadingMangaId { get; private set; }

    /// <summary> NGroupID. </summary>
    public int groupId { get; private set; }

    /// <summary> Tipsのタイトル. </summary>
    public string title { get; private set; }

    /// <summary> Tipsの内容. </summary>
    public string tips { get; private set; }

    public override void SetData(AppData param) {
        this.frontLoadingMangaId = (int)param["front_loading_manga_id"];
        this.groupId = (int)param["group_id"];
        this.title = (string)param["title"];
        this.tips = (string)param["tips"];
    }
}
