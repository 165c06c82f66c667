/*
 * Modal that shows a supporting user's data and offers to send that user a follow request. Its
 * option supplies the user and a callback. Cancel, back and a successful request all go through
 * OnCancelButton, which runs the callback and hides the modal. Server error 6655 opens a
 * cancel-type error modal, and other errors get the default handling.
 */
using System;
using System.Collections.Generic;

public class MiniGameFollowConfirmationModalController : ModalController
{
    [UnityEngine.SerializeField] ReceptionSupportDataView dataView;
    [UnityEngine.SerializeField] ButtonComponent decisionBtn;
    [UnityEngine.SerializeField] ButtonComponent cancelBtn;

    private Action callback;
    private string followUserId = string.Empty;

    public override void Awake()
    {
        base.Awake();
        decisionBtn.BtnInit(OnDecisionButton, ButtonComponent.Trigger.OnClick);
        cancelBtn.BtnInit(OnCancelButton, ButtonComponent.Trigger.OnClick);
        SetOnBackCallback(OnCancelButton);
    }

    protected override void ViewActionInstantiate()
    {
        SetIgnoreOnBackCallback(true);
        var opt = GetOption<MiniGameFollowConfirmationModalDisplayOption>();
        callback = opt.callback;
        followUserId = opt.support.userId;
        dataView.Init(opt.support);
        base.ViewActionInstantiate();
    }

    void OnDecisionButton()
    {
        //フォロー申請を送る
        var api = "user/follow/request/index";
        ApiAccess apiAccess;
        Dictionary<object, object> send = new Dictionary<object, object>()
        {
            { "follow_user_id", followUserId },
        };
        apiAccess = new ApiAccess(api, send, FollowAccessSuccess, FollowAccessError);
        AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    /// <summary>
    /// キャンセルボタンを押した時の処理
    /// </summary>
    void OnCancelButton()
    {
        // The callback is optional; the modal hides whether or not one was given.
        if (callback != null) {
            callback();
        }
        HideModal();
    }

    /// <summary>
    /// フォロー申請成功時
    /// </summary>
    /// <param name="access">Access.</param>
    /// <param name="data">Data.</param>
    protected void FollowAccessSuccess(ServerAccess access, AppData data)
    {
        // Success reuses the cancel path, so the caller's callback runs and the modal closes the
        // same way.
        OnCancelButton();
    }

    /// <summary>
    /// フォロー申請失敗時
    /// </summary>
    /// <param name="access">Access.</param>
    /// <param name="data">Data.</param>
    protected void FollowAccessError(ServerAccess access, AppData data)
    {
        // Only error code 6655 gets the cancel-type modal, with ProcessDecrement passed as its
        // handler; every other code falls back to the default error handling.
        if (access.serverResult.code == 6655) {
            Access.ErrorModalTypeCancel(access, ProcessDecrement);
            return;
        }

        access.DoneStatusErrorDefault();
    }
}
