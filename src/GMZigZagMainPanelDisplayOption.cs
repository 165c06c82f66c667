/// <summary>
/// Fixed settings for the main ZigZag panel: its panel id, prefab path, no header and no footer,
/// plus the AppData given to the constructor, which stays null with the parameterless one.
/// </summary>
public class GMZigZagMainPanelDisplayOption : PanelDisplayOption {
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MINIGAME_GM_ZIGZAG_MAIN; } }
    public override string prefabPath { get { return "GMZigZag/Prefabs/Pages/GMZigZagMainPanel"; } }
    public override headerTypeEnum headerType { get { return PanelDisplayOption.headerTypeEnum.NONE; } }
    public override bool isFooter{ get { return false; } }

    public GMZigZagMainPanelDisplayOption () { }
    public GMZigZagMainPanelDisplayOption (AppData param) : base ( param ) {
        this.param = param;
    }

    public AppData param { get; private set; }
}
