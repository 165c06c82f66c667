/// <summary>
/// Options that open the card gallery detail panel for one user card; the AppData constructor hands
/// its data to the base and sets no card.
/// </summary>
public class CardGalleryDetailPanelDisplayOption : PanelDisplayOption
{
	public CardGalleryDetailPanelDisplayOption(UserCardData userCardData)
	{
		this.userCardData = userCardData;
	}
	public CardGalleryDetailPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CARD_GALLERY_DETAIL; } }
    public UserCardData userCardData { get; private set; }
}
