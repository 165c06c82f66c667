/*
 * Holds the stamina modal's inputs, set once at construction: the base stamina cost, the reception
 * context, and a callback that receives the chosen multiplier.
 */
using System;

public class ReceptionSelectStaminaModalDisplayOption : ModalDisplayOption {
    public ReceptionSelectStaminaModalDisplayOption(string prefabPath, int needStamina, Action<int> callback, ReceptionContext context) : base(prefabPath) {
        this.needStamina = needStamina;
        this.callback = callback;
        this.context = context;
    }

    // 必要スタミナ
    public int needStamina { get; private set; }

    // 完了時処理
    public Action<int> callback { get; private set; }

    // データ
    public ReceptionContext context { get; private set; }
}
