/*
 * Describes the minigame's main panel to the panel system: its panel ID, title, the prefab path
 * under GMFlappy/Prefabs/Pages, no header and no footer. The AppData given to the constructor is
 * passed to the base class and also kept in param.
 */
using UnityEngine;

public class GMFlappyMainPanelDisplayOption : PanelDisplayOption
{
    public AppData param { get; private set; }
    public GMFlappyMainPanelDisplayOption() {}
    public GMFlappyMainPanelDisplayOption(AppData param) : base(param) { this.param = param; }
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MINIGAME_GM_FLAPPY_MAIN; } }
    public override string panelTitle { get { return "GMFlappyMainPanel"; } }
    public override string prefabPath { get { return "GMFlappy/Prefabs/Pages/GMFlappyMainPanel"; } }
    public override PanelDisplayOption.headerTypeEnum headerType { get { return PanelDisplayOption.headerTypeEnum.NONE; } }
    public override bool isFooter { get { return false; } }
}
