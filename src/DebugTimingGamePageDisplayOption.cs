/*
 * Page option for the debug timing game that keeps a difficulty id and a pattern start number,
 * both defaulting to 1, and passes them to a new panel option whenever firstPnlDispOpt is read.
 */
using UnityEngine;

public class DebugTimingGamePageDisplayOption : PageDisplayOption {

    private int difficultyId = 1;
    private int animStartNum = 1;
    public DebugTimingGamePageDisplayOption(int difficultyId, int animStartNum)
    {
        this.difficultyId = difficultyId;
        this.animStartNum = animStartNum;
    }
    /// <summary>
    /// The AppData argument is ignored, so both values stay at 1.
    /// </summary>
    public DebugTimingGamePageDisplayOption(AppData appData)
    {
        //ignore
    }

    public override DEFINE_APP.PAGE_ID pageId
    {
        get { return DEFINE_APP.PAGE_ID.DEBUG_TIMING_GAME;}
    }

    //インスタンスが生成されたあとに表示されるパネル
    public override PanelDisplayOption firstPnlDispOpt
    {
        get 
        {
            return new DebugTimingGamePanelDisplayOption(difficultyId, animStartNum);
        }
    }
}
