/*
 * Carries what the event reception customer selection modal needs when it opens: the reception
 * context and two callbacks. All three are set once in the constructor and are read-only
 * afterwards, and the modal's prefab path is passed to the ModalDisplayOption base.
 */
using System;
using UnityEngine;

/// <summary>
/// お迎え選択モーダル（イベントお迎え）
/// </summary>
public class ReceptionEventCustomerSelectModalDisplayOption : ModalDisplayOption
{
    /// <summary>
    /// The context is held by reference, so changes made to it elsewhere show through this
    /// property.
    /// </summary>
    public ReceptionContext receptionContext { get; private set; }

    /// <summary>
    /// 全キャラデータをロードし終わった時発火するコールバック
    /// </summary>
    public Action callbackReadyModal { get; private set; }
    /// <summary>
    /// 対戦相手を決定したときに発火するコールバック
    /// </summary>
    public Action<ReceptionCustomerData> callbackSelectedCustomer { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="receptionContext"></param>
    /// <param name="callbackReadyModal"></param>
    /// <param name="callbackSelectedCustomer"></param>
    public ReceptionEventCustomerSelectModalDisplayOption(ReceptionContext receptionContext, Action callbackReadyModal, Action<ReceptionCustomerData> callbackSelectedCustomer) : base(@"Prefabs/Modal/Reception/ReceptionEventCustomerSelectModal")
    {
        this.callbackReadyModal = callbackReadyModal;
        this.receptionContext = receptionContext;
        this.callbackSelectedCustomer = callbackSelectedCustomer;
    }
}
