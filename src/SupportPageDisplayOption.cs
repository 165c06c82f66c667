/// <summary>
/// Page option that opens the support page with the support top panel shown first.
/// </summary>
public class SupportPageDisplayOption : PageDisplayOption
{
	public SupportPageDisplayOption() : base()
	{
	}

	public SupportPageDisplayOption(AppData appData) : base()
	{
	}

	public override DEFINE_APP.PAGE_ID pageId {
		get { return DEFINE_APP.PAGE_ID.SUPPORT;}
	}

	public override PanelDisplayOption firstPnlDispOpt {
		get { return new SupportTopPanelDisplayOption(); }
	}
}
