/// <summary>
/// Options that open the card top panel, carrying only its panel ID.
/// </summary>
public class CardTopPanelDisplayOption : PanelDisplayOption
{
	public CardTopPanelDisplayOption() { }
	public CardTopPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId => DEFINE_APP.PANEL_ID.CARD_TOP;
}
