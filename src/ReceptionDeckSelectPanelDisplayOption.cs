/*
 * Carries what the deck select panel needs: either a raw param from a screen-ID transition, or a
 * context plus the deck-chosen and leave-time callbacks. The two constructors fill separate sets
 * of properties, so whatever a constructor does not set stays null.
 */
using System;

/// <summary>
/// デッキ選択パネルの表示オプション。ReceptionTransitioner が作り（デッキ番号とスタミナ倍率を返すコールバック、
/// 退店時のコールバック）、画面IDからの遷移（AppDisplayOptions）では param だけで作られる。
/// </summary>
public class ReceptionDeckSelectPanelDisplayOption : PanelDisplayOption
{
    public ReceptionDeckSelectPanelDisplayOption(AppData param) : base(param)
    {
        this.param = param;
    }

    public ReceptionDeckSelectPanelDisplayOption(ReceptionContext context, Action<int, int> callbackSelectedDeck, Action callbackLeaveTimePast)
    {
        this.context = context;
        this.callbackSelectedDeck = callbackSelectedDeck;
        this.callbackLeaveTimePast = callbackLeaveTimePast;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.RECEPTION_DECK_SELECT; } }

    public AppData param { get; private set; }

    public ReceptionContext context { get; private set; }

    // (deckIndex, staminaRate)
    public Action<int, int> callbackSelectedDeck { get; private set; }

    /// <summary>
    /// The panel's Update calls this at most once per panel, after the selected customer's leave
    /// time has passed.
    /// </summary>
    public Action callbackLeaveTimePast { get; private set; }
}
