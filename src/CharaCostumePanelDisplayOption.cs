/// <summary>
/// Options that open the character costume panel for one user character, with an optional prepared
/// CharaPanelViewInfo that defaults to null; the AppData constructor passes its data to the base
/// and sets neither.
/// </summary>
public class CharaCostumePanelDisplayOption : PanelDisplayOption
{
    public CharaCostumePanelDisplayOption(UserCharaData userCharaData, CharaPanelViewInfo prepCharaPanelViewInfo = null)
    {
        this.userCharaData = userCharaData;
        this.prepCharaPanelViewInfo = prepCharaPanelViewInfo;
    }
    public CharaCostumePanelDisplayOption(AppData param) : base(param) { }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_COSTUME; } }
    public UserCharaData userCharaData { get; private set; }
    public CharaPanelViewInfo prepCharaPanelViewInfo { get; private set; }
}
