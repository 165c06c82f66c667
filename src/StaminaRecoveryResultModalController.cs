/*
 * Shows the outcome of a stamina recovery: item quantity and stamina before and after, filled in
 * Initialize from the display option and the user cache.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaRecoveryResultModalController : ModalController {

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
        var option = GetOption<StaminaRecoveryResultModalDisplayOption> ();

        UtilComponent.SetLabel (txtBeforeQuantity, option.beforeQuantity, IS_PAY: false);
        // The after quantity is one less than before, while the after stamina is read from the
        // cache, so the cache should already hold the recovered stamina when this modal
        // initialises.
        UtilComponent.SetLabel (txtAfterQuantity, option.beforeQuantity - 1, IS_PAY: false);
        UtilComponent.SetLabel (txtBeforeStamina, option.beforeStamina, IS_PAY: false);
        UtilComponent.SetLabel (txtAfterStamina, Cache.user.param.stamina, IS_PAY: false);
    }

    void SetLabel(ItemInfo itemInfo) {
    }

    void CallFromButtonComponent() {
        HideModal ();
    }
}
