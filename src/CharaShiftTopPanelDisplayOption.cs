/// <summary>
/// Options that open the character shift top panel, built only without arguments.
/// </summary>
public class CharaShiftTopPanelDisplayOption : PanelDisplayOption
{
    public CharaShiftTopPanelDisplayOption() { }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_SHIFT_TOP; } }
}
