/*
 * Shows a confirmation for using a stamina recovery item: the item, its quantity before and after,
 * and stamina before and after. Initialize runs the base setup, then fills the view from the item
 * in the display option.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaRecoveryConfirmModalController : ModalController {

    [SerializeField]
    private ItemDataView itemDataView = null;

    [SerializeField]
    private Text txtItemDescription = null;

    [SerializeField]
    private Text txtBeforeQuantity = null;

    [SerializeField]
    private Text txtAfterQuantity = null;

    [SerializeField]
    private Text txtBeforeStamina = null;

    [SerializeField]
    private Text txtAfterStamina = null;

    //--------------------------------------------------

    public override void Initialize() {
        base.Initialize ();
        InitializeModal ();
    }

    void InitializeModal() {
        var itemInfo = GetOption<StaminaRecoveryConfirmModalDisplayOption> ().itemInfo;
        itemDataView.Init (
            itemInfo.itemType, 
            itemInfo.itemId, 
            itemInfo.itemQty,
            false);

        SetLabel (itemInfo);
    }

    void SetLabel(ItemInfo itemInfo) {
        UtilComponent.SetLabel (txtItemDescription, itemInfo.itemDescription);
        UtilComponent.SetLabel (txtBeforeQuantity, itemInfo.itemQty, IS_PAY: false);
        // This is only a preview: the after values are computed here and nothing in the cache
        // changes; for example, 3 items and 40 stamina show as 2 items and 50 stamina.
        UtilComponent.SetLabel (txtAfterQuantity, itemInfo.itemQty - 1, IS_PAY: false);
        UtilComponent.SetLabel (txtBeforeStamina, Cache.user.param.stamina, IS_PAY: false);
        // The after stamina is the current cached stamina plus this fixed amount.
        var addedStamina = 10;
        UtilComponent.SetLabel (txtAfterStamina, Cache.user.param.stamina + addedStamina, IS_PAY: false);
    }

    void CallFromButtonComponent() {
        HideModal ();
    }
}
