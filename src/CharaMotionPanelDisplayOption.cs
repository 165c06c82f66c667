/// <summary>
/// Options that open the character motion panel for one user character, plus an optional prepared
/// CharaPanelViewInfo; neither is set when the options are built from AppData.
/// </summary>
public class CharaMotionPanelDisplayOption : PanelDisplayOption
{
	public CharaMotionPanelDisplayOption(UserCharaData userCharaData, CharaPanelViewInfo prepCharaPanelViewInfo = null)
	{
		this.userCharaData = userCharaData;
		this.prepCharaPanelViewInfo = prepCharaPanelViewInfo;
	}
	public CharaMotionPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_MOTION; } }
	public UserCharaData userCharaData { get; private set; }
	public CharaPanelViewInfo prepCharaPanelViewInfo { get; private set; }
}
