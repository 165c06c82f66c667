/// <summary>
/// Names the current user's profile top panel for navigation by returning the MENU_PROFILE_TOP
/// panel id.
/// </summary>
public class ProfileTopPanelDisplayOption : PanelDisplayOption
{
    // コンストラクタ
    public ProfileTopPanelDisplayOption() : base() { }
    public ProfileTopPanelDisplayOption(AppData param) : base(param) { }

    // パネル番号
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MENU_PROFILE_TOP; } }
}
