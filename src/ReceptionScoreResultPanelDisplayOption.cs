/// <summary>
/// 接客スコア結果パネルの表示オプション。画面IDからの遷移（AppDisplayOptions）で param から作られる。
/// </summary>
public class ReceptionScoreResultPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// Hands param to the base option and also keeps it in its own read-only property, where the
    /// score result panel can read it.
    /// </summary>
    public ReceptionScoreResultPanelDisplayOption(AppData param) : base(param)
    {
        this.param = param;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.RECEPTION_SCORE_RESULT; } }

    public AppData param { get; private set; }
}
