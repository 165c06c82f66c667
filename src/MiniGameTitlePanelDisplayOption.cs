/// <summary>
/// Option for the minigame title panel, with a fixed panel id, title and prefab path, shown without
/// header or footer.
/// </summary>
public class MiniGameTitlePanelDisplayOption : PanelDisplayOption
{
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MINIGAME_TITLE; } }
    public override string panelTitle { get { return "MiniGameTitlePanel"; } }
    public override string prefabPath { get { return "GMCommon/Prefabs/Pages/MiniGameTitlePanel"; } }
    public override headerTypeEnum headerType { get { return headerTypeEnum.NONE; } }
    public override bool isFooter { get { return false; } }
}
