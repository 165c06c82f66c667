using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chapter header of the main episode list: the chapter's image and name.
/// </summary>
public class EpisodeChapterDataView : BaseDataView
{
    [SerializeField] GameImageView imgChapter;
    [SerializeField] Text lblChapterName;
    [SerializeField] ButtonComponent btnSelect;

    public int chapterId { get; private set; }

    /// <summary>Shows the chapter; a tap calls callbackOnTap with this view.</summary>
    public void Init(int chapterId, Action<BaseDataView> callbackOnTap)
    {
        InitNoStatus(chapterId);
        InitBtn(btnSelect, callbackOnTap);
    }

    /// <summary>Shows the chapter without a read status.</summary>
    public void InitNoStatus(int chapterId)
    {
        this.chapterId = chapterId;
        var mstChapter = Cache.mst.storyMainChapter[chapterId];
        UtilComponent.SetLabel(lblChapterName, mstChapter.chapterName);
        if (imgChapter != null)
        {
            imgChapter.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.EPISODE_MAIN_CHAPTER, chapterId);
        }
    }
}
