/// <summary>
/// Options that open the character list panel, carrying nothing beyond its panel ID.
/// </summary>
public class CharaListPanelDisplayOption : PanelDisplayOption
{
	public CharaListPanelDisplayOption() { }
	public CharaListPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_LIST; } }
}
