/*
 * Shows stamina before and after an order, read from the display option, and the count of orders
 * remaining.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar-バイト-受付結果表示モーダル
/// </summary>
public class RoomOrderResultModal : ModalController
{
    [SerializeField]
    private Text txtBeforeStamina;

    [SerializeField]
    private Text txtAfterStamina;

    [SerializeField]
    private Text txtBeforeOrderRemain;

    [SerializeField]
    private Text txtAfterOrderRemain;

    protected override void ViewActionInstantiate()
    {
        UtilComponent.SetLabel(txtBeforeStamina, (int)modalDispOpt.option["before_stamina"]);
        UtilComponent.SetLabel(txtAfterStamina, (int)modalDispOpt.option["after_stamina"]);

        int beforeOrderRemain = Cache.user.room.common.order_remain;
        // The cached count is shown as the after value, with one more as the before value; e.g. 4
        // displays 5 then 4.
        UtilComponent.SetLabel(txtBeforeOrderRemain, beforeOrderRemain + 1);
        UtilComponent.SetLabel(txtAfterOrderRemain, beforeOrderRemain);

        base.ViewActionInstantiate();
    }
}
