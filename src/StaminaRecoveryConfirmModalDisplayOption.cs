/// <summary>
/// Carries the recovery item to confirm, set once by the constructor.
/// </summary>
public class StaminaRecoveryConfirmModalDisplayOption : ModalDisplayOption {

    public StaminaRecoveryConfirmModalDisplayOption (string prefabPath, ItemInfo itemInfo) 
        : base (prefabPath) {
        this.itemInfo = itemInfo;
    }

    public ItemInfo itemInfo { get; private set; }
}
