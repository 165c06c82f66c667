/*
 * Edits the bar's name and plate in a modal, previews both on plateDataView, and saves them
 * through the inherited UpdateProfile. ViewActionPrep loads the current name and plate id from the
 * user cache and wires the buttons; in tutorial mode it also retitles the modal and disables its
 * cancel buttons. The plate button opens a plate picker with two callbacks. onSelectPlate only
 * previews a plate, while onClickedPlateChangeModal commits currentRoomPlateId, releases the
 * process count taken when the picker opened, and calls the caller's changedPlate action.
 * currentText keeps the last non-empty name so an emptied field can be restored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 店名変更のモーダル.
/// </summary>
public class ProfileBarNameChangeModalController : ProfileChangeBaseModalController
{

    /// <summary>
    /// バー名入力インプットフィールド.
    /// </summary>
    [SerializeField]
    private InputField inputBarName;

    /// <summary>
    /// プレート変更ボタン.
    /// </summary>
    [SerializeField]
    private ButtonComponent btnPlateChange;

    /// <summary>
    /// ユーザープレートを表示するビュー.
    /// </summary>
    [SerializeField]
    private UserPlateDataView plateDataView;

    /// <summary>
    /// チュートリアルオブジェクト(アクティブ非アクティブの切り替え用).
    /// </summary>
    [SerializeField]
    private GameObject[] objTutorial;

    /// <summary>
    /// 「通常時」のオブジェクト(アクティブ非アクティブの切り替え用).
    /// </summary>
    [SerializeField]
    private GameObject[] objNormal;

    /// <summary>
    /// 確認ボタン.
    /// </summary>
    [SerializeField]
    private ButtonComponent[] btnConfirm;

    /// <summary>
    /// 選択している店プレートのID.
    /// </summary>
    private int currentRoomPlateId;

	#region ViewAction
	protected override void ViewActionPrep()
	{
        // Replaces any actions from the display option with a single cancel action that just hides
        // this modal.
        modalDispOpt.action = new Dictionary<BTN_TYPE, ModalBtnOption>
        {
            {
                BTN_TYPE.CANCEL,
                new ModalBtnOption("", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption mdo) => { mdo.HideModal(); })
            }
        };

        // ボタンの設定.
        for (int i = 0; i < btnConfirm.Length; i++)
        {
            // Every confirm button sends the same profile update.
            btnConfirm[i].BtnInit(OnClickedConfirm);
        }
        UtilComponent.SetInput(inputBarName, Cache.user.param.roomName);
        btnPlateChange.BtnInit(()=>OnClickedPlateChange());

        // Starts from the saved plate; it changes only when the picker's confirm callback fires.
        currentRoomPlateId = Cache.user.param.roomPlateId;
        plateDataView.Init(currentRoomPlateId, Cache.user.param.roomName);

        // チュートリアル時は表示切替.
        if( Cache.user.param.isTutorial )
        {
            modalDispOpt.option["title"] = "店名の設定";

            
        }

        // 「CANCELタイプのボタン」を非表示.
        IDictionary<BTN_TYPE, ButtonComponent[]> btnTable = BtnCompTable.GetTable();

        // チュートリアル中は押せないように修正
        if (btnTable.ContainsKey(BTN_TYPE.CANCEL) && Cache.user.param.isTutorial)
        {
            // Inside this branch isTutorial is true, so each non-null cancel button is disabled.
            for (int i = 0; i < btnTable[BTN_TYPE.CANCEL].Length; i++)
            {
                if (btnTable[BTN_TYPE.CANCEL][i] != null)
                {
                    btnTable[BTN_TYPE.CANCEL][i].SetEnabled(!Cache.user.param.isTutorial);
                }
            }
        }

        ViewPreped();
	}

    protected override void ViewActionInstantiate()
    {		
        // 「チュートリアル時のオブジェクト」の表示反映
		UtilComponent.SetActive(objTutorial, AppMgrs.tutorial.isTutorial);

		UtilComponent.SetActive(objNormal, !AppMgrs.tutorial.isTutorial);

        // Seeds the restore value used by OnEndEditBarName.
        currentText = inputBarName.text;
		base.ViewActionInstantiate ();
    }

    protected override void ViewActionDidAppear()
    {
		base.ViewActionDidAppear ();
    }
    #endregion

    //--------------------- PRIVATE METHOD -----------------------------------------------------

    /// <summary>
    /// 確認ボタンタップ.
    /// </summary>
    private void OnClickedConfirm()
    {
        if (IsProcess(false, true, true)) { return; }

        // オプションリストの作成
        List<Dictionary<string, string>> optionList = new List<Dictionary<string, string>>();
        // Sends the typed name and the committed plate id as key/value pairs, with the id turned
        // into a string.
        optionList.Add(new Dictionary<string, string>() { { "key", TARGET_PARAM_ROOM_NAME }, { "value", inputBarName.text } });
        optionList.Add(new Dictionary<string, string>() { { "key", TARGET_PARAM_ROOM_PLATE }, { "value", currentRoomPlateId.ToString() } });

        UpdateProfile(optionList);
    }

	/// <summary>
    /// プレイヤー情報の更新完了時.
    /// @abstract
	/// </summary>
	/// <param name="access"></param>
	/// <param name="resultData"></param>
	protected override void UpdateProfileSuccess(Access access, AppData resultData)
	{
		base.UpdateProfileSuccess (access, resultData);
	}
        
    /// <summary>
    /// プレート変更のクリック.
    /// </summary>
    private void OnClickedPlateChange()
    {
        if (IsProcess(false, true, true)) { return; }

        // The process count taken here is released in onClickedPlateChangeModal, so IsProcess
        // reports busy while the picker is open.
        ProcessIncrement();

        AppMgrs.scene.ShowModal(new ProfileBarPlateChangeModalDisplayOption(
            "Prefabs/Modal/Profile/ProfileBarPlateChangeModal", onSelectPlate, onClickedPlateChangeModal));
    }

    /// <summary>
    /// プレートが選択された場合のコールバック.
    /// </summary>
    /// <param name="selectingPlateId"></param>
    private void onSelectPlate(int selectingPlateId)
    {
        // Preview only: currentRoomPlateId is left unchanged, so a plate that is picked but not
        // confirmed is not sent by OnClickedConfirm.
        plateDataView.Init(selectingPlateId, inputBarName.text);
    }

    /// <summary>
    /// プレート選択ポップアップの決定ボタンを押した時のコールバック.
    /// </summary>
    /// <param name="selectingPlateId"></param>
    private void onClickedPlateChangeModal(int selectingPlateId)
    {
        ProcessDecrement();

        // Commits the plate that OnClickedConfirm will send.
        currentRoomPlateId = selectingPlateId;
        plateDataView.Init(currentRoomPlateId, inputBarName.text);
        // 変更ボタンが押されたのを店舗名変更モーダルに教えてあげる.
        if ((this.GetOption<ProfileBarNameChangeModalDisplayOption>().changedPlate) != null)
        {
            (this.GetOption<ProfileBarNameChangeModalDisplayOption>().changedPlate)();
        }
    }

    public void OnValueChanged()
    {
        string str = inputBarName.text;
        // When the text fails the character check, its last character is removed, so a disallowed
        // character typed at the end is dropped.
        bool res = UtilSystem.IsMatchCharacter(str);
        if (!res)
        {
            UtilComponent.SetInput(inputBarName, str.Remove(str.Length - 1));
        }
    }

	/// <summary>
	/// OnEndEdit.
	/// </summary>
	public void OnEndEditBarName()
	{
        // An emptied field is refilled with the last accepted name.
        if (string.IsNullOrEmpty(inputBarName.text))
        {
            inputBarName.text = currentText;
        }
        currentText = inputBarName.text;

        // Keeps the name on the plate preview in step with the input.
        plateDataView.SetRoomName(inputBarName.text);
	}
}
