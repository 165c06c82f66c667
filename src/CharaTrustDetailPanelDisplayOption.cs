/// <summary>
/// Options that open the character trust detail panel for one user character and an optional
/// prepared CharaPanelViewInfo, null by default; when built from AppData, the data goes to the base
/// and both stay unset.
/// </summary>
public class CharaTrustDetailPanelDisplayOption : PanelDisplayOption
{
    public CharaTrustDetailPanelDisplayOption(UserCharaData userCharaData, CharaPanelViewInfo prepCharaPanelViewInfo = null)
    {
        this.prepCharaPanelViewInfo = prepCharaPanelViewInfo;
        this.userCharaData = userCharaData;
    }
    public CharaTrustDetailPanelDisplayOption(AppData param) : base(param) { }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_TRUST_DETAIL; } }
    public UserCharaData userCharaData { get; private set; }
    public CharaPanelViewInfo prepCharaPanelViewInfo { get; private set; }
}
