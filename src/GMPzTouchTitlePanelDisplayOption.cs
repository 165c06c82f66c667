/*
 * Describes the puzzle-touch title panel to the panel system: a fixed id, title and prefab path,
 * with no header or footer. It also carries public fields for a title string and a main panel id,
 * which default to empty and NONE.
 */
using UnityEngine;

public class GMPzTouchTitlePanelDisplayOption : PanelDisplayOption
{
            
	public string gmTitle = string.Empty;
	public DEFINE_APP.PANEL_ID gmMainPanelId = DEFINE_APP.PANEL_ID.NONE;

    public GMPzTouchTitlePanelDisplayOption()
    {
    }

    /// <summary>
    /// Passes the AppData to the base and also keeps it in param; the parameterless constructor
    /// leaves param null.
    /// </summary>
    public GMPzTouchTitlePanelDisplayOption ( AppData param ) : base ( param )
    {
        this.param = param;
    }

    public AppData param { get; private set; }

    public override DEFINE_APP.PANEL_ID panelId
    {
		get{ return DEFINE_APP.PANEL_ID.MINIGAME_GM_PZTOUCH_TITLE; }
    }

    public override string panelTitle
    {
		get{ return "GMPzTouchTitlePanel"; }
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
