/// <summary>
/// Options that open the character voice panel for one user character, with an optional prepared
/// CharaPanelViewInfo that defaults to null; the AppData constructor leaves both unset.
/// </summary>
public class CharaVoicePanelDisplayOption : PanelDisplayOption
{
	public CharaVoicePanelDisplayOption(UserCharaData userCharaData, CharaPanelViewInfo prepCharaPanelViewInfo = null)
	{
		this.prepCharaPanelViewInfo = prepCharaPanelViewInfo;
		this.userCharaData = userCharaData;
	}
	public CharaVoicePanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_VOICE; } }
	public UserCharaData userCharaData { get; private set; }
	public CharaPanelViewInfo prepCharaPanelViewInfo { get; private set; }
}
