/// <summary>
/// Score result panel with no header or footer; score is set by the constructor GoResult uses,
/// trainingId and isGiveUp are only readable and nothing here sets them.
/// </summary>
public class MiniGameScoreResultPanelDisplayOption : PanelDisplayOption
{     
    public MiniGameScoreResultPanelDisplayOption() { }
    public MiniGameScoreResultPanelDisplayOption(AppData param) : base(param) { }
    public MiniGameScoreResultPanelDisplayOption(int score) { this.score = score; }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MINIGAME_SCORE_RESULT; } }
    public override string panelTitle { get { return "MiniGameScoreResultPanel"; } }
    public override string prefabPath { get { return "GMCommon/Prefabs/Pages/MiniGameScoreResultPanel"; } }
    public override headerTypeEnum headerType { get { return headerTypeEnum.NONE; } }
    public override bool isFooter { get { return false; } }

    public int trainingId { get; private set; }
    public int score { get; private set; }
    public bool isGiveUp { get; private set; }
}
