/// <summary>
/// Options that open the card detail panel for one user card; when built from AppData, the card
/// stays unset.
/// </summary>
public class CardDetailPanelDisplayOption : PanelDisplayOption
{
	public CardDetailPanelDisplayOption(UserCardData userCardData)
	{
		this.userCardData = userCardData;
	}
	public CardDetailPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CARD_DETAIL; } }
	public UserCardData userCardData { get; private set; }
}
