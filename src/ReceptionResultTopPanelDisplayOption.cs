/*
 * Bundles a finished reception for the result top panel. It holds the context, the final score,
 * voice data nested by an int key and then a string key, and two flags: whether the player gave
 * up, and whether the result is being shown again from break data.
 */
using System.Collections.Generic;

/// <summary>
/// 接客結果トップパネルの表示オプション。ゲーム終了時（ReceptionGameBasePanelController.GoResult）と
/// 中断データからの結果表示（ReceptionBattleBreakDataCheckModal、isComeback = true）で作られる。
/// </summary>
public class ReceptionResultTopPanelDisplayOption : PanelDisplayOption
{
    public ReceptionResultTopPanelDisplayOption(ReceptionContext context, int score,
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice, bool isGiveUp, bool isComeback)
    {
        this.context = context;
        this.score = score;
        this.availableMiniGameVoice = availableMiniGameVoice;
        this.isGiveUp = isGiveUp;
        // isGiveUp and isComeback are independent flags; the constructor stores both without
        // checking one against the other.
        this.isComeback = isComeback;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.RECEPTION_RESULT_TOP; } }

    public ReceptionContext context { get; private set; }

    public int score { get; private set; }

    // null のときは結果パネルが空の辞書を使う
    public Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice { get; private set; }

    public bool isGiveUp { get; private set; }

    public bool isComeback { get; private set; }
}
