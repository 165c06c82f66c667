/// <summary>
/// スタミナ回復
/// アイテムタイプ選択モーダルのオプション
/// </summary>
public class SelectRecoveryTypeModalDisplayOption : ModalDisplayOption
{
    /// <summary>
    /// スタミナ不足のメッセージが存在するか
    /// </summary>
    public bool isDisplayedNotEnoughMsg;

    /// <summary>
    /// Defaults to false, and ConsumeItemCommonModal passes false when a stamina recovery is
    /// cancelled. The prefab path is fixed in the base call.
    /// </summary>
    public SelectRecoveryTypeModalDisplayOption(bool isDisplayedNotEnoughMsg = false) : base("Prefabs/Modal/Shop/SelectRecoveryTypeModal")
    {
        this.isDisplayedNotEnoughMsg = isDisplayedNotEnoughMsg;
    }
}
