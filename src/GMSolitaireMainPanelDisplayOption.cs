/*
 * Describes how the solitaire main panel is shown: a fixed panel id, title and prefab resource
 * path, with no header and no footer, plus the AppData given at construction.
 */
using UnityEngine;

public class GMSolitaireMainPanelDisplayOption : PanelDisplayOption
{
    public GMSolitaireMainPanelDisplayOption() : base()
    {
    }

    public GMSolitaireMainPanelDisplayOption(AppData param) : base(param)
    {
        // The parameterless constructor leaves param null.
        this.param = param;
    }

    public AppData param { get; private set; }
    public override DEFINE_APP.PANEL_ID panelId
    {
        get { return DEFINE_APP.PANEL_ID.MINIGAME_GM_SOLITAIRE_MAIN; }
    }

    public override string panelTitle
    {
        get { return "GMSolitaireMainPanel"; }
    }

    public override string prefabPath
    {
        get { return "GMSolitaire/Prefabs/Pages/GMSolitaireMainPanel"; }
    }

    public override PanelDisplayOption.headerTypeEnum headerType
    {
        get { return PanelDisplayOption.headerTypeEnum.NONE; }
    }

    public override bool isFooter
    {
        get { return false; }
    }
}
