/// <summary>
/// Describes this mini game's main panel: a fixed panel id, title and prefab path, no header and no
/// footer. The parameterised constructor passes its AppData to the base and also keeps it in param.
/// </summary>
public class GMOrderMemoryMainPanelDisplayOption : PanelDisplayOption {
	public GMOrderMemoryMainPanelDisplayOption() {}

	public GMOrderMemoryMainPanelDisplayOption(AppData param) : base(param) {
		this.param = param;
	}

	public override DEFINE_APP.PANEL_ID panelId {
		get { return DEFINE_APP.PANEL_ID.MINIGAME_GM_ORDER_MEMORY_MAIN; }
	}

	public override string panelTitle {
		get { return "GMOrderMemoryMainPanel"; }
	}

	public override string prefabPath {
		get { return "GMOrderMemory/Prefabs/Pages/GMOrderMemoryMainPanel"; }
	}

	public override PanelDisplayOption.headerTypeEnum headerType {
		get { return PanelDisplayOption.headerTypeEnum.NONE; }
	}

	public override bool isFooter {
		get { return false; }
	}

	public AppData param { get; private set; }
}
