/*
 * Lets the player pick a stamina multiplier of 1, 2 or 4 before a reception game, then checks
 * stamina and deck size. ViewActionInstantiate reads the cost and context from the display option,
 * binds the buttons and resets the rate to 1; SwitchRate then updates the checkboxes, button
 * sounds and the stamina preview. When the context is a boost, SetStartDashCampaignStatus shows a
 * fixed double rate, locks the multiplier buttons and shows the campaign objects, while the cost
 * and the callback's rate ignore the multiplier. OnDecisionButton reaches GoToGame, which passes
 * the rate to the caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionSelectStaminaModalController : ModalController {
    [SerializeField]
    private ButtonComponent doubleMagnificationBtn;

    [SerializeField]
    private ButtonComponent quadMagnificationBtn;

    [SerializeField]
    private ButtonComponent decisionBtn;

    [SerializeField]
    private ButtonComponent closeBtn;

    [SerializeField]
    private GameObject objDoubleCheckboxOn;

    [SerializeField]
    private GameObject objQuadCheckboxOn;

    [SerializeField]
    private GameObject objStamina;

    [SerializeField]
    private Text txtStamina;

    [SerializeField]
    private Text txtAfterStamina;

    [SerializeField]
    private Text txtShortageStamina;

    [SerializeField]
    private GameObject[] campaignObjects;
    private ReceptionContext context;
    private int needStamina;

    /// <summary>
    /// 1 means no multiplier; only 1, 2 or 4 are ever assigned.
    /// </summary>
    private int selectedStaminaRate = 1;

    // スタミナ消費量
    private int consumeStamina {
        get {
            // e.g. needStamina 10 at rate 4 costs 40, but with isBoost set it costs 10 whatever
            // rate is shown.
            return context.isBoost ? this.needStamina : this.needStamina * this.selectedStaminaRate;
        }
    }

    protected override void ViewActionInstantiate() {
        this.context = GetOption<ReceptionSelectStaminaModalDisplayOption>().context;
        this.needStamina = GetOption<ReceptionSelectStaminaModalDisplayOption>().needStamina;
        doubleMagnificationBtn.BtnInit(this.OnDoubleMagnificationButton);
        quadMagnificationBtn.BtnInit(this.OnQuadMagnificationButton);
        this.selectedStaminaRate = 1;
        SwitchRate();
        decisionBtn.BtnInit(this.OnDecisionButton);

        // During the tutorial the close button is disabled and no back callback is registered
        // here, so neither can dismiss the modal.
        if (AppMgrs.tutorial.isTutorial) {
            closeBtn.SetEnabled(false);
        } else {
            closeBtn.BtnInit(this.OnCloseButton);
            this.SetOnBackCallback(this.OnCloseButton);
        }

        // Runs after the rate reset so boost mode can override it.
        SetStartDashCampaignStatus();
        base.ViewActionInstantiate();
    }

    private void OnDoubleMagnificationButton() {
        // Pressing the active multiplier again returns to 1, while pressing the other one switches
        // directly, e.g. rate 4 then the double button gives 2.
        selectedStaminaRate = this.selectedStaminaRate == 2 ? 1 : 2;
        SwitchRate();
    }

    private void OnQuadMagnificationButton() {
        selectedStaminaRate = this.selectedStaminaRate == 4 ? 1 : 4;
        SwitchRate();
    }

    private void SwitchRate() {
        if (selectedStaminaRate == 4) {
            UtilComponent.SetActive(objDoubleCheckboxOn, false);
            UtilComponent.SetActive(objQuadCheckboxOn, true);
            // With a multiplier active both buttons play DONE; at rate 1 both play CANCEL.
            this.doubleMagnificationBtn.seId = DEFINE_APP.SE_ID.DONE;
            this.quadMagnificationBtn.seId = DEFINE_APP.SE_ID.DONE;
        } else if (selectedStaminaRate == 2) {
            UtilComponent.SetActive(objDoubleCheckboxOn, true);
            UtilComponent.SetActive(objQuadCheckboxOn, false);
            this.doubleMagnificationBtn.seId = DEFINE_APP.SE_ID.DONE;
            this.quadMagnificationBtn.seId = DEFINE_APP.SE_ID.DONE;
        } else {
            UtilComponent.SetActive(objDoubleCheckboxOn, false);
            UtilComponent.SetActive(objQuadCheckboxOn, false);
            this.doubleMagnificationBtn.seId = DEFINE_APP.SE_ID.CANCEL;
            this.quadMagnificationBtn.seId = DEFINE_APP.SE_ID.CANCEL;
        }

        this.SetStamina();
    }

    private void SetStamina() {
        // e.g. stamina 30 against a cost of 40 gives -10, so the before and after numbers are
        // hidden and the shortage text is shown.
        var afterStamina = Cache.user.param.stamina - this.consumeStamina;
        if (afterStamina >= 0) {
            UtilComponent.SetLabel(txtStamina, Cache.user.param.stamina, false);
            UtilComponent.SetLabel(txtAfterStamina, afterStamina, false);
            UtilComponent.SetActive(objStamina, true);
            UtilComponent.SetActive(txtShortageStamina, false);
        } else {
            UtilComponent.SetActive(objStamina, false);
            UtilComponent.SetActive(txtShortageStamina, true);
        }
    }

    private void OnDecisionButton() {
        if (this.IsProcess(false, true, true)) {
            return;
        }

        // 枯渇エラー
        var afterStamina = Cache.user.param.stamina - this.consumeStamina;
        if (afterStamina < 0) {
            // On shortage the recovery modal opens with false and this modal hides without calling
            // the callback.
            AppMgrs.scene.ShowModal(new SelectRecoveryTypeModalDisplayOption(false));
            this.HideModal();
            return;
        }

        // デッキのカードが5枚未満なら確認
        if (this.context.deck.cardList.Count < DEFINE_APP.CARD.DECK_CARD_MAX) {
            this.HideModal();

            var opt = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
            opt.option["title"] = "デッキ枚数確認";
            opt.option["message_color"] = DEFINE_APP.COLOR.emphasisRed;
            opt.option["message"] = "このデッキには、カードが5枚セットされていませんが\nこのまま接客を開始してもよろしいですか？";

            opt.action = new Dictionary<BTN_TYPE, ModalBtnOption>{
                    { BTN_TYPE.DONE, new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, GoToGame) },
                    { BTN_TYPE.CANCEL, new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opened) => {
                    }) }
                };
            AppMgrs.scene.ShowModal(opt);
            this.HideModal();
        } else {
            this.GoToGame();
        }
    }

    /// <summary>
    /// The optional parameter lets this serve as the confirmation dialog's button action; in boost
    /// mode the callback receives 1 whatever rate is displayed.
    /// </summary>
    private void GoToGame(ModalDisplayOption opt = null) {
        var option = GetOption<ReceptionSelectStaminaModalDisplayOption>();
        if (option.callback != null) {
            option.callback(this.context.isBoost ? 1 : this.selectedStaminaRate);
        }
        this.HideModal();
    }

    private void SetStartDashCampaignStatus() {
        // Outside boost, both checkboxes are turned off and the campaign objects hidden, after
        // SwitchRate has already set the checkboxes for rate 1.
        if (!context.isBoost) {
            UtilComponent.SetActive(objDoubleCheckboxOn, false);
            UtilComponent.SetActive(objQuadCheckboxOn, false);
            for (int i = 0; i < this.campaignObjects.Length; i++)
                UtilComponent.SetActive(this.campaignObjects[i], false);
            return;
        }

        // Rate 2 affects the display only, since consumeStamina and GoToGame ignore the rate while
        // isBoost holds.
        this.selectedStaminaRate = 2;
        SwitchRate();
        UtilComponent.SetActive(objDoubleCheckboxOn, true);
        if (this.doubleMagnificationBtn != null) {
            // Only the component is disabled, so the double button stays visible, while the quad
            // button's object is hidden.
            this.doubleMagnificationBtn.enabled = false;
        }
        if (this.quadMagnificationBtn != null) {
            UtilComponent.SetActive(this.quadMagnificationBtn, false);
        }
        for (int j = 0; j < this.campaignObjects.Length; j++)
            UtilComponent.SetActive(this.campaignObjects[j], true);
    }

    private void OnCloseButton() {
        HideModal();
    }
}
