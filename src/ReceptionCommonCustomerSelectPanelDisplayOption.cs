/*
 * Carries the callback that the common customer select panel calls with the chosen
 * ReceptionCustomerData. Its panelId routes the option to the RECEPTION_COMMON_CUSTOMER_SELECT
 * panel.
 */
using System;

/// <summary>
/// 通常顧客選択パネルの表示オプション。顧客が決まると callbackSelectedCustomer に渡す。
/// </summary>
public class ReceptionCommonCustomerSelectPanelDisplayOption : PanelDisplayOption
{
    public ReceptionCommonCustomerSelectPanelDisplayOption(Action<ReceptionCustomerData> callbackSelectedCustomer)
    {
        this.callbackSelectedCustomer = callbackSelectedCustomer;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.RECEPTION_COMMON_CUSTOMER_SELECT; } }

    public Action<ReceptionCustomerData> callbackSelectedCustomer { get; private set; }
}
