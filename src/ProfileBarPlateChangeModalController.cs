/*
 * Builds a selectable list of room plates, one view per plate master entry, and sends the chosen
 * plate to the server when Done is pressed. Each view reports taps through OnSelectingPlate, which
 * clears every view's selection and stores the new id in selectingPlateId. On Done, OnDecision
 * confirms at once during the tutorial or when the plate is unchanged. Otherwise it sends a
 * room_plate_id change through the base class, and the overridden success handler reports the id
 * through the display option's onClickedConfirm.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileBarPlateChangeModalController : ProfileChangeBaseModalController
{
    /* field */
    [SerializeField]
    private Transform plateListParent;

    private ProfileBarPlateChangeModalDisplayOption displayOption;

    /// <summary>
    /// Starts as the user's current room plate, changes only through OnSelectingPlate, and is the
    /// id that OnDecision and OnClickedConfirm report or send.
    /// </summary>
    private int selectingPlateId;

    /* accessor */
    protected override DEFINE_APP.ACCESS.LOADER_TYPE loaderType => DEFINE_APP.ACCESS.LOADER_TYPE.LOADING;

    protected override void ViewActionPrep()
    {
        this.displayOption = GetOption<ProfileBarPlateChangeModalDisplayOption>();

        // Done is the only modal button, and it routes to OnDecision.
        this.displayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            {BTN_TYPE.DONE,        new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, mdo => OnDecision(), true)}
        };
        

        SetIgnoreOnBackCallback(true);

        selectingPlateId = Cache.user.param.roomPlateId;

        foreach (var item in Cache.mst.plate)
        {
            var view = PrefabBehaviour.Load<ProfilePlateDataView>("Prefabs/Parts/Profile/ProfilePlateDataView", plateListParent, true);
            // Each view gets the current selection at creation and calls OnSelectingPlate when
            // tapped.
            view.Init(item.Value.plateId, selectingPlateId, OnSelectingPlate);
            view.Show();
        }

        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        base.ViewActionInstantiate();
    }

    protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();
    }

    private bool IsUnlockPlate(MstPlateData masterData)
    {
        foreach (var mstUnlockId in masterData.selfUnlockIds)
        {
			if (mstUnlockId == -1)
			{
				return true;
			}

			var mst = Cache.mst.unlock[mstUnlockId];

			//0は解除済みを意味する
			if (0 >= mst.unlockConditionIds.Count)
			{
				return true;
			}
		}

        if (Cache.user.plate.ContainsKey(masterData.plateId))
        {
            return true;
        }

        return false;
    }

    private void OnSelectingPlate(ProfilePlateDataView plateView)
    {
        // Tapping the plate that is already selected changes nothing and fires no onSelectPlate
        // callback.
        if (selectingPlateId == plateView.plateId)
            return;

        foreach (Transform item in plateListParent)
        {
            // Every child of plateListParent must carry a ProfilePlateDataView, or GetComponent
            // returns null and this call throws.
            item.GetComponent<ProfilePlateDataView>().Unselected();
        }

        selectingPlateId = plateView.plateId;
        displayOption.onSelectPlate?.Invoke(selectingPlateId);
    }
    private void OnDecision()
    {
        // チュートリアル中のプロフィール登録に関する特殊動作
        if (AppMgrs.tutorial.isTutorial)
        {
            // 一時的なデータ変更
            Cache.user.param.SetTmpRoomPlateId(selectingPlateId);
        }

        // チュートリアル or 変更がなかった場合はそのままコールバック
        if (AppMgrs.tutorial.isTutorial ||
            selectingPlateId == Cache.user.param.roomPlateId)
        {
            OnClickedConfirm();
            return;
        }

        // When IsProcess returns true, no request is sent and the modal stays as it is.
        if(IsProcess(false, true, true))
        {
            return;
        }
        else
        {
            // Success goes to the override below rather than to the base handler, so the base
            // successCallback and HideModal are not run for this modal.
            UpdateProfile(new List<Dictionary<string, string>>()
            {
                new Dictionary<string,string> {
                    {"key",   TARGET_PARAM_ROOM_PLATE},
                    {"value", selectingPlateId.ToString()}
                }
            });
        }
    }

    private void OnClickedConfirm()
    {
        displayOption.onClickedConfirm?.Invoke(selectingPlateId);
    }

    /// <summary>
    /// Replaces the base behaviour: it neither hides the modal nor calls successCallback, and only
    /// passes the selected id to onClickedConfirm.
    /// </summary>
    protected override void UpdateProfileSuccess(Access access, AppData resultData)
    {
        OnClickedConfirm();
    }
}
