/*
 * Shows a Cocktail Road dialog in one of two forms chosen by
 * CocktailRoadOkCancelModalDisplayOption. Init always applies the released-notice form first, with
 * the given message and a single centre OK button. When the option carries no message, Init then
 * overwrites the title, message and buttons with the release confirmation form, whose OK button
 * forwards the stored flag, panel and card to the release callback. Cancel and the back callback
 * only hide the modal.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using DG.Tweening;
/// <summary>
/// カクテルロード確認モーダル
/// </summary>
public class CocktailRoadOkCancelModalController : ModalController
{
	[SerializeField] private ButtonComponent okButton = null;
	[SerializeField] private ButtonComponent centerOkButton = null;
	[SerializeField] private ButtonComponent cancelButton = null;
	[SerializeField] private GameObject objOkButton = null;
	[SerializeField] private GameObject objCancelButton = null;
	[SerializeField] private GameObject objCenterOkButton = null;

    private CocktailRoadPanelDataView panelDataView;
    private UserCardData userCardData;
    private int specialFlg;
    private Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel;

    private string modalMessage;

    protected override void ViewActionInstantiate()
    {
        base.ViewActionInstantiate();
        Init();
    }

    private void Init()
    {
    	cancelButton.BtnInit(HideModal);
        SetOnBackCallback(HideModal);

		// The confirmation setup must run after the notice setup, because it overwrites the same
		// title, message and button layout.
		var dispOpt = GetOption<CocktailRoadOkCancelModalDisplayOption>();
        // 解放するためのモーダル
        SetModalForReleasePanel(dispOpt);
        // パネル解放モーダルを指示された場合は空
        if (dispOpt.modalMessage == null)
        {
            // 解放を促すためのモーダル
            SetModalForReleaseConfirm(dispOpt);
        }
    }

    private void SetModalForReleasePanel(CocktailRoadOkCancelModalDisplayOption dispOpt)
    {
        modalMessage = dispOpt.modalMessage;
        txtTitle.text = "解放済み";
        txtMessage.text = modalMessage;
        centerOkButton.BtnInit(HideModal);
        SetOnBackCallback(HideModal);
        SetButton(true);
    }

    private void SetModalForReleaseConfirm(CocktailRoadOkCancelModalDisplayOption dispOpt)
    {
        callbackReleasePanel = dispOpt.callbackReleasePanel;
        panelDataView = dispOpt.panelDataView;
        userCardData = dispOpt.userCardData;
        specialFlg = dispOpt.specialFlg;
		okButton.BtnInit(ReleasePanel);

        txtTitle.text = "パネル解放確認";
		SetModalMessage();
        SetButton(false);
    }

    private void SetModalMessage()
    {
        // 0 is the item release sent by the panel release modal; any other value, such as the 1
        // sent from the crystal modal, gets the crystal wording.
        if (specialFlg == 0)
        {
            txtMessage.text = "アイテムを使用してパネルを解放します。\nよろしいですか？";
        }
        else
        {
            txtMessage.text = "クリスタルを使用してパネルを解放します。\nよろしいですか？";        
        }
    }

    private void ReleasePanel()
    {
    	callbackReleasePanel(specialFlg, panelDataView, userCardData);
        HideModal();
    }

    private void SetButton(bool isButtonOne)
    {
        // true leaves only the centre OK button; false shows OK and Cancel side by side and hides
        // the centre one.
        objCenterOkButton.SetActive(isButtonOne);
        objOkButton.SetActive(!isButtonOne);
        objCancelButton.SetActive(!isButtonOne);
    }
}
