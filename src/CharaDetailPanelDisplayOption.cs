/// <summary>
/// Options that open the character detail panel for one user character; when built from AppData,
/// the character stays unset.
/// </summary>
public class CharaDetailPanelDisplayOption : PanelDisplayOption
{
	public CharaDetailPanelDisplayOption(UserCharaData userCharaData)
	{
		this.userCharaData = userCharaData;
	}
	public CharaDetailPanelDisplayOption (AppData param) : base (param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_DETAIL; } }
	public UserCharaData userCharaData { get; private set; }
}
