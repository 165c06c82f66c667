/// <summary>
/// Carries the item quantity and stamina as they were before recovery, for the result modal to show
/// beside the new values.
/// </summary>
public class StaminaRecoveryResultModalDisplayOption : ModalDisplayOption {

    public StaminaRecoveryResultModalDisplayOption (string prefabPath, int beforeQty, int beforeStamina) 
        : base (prefabPath) {
        this.beforeQuantity = beforeQty;
        this.beforeStamina = beforeStamina;
    }

    public int beforeQuantity { get; private set; }
    public int beforeStamina { get; private set; }
}
