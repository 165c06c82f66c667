/// <summary>
/// Panel option that identifies the shop top panel and passes optional data to its base.
/// </summary>
public class ShopTopPanelDisplayOption : PanelDisplayOption
{
	public ShopTopPanelDisplayOption() : base()
	{
	}

	public ShopTopPanelDisplayOption(AppData param) : base(param)
	{
	}

	public override DEFINE_APP.PANEL_ID panelId {
		get { return DEFINE_APP.PANEL_ID.SHOP_TOP;}
	}
}
