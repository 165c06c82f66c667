/// <summary>
/// Options that open the character profile panel for one user character, with an optional prepared
/// CharaPanelViewInfo that defaults to null; the AppData constructor sets neither.
/// </summary>
public class CharaProfilePanelDisplayOption : PanelDisplayOption
{
	public CharaProfilePanelDisplayOption (UserCharaData userCharaData, CharaPanelViewInfo prepCharaPanelViewInfo = null)
	{
		this.userCharaData = userCharaData;
		this.prepCharaPanelViewInfo = prepCharaPanelViewInfo;
	}
	public CharaProfilePanelDisplayOption (AppData param) : base (param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_PROFILE; } }
	public UserCharaData userCharaData { get; private set; }
	public CharaPanelViewInfo prepCharaPanelViewInfo { get; private set; }
}
