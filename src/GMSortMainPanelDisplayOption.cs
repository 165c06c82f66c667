/*
 * Tells the panel system how to open the sort minigame's main panel: its id, a title string and
 * the resource path of its prefab, with no header and no footer. The AppData passed to the
 * constructor is kept in param.
 */
using UnityEngine;

public class GMSortMainPanelDisplayOption : PanelDisplayOption
{
	public GMSortMainPanelDisplayOption ()
	{
	}

	public GMSortMainPanelDisplayOption (AppData param) : base (param)
	{
		// Kept in this class's own property in addition to being passed to base.
		this.param = param;
	}

    public override DEFINE_APP.PANEL_ID panelId
    {
        get
        {
			return DEFINE_APP.PANEL_ID.MINIGAME_GM_SORT_MAIN;
        }
    }

    public override string panelTitle
    {
        get
        {
            return "GMSortMainPanel";
        }
    }

    public override string prefabPath
    {
        get
        {
			return "GMSort/Prefabs/Pages/GMSortMainPanel";
        }
    }

    public override headerTypeEnum headerType
    {
        get
        {
            return PanelDisplayOption.headerTypeEnum.NONE;
        }
    }

    public override bool isFooter
    {
        get
        {
            return false;
        }
    }

	public AppData param {
		get;
		private set;
	}
}
