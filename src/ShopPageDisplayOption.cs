/// <summary>
/// Page option that opens the shop page with the shop top panel shown first.
/// </summary>
public class ShopPageDisplayOption : PageDisplayOption
{
	public ShopPageDisplayOption() : base()
	{
	}

	public ShopPageDisplayOption(AppData appData) : base()
	{
	}

	public override DEFINE_APP.PAGE_ID pageId {
		get { return DEFINE_APP.PAGE_ID.SHOP;}
	}

	public override PanelDisplayOption firstPnlDispOpt {
		get { return new ShopTopPanelDisplayOption(); }
	}
}
