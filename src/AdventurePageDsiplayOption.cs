/// <summary>
/// Page options that open the STORY page, with a new AdventurePanelDisplayOption as the first
/// panel. The AppData argument is ignored.
/// </summary>
public class AdventurePageDsiplayOption : PageDisplayOption {

	#region Constructor

	public AdventurePageDsiplayOption() {

	}

	public AdventurePageDsiplayOption(AppData param) {
	}

	#endregion

	public override DEFINE_APP.PAGE_ID pageId {
		get {
			return DEFINE_APP.PAGE_ID.STORY;
		}
	}

	public override PanelDisplayOption firstPnlDispOpt {
		get {
			return new AdventurePanelDisplayOption();
		}
	}
}
