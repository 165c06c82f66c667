/// <summary>
/// Options that open the card gallery panel, carrying no data beyond the panel ID.
/// </summary>
public class CardGalleryPanelDisplayOption : PanelDisplayOption
{
	public CardGalleryPanelDisplayOption() { }
	public CardGalleryPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CARD_GALLERY; } }
}
