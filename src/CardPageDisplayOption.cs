/// <summary>
/// Options for the card page; every read of its first panel returns a new card top panel options
/// object.
/// </summary>
public class CardPageDisplayOption : PageDisplayOption
{
	public CardPageDisplayOption() { }
	public CardPageDisplayOption(AppData appData) { }

	public override DEFINE_APP.PAGE_ID pageId => DEFINE_APP.PAGE_ID.CARD;

	public override PanelDisplayOption firstPnlDispOpt
	{
		get
		{
			return new CardTopPanelDisplayOption();
		}
	}
}
