/// <summary>
/// Opens the cocktail road (growth panel sheet) of one card.
/// </summary>
public class CocktailRoadTopPanelDisplayOption : PanelDisplayOption
{
	public CocktailRoadTopPanelDisplayOption(UserCardData userCardData)
	{
		this.userCardData = userCardData;
	}

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CARD_COCKTAILROAD_TOP; } }
	public UserCardData userCardData { get; private set; }
}
