/*
 * Describes the match-puzzle main panel to the panel system: a fixed panel ID, title and prefab
 * resource path, with no header and no footer, and it keeps the AppData given to the constructor.
 * A second type wraps such a panel option as a mini-game scene option and adds one public flag.
 */
using UnityEngine;

public class GMMatchPuzzleMainPanelDisplayOption : PanelDisplayOption
{
    public GMMatchPuzzleMainPanelDisplayOption() { }
    public GMMatchPuzzleMainPanelDisplayOption(AppData param) : base(param)
    {
        // Stores the same data in the read-only param property so callers can read it back from
        // this option.
        this.param = param;
    }

    public override DEFINE_APP.PANEL_ID panelId
    {
        get { return DEFINE_APP.PANEL_ID.MINIGAME_GM_MATCHPUZZLE_MAIN; }
    }

    public override string panelTitle
    {
        get { return "GMMatchPuzzleMainPanel"; }
    }

    public override string prefabPath
    {
        get { return "GMMatchPuzzle/Prefabs/Pages/GMMatchPuzzleMainPanel"; }
    }

    public override PanelDisplayOption.headerTypeEnum headerType
    {
        get { return PanelDisplayOption.headerTypeEnum.NONE; }
    }

    public override bool isFooter
    {
        get { return false; }
    }

    public AppData param { get; private set; }
}


//GameSceneManagerにシーンを加えたいので
public class GMMatchPuzzleSceneDisplayOption : MiniGameSceneDisplayOption
{
	public GMMatchPuzzleSceneDisplayOption( PanelDisplayOption panelDispOpt )
		: base( panelDispOpt )
	{
	}
	
	public bool isAllNewScene;
}
