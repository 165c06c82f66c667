/// <summary>
/// Option for the minigame reward result panel, with a fixed panel id, title and prefab path, no
/// header or footer, and a read-only param property.
/// </summary>
public class MiniGameRewardResultPanelDisplayOption : PanelDisplayOption
{
    public MiniGameRewardResultPanelDisplayOption() { }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MINIGAME_REWARD_RESULT; } }
    public override string panelTitle { get { return "MiniGameRewardPanel"; } }
    public override string prefabPath { get { return "GMCommon/Prefabs/Pages/MiniGameRewardResultPanel"; } }
    public override headerTypeEnum headerType { get { return headerTypeEnum.NONE; } }
    public override bool isFooter { get { return false; } }
    public AppData param { get; private set; }
}
