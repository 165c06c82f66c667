/*
 * Keeps the room's special-customer button in one of two looks: a countdown while a special
 * customer is present, or a fill gauge toward the next one. SetActivateObjects and the tap handler
 * read Cache.user.room.reception afresh through isExistSpecialCustomer, so the look follows the
 * cache at each call. The gauge-animated Init fills from a before to an after percentage while
 * holding back the special look until the fill ends. PlayGaugeMaxAnimation shows the appear modal
 * and then starts the special-customer flow with the RoomContext from SetContext.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メイン画面等の左下に表示される、
/// 特別客出現時に「来店中!」になるボタン
/// </summary>
public class ReceptionSpecialCustomerButtonComponent : PrefabBehaviour
{
    [SerializeField]
    private CountDownComponent countdownComponent;

    [SerializeField]
    private GaugeComponent gauge;

    [SerializeField]
    private GameObject objSpecialCustomer;

    [SerializeField]
    private GameObject objDefault;

    [SerializeField]
    private ButtonComponent specialCustomerButton;

    [SerializeField]
    private Animator animGaugeMax;

    [SerializeField]
    private GameObject objTextLeaveTime;

    private Action callbackOnButton;

    /// <summary>
    /// While set, isExistSpecialCustomer reports no customer during a pending cut-in, so the gauge
    /// look stays up until the fill animation clears it.
    /// </summary>
    private bool isStandbyGaugeAnimation;

    private RoomContext context;

    // 特別客がいるかいないか
    private bool isExistSpecialCustomer
    {
        get
        {
            if (Cache.user.room.reception == null)
            {
                return false;
            }

            // 特別客演出出現前はゲージをボタンを押してリロードした挙動にする
            if (Cache.user.room.reception.isCutInAnimation && isStandbyGaugeAnimation)
            {
                return false;
            }

            // A special type alone is not enough; the customer record must also be present.
            return Cache.user.room.reception.customerType == DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL
                && Cache.user.room.reception.customer != null;
        }
    }

    public override void Start()
    {
        base.Start();
        specialCustomerButton.BtnInit(OnSpecialCustomerButton);
        UtilComponent.SetActive(objTextLeaveTime, !AppMgrs.tutorial.isTutorial);
    }

    /// <summary>
    /// ゲージ全快演出なしの場合や演出を見せなくて良い場合はこっちを使う
    /// </summary>
    public void Init(Action callbackOnButton, bool isPlayGaugeAnimation = false)
    {
        this.callbackOnButton = callbackOnButton;

        // リザルトに行く時で演出用にゲージを0%にする際、
        // 演出中にオブジェクトが切り替わると不自然に特別客出現ボタンの表示に切り替わるので修正
        SetActivateObjects();
        // The gauge-max animation object is hidden on every Init and shown again only by
        // PlayGaugeMaxAnimation.
        UtilComponent.SetActive(this.animGaugeMax.gameObject, false);

        // 特別客データが取れない場合は仮置きしとく
        if (Cache.user.room.reception == null)
        {
            Init(0.0f);
            return;
        }

        // 特別客が見つからなければゲージを設定して更新する
        if (Cache.user.room.reception.customerType != DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL)
        {
            Init(Cache.user.room.reception.specialGauge);
            return;
        }

        // 特別客がいた場合
        Init(Cache.user.room.reception.customer);
    }

    /// <summary>
    /// ゲージ全快演出ありの場合
    /// </summary>
    public void Init(float beforePercentage, float afterPercentage, Action callbackOnButton, Action callbackGaugeAnimationEnd = null)
    {
        // 現状、事前に染め演出の再生を「特別客になる」かどうかで判定しているが手間の割に改善感がないのでこのまま。
        bool isPlayGaugeAnimation = Cache.user.room.reception != null
            && (Cache.user.room.reception.isCutInAnimation || Cache.user.room.reception.customerType != DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL);

        // 特別客出現時の演出でFadeOutUft中はゲージが0でそのまま演出入る用に
        isStandbyGaugeAnimation = isPlayGaugeAnimation
            && Cache.user.room.reception.isCutInAnimation;

        // The fill plays when reception data exists and either a cut-in is pending or the customer
        // is not special; otherwise the end callback fires at once.
        Init(callbackOnButton, isPlayGaugeAnimation);

        // ゲージアニメーションを再生する必要があれば再生する
        if (isPlayGaugeAnimation)
        {
            gauge.ForceSet(GetGaugeValue(beforePercentage));
            gauge.Set(GetGaugeValue(afterPercentage), () =>
            {
                // Cleared before SetActivateObjects, which reads it through
                // isExistSpecialCustomer.
                isStandbyGaugeAnimation = false;

                // フラグ設定後にこれ呼ばないとゲージ0の状態に戻ってしまう
                SetGauge(afterPercentage);
                SetActivateObjects();

                // 特別客初動画面の「アニメーション終了」のコールバック。
                // 逆にいえばゲージアニメーション再生時以外は即呼ばれる
                if (callbackGaugeAnimationEnd != null)
                {
                    callbackGaugeAnimationEnd();
                }
            });
        }
        else if (callbackGaugeAnimationEnd != null)
        {
            callbackGaugeAnimationEnd();
        }
    }

    /// <summary>
    /// 特別客がいる場合の初期化
    /// </summary>
    private void Init(ReceptionCustomerData customer)
    {
        // カウントダウンを設定
        countdownComponent.Initialize(customer.leaveTime, () =>
        {
            // When the countdown ends the button returns to an empty gauge; which look shows then
            // depends on the cached reception data.
            Init(0.0f);
        });
    }

    /// <summary>
    /// 全回復演出をせずに初期化する場合
    /// </summary>
    private void Init(float gaugePercentage, bool isPlayGaugeAnimation = false)
    {
        // ゲージアニメーションを再生する場合はここでゲージの値を再設定しないように注意
        if (!isPlayGaugeAnimation)
        {
            SetGauge(gaugePercentage);
        }
        
        // 隠れてるオブジェクトを表示する
        SetActivateObjects();
    }

    private void SetActivateObjects()
    {
        // 有効なオブジェクトを設定
        UtilComponent.SetActive(objSpecialCustomer, isExistSpecialCustomer);
        // Exactly one of the two looks is active at a time.
        UtilComponent.SetActive(objDefault, !isExistSpecialCustomer);
    }

    /// <summary>
    /// 渡されたパーセンテージに沿って、ゲージを直線で伸ばす
    /// </summary>
    private void SetGauge(float percentage)
    {
        gauge.ForceSet(GetGaugeValue(percentage));
    }

    /// <summary>
    /// ボタンを押した際の挙動
    /// </summary>
    private void OnSpecialCustomerButton()
    {
        // 特別客が出現していなければ何もしない
        if (!isExistSpecialCustomer)
        {
            // Taps while no special customer is present do nothing, including during a pending
            // cut-in.
            return;
        }

        // 特別客が出現していれば、待合室を表示する
        if (callbackOnButton != null)
        {
            callbackOnButton();
        }
    }

    /// <summary>
    /// サーバーから渡されたゲージ値を0～1の割合に変換する
    /// </summary>
    /// <param name="value"> サーバーから渡されたゲージパーセンテージ値 </param>
    private float GetGaugeValue(float value)
    {
        // Divides the server value by the configured full-gauge amount and clamps to 0–1; with a
        // config of 200, 50 gives 0.25 and 300 gives 1.
        return Mathf.Clamp01(1f / MST_CONFIG.ENCOUNT_SPECIAL_CUSTOMER_GAUGE * value);
    }

    public void SetContext(RoomContext context)
    {
        this.context = context; 
    }
    
    public void PlayGaugeMaxAnimation()
    {
        // Forces the gauge look and plays the gauge-max animator state while the appear modal is
        // shown; the modal's end callback continues in EndGaugeMaxAnimation.
        UtilComponent.SetActive(this.objSpecialCustomer, false);
        UtilComponent.SetActive(this.objDefault, true);
        UtilComponent.SetActive(this.animGaugeMax.gameObject, true);
        this.animGaugeMax.Play("RoomAnimationAfter");
        AppMgrs.audio.PlaySe("se_main_spgauge", null, Cache.CACHE_TYPE.PANEL);

        AppMgrs.scene.ShowModal(new ReceptionSpecialCustomerAppearModalDisplayOption(EndGaugeMaxAnimation));
    }

    private void EndGaugeMaxAnimation()
    {
        if (AppMgrs.tutorial.isTutorial)
        {
            AppMgrs.tutorial.NextAction();
        }

        // Uses the context stored by SetContext; the transitioner's constructor reads it, so
        // SetContext must have run first.
        var transitioner = new ReceptionTransitioner(DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL, this.context);
        transitioner.Transition();
        SetActivateObjects();
    }
}
