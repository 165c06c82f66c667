/// <summary>
/// Runner main panel: prefab path, no header, no footer (as the other GM main panels).
/// </summary>
public class GMRunnerMainPanelDisplayOption : PanelDisplayOption
{
	public GMRunnerMainPanelDisplayOption() { }

	public GMRunnerMainPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MINIGAME_GM_RUNNER_MAIN; } }
	public override string panelTitle { get { return "GMRunnerMainPanel"; } }
	public override string prefabPath { get { return "GMRunner/Prefabs/Pages/GMRunnerMainPanel"; } }
	public override headerTypeEnum headerType { get { return PanelDisplayOption.headerTypeEnum.NONE; } }
	public override bool isFooter { get { return false; } }
}
