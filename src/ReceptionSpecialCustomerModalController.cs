/*
 * Shows the special customer waiting at reception, with a live countdown until the customer
 * leaves, and lets the player accept, defer or give up on them. ViewActionWillAppear wires the
 * buttons and applies the tutorial layout, then Init stores the three callbacks from the display
 * option and starts the countdown, which Update redraws whenever the clock's seconds field
 * changes. When the leave time has passed, whether during the countdown or on accept, the leave
 * callback runs and the modal closes. Giving up goes through a confirmation modal, and tutorial
 * commands mask either the gauge or the accept button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionSpecialCustomerModalController : ModalController
{
    // 特別客
    [SerializeField]
    private ReceptionCustomerDataView customerDataView;

    // 受付ボタン
    [SerializeField]
    private ButtonComponent selectCustomerButton;

    // あとで受付ボタン
    [SerializeField]
    private ButtonComponent afterReceptionButton;

    // あきらめるボタン
    [SerializeField]
    private ButtonComponent giveupButton;

    // 退席までの時間
    [SerializeField]
    private Text txtLeaveTime;
    
    // 選択結果
    private Action<ReceptionCustomerData> callbackSelectedCustomer;

    // あきらめた
    private Action callbackGiveup;

    // タイムオーバー
    private Action callbackLeaveCustomer;

    /// <summary>
    /// Time of the last countdown redraw; Update compares only its seconds field.
    /// </summary>
    private DateTime nowDateTime;

    /// <summary>
    /// Set by Init and cleared once the customer has left, which stops Update from redrawing the
    /// countdown.
    /// </summary>
    private bool isCheckLeaveTime;




    /// <summary>
    /// Its size sets the tutorial arrow drawn beside the accept button in SetTutorialMask.
    /// </summary>
    [Header("### Tutorial")]
    [SerializeField]
    private RectTransform rectTrReceptionButton;
    /// <summary>
    /// Views the action will appear.
    /// </summary>
    protected override void

    ViewActionWillAppear()
    {
        // ボタンのクリックイベントを設定
        selectCustomerButton.BtnInit(OnSelectCustomerButton);
        // Deferring and the back/background tap share one handler, so both simply close the modal.
        afterReceptionButton.BtnInit(OnAfterReceptionButton);

        // 背景タップ/戻るボタンであとで受付
        SetOnBackCallback(OnAfterReceptionButton);

        giveupButton.BtnInit(OnGiveupButton);

        // Disables all three buttons during the tutorial; SetTutorialMask later re-enables only
        // the accept button.
        if (AppMgrs.tutorial.isTutorial) SetTutorialLayout();

        HideLeaveTimeTextOnTutorial();

        // 表示オプション取得
        ReceptionSpecialCustomerModalDisplayOption modalDisplayOption = GetOption<ReceptionSpecialCustomerModalDisplayOption>();

        // 初期化
        Init(modalDisplayOption.callbackSelectedCustomer, modalDisplayOption.callbackGiveup,  modalDisplayOption.callbackLeaveCustomer);

        // The base call comes last, so the callbacks and the countdown are ready before the view
        // appears.
        base.ViewActionWillAppear();
    }

    void Update()
    {
        // Fires at most once per change of the seconds field, e.g. from 12:00:05 to 12:00:06,
        // rather than every frame.
        if (isCheckLeaveTime && nowDateTime.Second != AppDateTime.Now.Second)
        {
            SetLeaveTimeText();
            // Stored after the redraw, so the next redraw waits for the following second.
            nowDateTime = AppDateTime.Now;
        }
    }

    /// <summary>
    /// Sets the leave time text.
    /// </summary>
    private void SetLeaveTimeText()
    {
        // The customer's leaveTime is read from the cache on every redraw rather than kept here.
        if (AppDateTime.IsPast(Cache.user.room.reception.customer.leaveTime))
        {
            // Without a leave callback the modal stays open, but the countdown still stops below.
            if (callbackLeaveCustomer != null)
            {
                callbackLeaveCustomer();
                HideModal();
            }

            isCheckLeaveTime = false;
        }
        else
        {
            TimeSpan timeSpan = AppDateTime.LimitTime(Cache.user.room.reception.customer.leaveTime);

            // Under one minute the text uses the first colour tag, e.g. 45 seconds left shows
            // 00:45.
            if (timeSpan.TotalMinutes < 1)
            {
                string text = "<color=#e9453c>{0:D2}:{1:D2}</color>";
                UtilComponent.SetLabel(txtLeaveTime, string.Format(text, timeSpan.Minutes, timeSpan.Seconds));
            }
            else if (timeSpan.TotalHours < 1)
            {
                // From one minute up to an hour it shows minutes and seconds in the second colour,
                // e.g. 12 min 5 s left shows 12:05.
                string text = "<color=#5dd2fc>{0:D2}:{1:D2}</color>";
                UtilComponent.SetLabel(txtLeaveTime, string.Format(text, timeSpan.Minutes, timeSpan.Seconds));
            }
            else
            {
                // From one hour up it adds the hour field, whole days counted in, so 1 day 2 hours
                // shows 26:00:00.
                string text = "<color=#5dd2fc>{0:D2}:{1:D2}:{2:D2}</color>";
                UtilComponent.SetLabel(txtLeaveTime, string.Format(text, (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds));
            }
        }
    }

    /// <summary>
    /// Init the specified callbackSelectedCustomer, callbackGiveup and callbackLeaveCustomer.
    /// </summary>
    /// <param name="callbackSelectedCustomer">Callback selected customer.</param>
    /// <param name="callbackGiveup">Callback giveup.</param>
    /// <param name="callbackLeaveCustomer">Callback leave customer.</param>
    private void Init(Action<ReceptionCustomerData> callbackSelectedCustomer, Action callbackGiveup, Action callbackLeaveCustomer)
    {
        this.callbackSelectedCustomer = callbackSelectedCustomer;
        this.callbackGiveup = callbackGiveup;
        this.callbackLeaveCustomer = callbackLeaveCustomer;

        // Primes the comparison value so that Update waits for the next second change before
        // redrawing.
        nowDateTime = AppDateTime.Now;
        isCheckLeaveTime = true;
        // Draws the countdown at once so the label is filled before the first tick.
        SetLeaveTimeText();

        

        AppDebug.LogError("customerId == "+Cache.user.room.reception.customer.customerId, "Develop");

        // Accepting from the data view forwards its customer to the same selection callback that
        // the accept button uses.
        customerDataView.Init(Cache.user.room.reception.customer, (dataView =>
        {
            // 受付成功
            if (callbackSelectedCustomer != null) callbackSelectedCustomer(dataView.customer);
        }));
    }

    /// <summary>
    /// Raises the select customer button event.
    /// </summary>
    private void OnSelectCustomerButton()
    {
        // Checked again here because the countdown redraws only once a second, so the leave time
        // may have passed since the last tick.
        if (AppDateTime.IsPast(Cache.user.room.reception.customer.leaveTime))
        {
            if (callbackLeaveCustomer != null)
            {
                callbackLeaveCustomer();
                HideModal();
            }  
            return;
        }

        // If stamina is short, this opens the recovery modal instead, unless it is the customer's
        // first play. For example, stamina 3 against a need of 5 blocks acceptance, and the
        // tutorial does not advance.
        if (Cache.user.param.stamina < Cache.user.room.reception.customer.needStamina && !Cache.user.room.reception.customer.isFirstPlay)
        {
            SelectRecoveryTypeModalDisplayOption displayOption = new SelectRecoveryTypeModalDisplayOption(true);
            AppMgrs.scene.ShowModal(displayOption);
            return;
        }
        else if (callbackSelectedCustomer != null)
        {
            // 受付成功
            callbackSelectedCustomer(Cache.user.room.reception.customer);
        }

        // チュートリアル時
        if (AppMgrs.tutorial.isTutorial) AppMgrs.tutorial.NextAction();
    }

    /// <summary>
    /// Raises the after reception button event.
    /// </summary>
    private void OnAfterReceptionButton()
    {
        // Closes without calling any callback and leaves the customer in place.
        HideModal();
    }

    /// <summary>
    /// Raises the giveup button event.
    /// </summary>
    private void OnGiveupButton()
    {
        // With no give-up callback the button does nothing and no confirmation is shown.
        if (callbackGiveup == null) return;

        ShowGiveUpConfirmModal();
    }

    /// <summary>
    /// Shows the giv up.
    /// </summary>
    private void ShowGiveUpConfirmModal()
    {
        // 表示オプション設定
        ModalDisplayOption modalOpt = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
        modalOpt.option["title"] = "確認";
        modalOpt.option["message"] = "特別客をあきらめます。よろしいですか？ \n\n <color=#ff2842>※満足度ゲージはリセットされます。</color>";

        // Doneボタン
        modalOpt.action[BTN_TYPE.DONE] = new ModalBtnOption("決定", DEFINE_APP.SE_ID.DONE, (modalDispOpt =>
        {
            // On confirm, the give-up callback runs first, then this modal and the confirmation
            // both close.
            callbackGiveup();
            HideModal();
            modalOpt.HideModal();
        }));

        // Cancelボタン
        modalOpt.action[BTN_TYPE.CANCEL] = new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (modalDispOpt =>
        {
            // Cancel closes only the confirmation and leaves this modal open.
            modalOpt.HideModal();
        }));

        // 生成
        AppMgrs.scene.ShowModal(modalOpt);
    }
    /// <summary>
    /// Gets a value indicating whether this instance is call tutorial action.
    /// </summary>
    /// <value><c>true</c> if this instance is call tutorial action; otherwise, <c>false</c>.</value>
    public override bool isCallTutorialAction { get { return true; } }

    /// <summary>
    /// Calls the tutorial action.
    /// </summary>
    /// <param name="tutorialAction">Tutorial action.</param>
    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        switch (tutorialAction.command)
        {
            // Clears any masks already shown before masking the accept button again.
            case "room_special_customer_mask":
                //すでに表示されている可能性の対応
                AppMgrs.tutorial.ReturnMaskAll();
                SetTutorialMask();
                break;

            case "mask":
                switch ((string)tutorialAction.parameter["target"])
                {
                    case "room_satisfaction_gauge":
                        // A copy of the satisfaction gauge is placed in the mask.
                        Transform copyObject_01 = AppMgrs.tutorial.TutorialCopyObj(customerDataView.objGauge);
                        AppMgrs.tutorial.AddMaskObject(copyObject_01, true);
                        break;

                    case "return_room_satisfaction_gauge":
                        // Removes the masks, reactivates the gauge and moves the tutorial on.
                        AppMgrs.tutorial.ReturnMaskAll();
                        UtilComponent.SetActive(customerDataView.objGauge, true);
                        AppMgrs.tutorial.NextAction();
                        break;
                }
                break;
        }
    }

    public void SetTutorialLayout()
    {
        selectCustomerButton.SetEnabled(false);
        afterReceptionButton.SetEnabled(false);
        giveupButton.SetEnabled(false);
    }

    public void SetTutorialMask()
    {
        // Only the accept button is re-enabled; the other two stay disabled from
        // SetTutorialLayout.
        selectCustomerButton.SetEnabled(true);

        AppMgrs.tutorial.CreateArrow(TutorialViewer.ARROW_DIRECTION.RIGHT, rectTrReceptionButton.sizeDelta, selectCustomerButton.transform);
    }

    /// <summary>
    /// Hides the leave time text on tutorial, チュートリアル時退席時間文字を非表示
    /// </summary>
    private void HideLeaveTimeTextOnTutorial()
    {
        // In the tutorial the countdown label is hidden, though Update keeps refreshing its text.
        if (AppMgrs.tutorial.isTutorial)
            UtilComponent.SetActive(txtLeaveTime, false);
    }

}
