/*
 * Gives the support select panel the shared reception context and the callback it calls with the
 * chosen ReceptionSupportInfo. Its panelId routes the option to the RECEPTION_SUPPORT_SELECT
 * panel.
 */
using System;

/// <summary>
/// 助っ人選択パネルの表示オプション。助っ人が決まると callbackSelectedSupport に渡す。
/// </summary>
public class ReceptionSupportSelectPanelDisplayOption : PanelDisplayOption
{
    public ReceptionSupportSelectPanelDisplayOption(ReceptionContext context, Action<ReceptionSupportInfo> callbackSelectedSupport)
    {
        this.context = context;
        this.callbackSelectedSupport = callbackSelectedSupport;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.RECEPTION_SUPPORT_SELECT; } }

    public ReceptionContext context { get; private set; }

    public Action<ReceptionSupportInfo> callbackSelectedSupport { get; private set; }
}
