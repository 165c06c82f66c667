/*
 * Plays the special-customer appearance animation as a modal. The option carries the prefab path
 * and an end callback. On appear, the controller reads that callback, fills the customer view from
 * the cached reception customer and starts the animation, whose events call PlaySe and
 * FinishAnimation.
 */
using System;
using UnityEngine;

public class ReceptionSpecialCustomerAppearModalDisplayOption : ModalDisplayOption
{
    public ReceptionSpecialCustomerAppearModalDisplayOption(Action callback) : base("Prefabs/Parts/Reception/SpecialCustomer/SpecialCustomerAnimation")
    {
        this.callback = callback;
    }

    public Action callback { get; private set; }
}

public class ReceptionSpecialCustomerAppearModal : ModalController
{
    [SerializeField]
    private ReceptionCustomerDataView customerDataView;
    
    [SerializeField]
    private Animation customerAnimation;

    // アニメーション終了時に呼ぶコールバック
    private Action callback; 

    protected override void ViewActionWillAppear()
    {
        var option = GetOption<ReceptionSpecialCustomerAppearModalDisplayOption>();
        this.callback = option.callback;
        
        customerDataView.Init(Cache.user.room.reception.customer);
        customerAnimation.Play();

        base.ViewActionWillAppear();
    }

    private void PlaySe()
    {
        AppMgrs.audio.PlaySe("se_main_spguest", null, Cache.CACHE_TYPE.PANEL);
    }    
    
    // 終了処理(AnimationEventから呼ばれる想定)
    private void FinishAnimation()
    {
        // The callback runs before the modal is hidden and must be set, as it is invoked directly.
        callback();
        HideModal();
    }
}
