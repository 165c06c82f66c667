/// <summary>
/// 接客結果のキャラ信頼度パネルの表示オプション。結果トップパネルが結果データと接客の文脈を渡す。
/// </summary>
public class ReceptionResultCharaTrustPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// Keeps both references as given, with no null check. The trust panel reads the result data
    /// and the shared reception context from them.
    /// </summary>
    public ReceptionResultCharaTrustPanelDisplayOption(ReceptionResultData result, ReceptionContext context)
    {
        this.result = result;
        this.context = context;
    }

    /// <summary>
    /// Routes this option to the RECEPTION_RESULT_CHARA_TRUST panel.
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.RECEPTION_RESULT_CHARA_TRUST; } }

    public ReceptionResultData result { get; private set; }

    public ReceptionContext context { get; private set; }
}
