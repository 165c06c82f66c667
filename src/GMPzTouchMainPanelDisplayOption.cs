/*
 * Describes the puzzle-touch main panel to the panel system: a fixed panel id, title and prefab
 * path, with no header and no footer.
 */
using UnityEngine;

public class GMPzTouchMainPanelDisplayOption : PanelDisplayOption
{
    public GMPzTouchMainPanelDisplayOption()
    {
    }

    /// <summary>
    /// Passes the AppData to the base and also keeps it in param; the parameterless constructor
    /// leaves param null.
    /// </summary>
    public GMPzTouchMainPanelDisplayOption ( AppData param ) : base ( param )
    {
        this.param = param;
    }

    public AppData param { get; private set; }

    public override DEFINE_APP.PANEL_ID panelId
    {
        get{ return DEFINE_APP.PANEL_ID.MINIGAME_GM_PZTOUCH_MAIN; }
    }

    public override string panelTitle
    {
        get{ return "GMPzTouchMainPanel"; }
    }

    public override string prefabPath
    {
		get{ return "GMPzTouch/Prefabs/Pages/GMPzTouchMainPanel"; }
    }

    public override headerTypeEnum headerType
    {
        get { return headerTypeEnum.NONE; }
    }

    public override bool isFooter
    {
        get { return false; }
    }
}
