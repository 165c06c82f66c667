/// <summary>
/// Maps to the panel id MENU_TWITTER_LINK_TOP and is opened by the takeover top panel's Twitter
/// link button.
/// </summary>
public class TwitterLinkTopPanelDisplayOption : PanelDisplayOption
{
	public TwitterLinkTopPanelDisplayOption() { }
	public TwitterLinkTopPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId{ get { return DEFINE_APP.PANEL_ID.MENU_TWITTER_LINK_TOP; } }
}
