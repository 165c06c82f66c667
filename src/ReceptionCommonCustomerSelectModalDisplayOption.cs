/*
 * Holds what a reception customer-select modal needs: a fixed prefab path, the reception context,
 * a callback for when the modal is ready and a callback that receives the selected customer. The
 * values are set only in the constructor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ReceptionCommonCustomerSelectModalDisplayOption : ModalDisplayOption
{
    public ReceptionContext receptionContext { get; private set; }
    public Action callbackReadyModal { get; private set; }
    public Action<ReceptionCustomerData> callbackSelectedCustomer { get; private set; }

    public ReceptionCommonCustomerSelectModalDisplayOption(
        ReceptionContext receptionContext, Action callbackReadyModal, Action<ReceptionCustomerData> callbackSelectedCustomer
    ) : base("Prefabs/Modal/Reception/ReceptionCommonCustomerSelectModal")
    {
        this.callbackReadyModal = callbackReadyModal;
        this.receptionContext = receptionContext;
        this.callbackSelectedCustomer = callbackSelectedCustomer;
    }
}
