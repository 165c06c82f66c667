/*
 * Gives the profile editing modals a shared way to send one or more key/value pairs to
 * "user/param/change_profile". Keys are trimmed and each value is checked for emptiness in order.
 * The first empty value shows a one-button message and stops the request. On success the option's
 * successCallback runs and the modal hides. Subclasses may override that step and the loader type.
 * Status errors go to a caller-supplied handler or to UpdateProfileStatusError, which gives one
 * server code a cancel-type error modal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileChangeBaseModalDisplayOption : ModalDisplayOption
{
    public ProfileChangeBaseModalDisplayOption(string prefabPath, System.Action successCallback) : base(prefabPath) 
    {
        this.successCallback = successCallback;
    }

    /// <summary>
    /// May be null; UpdateProfileSuccess checks before invoking it.
    /// </summary>
    public System.Action successCallback
    {
        get;
        protected set;
    }
}

public class ProfileChangeBaseModalController : ModalController
{

    /// <summary>
    /// These are the server keys sent in each entry's "key" field. ValidateParam also uses them to
    /// pick the message for an empty value.
    /// </summary>
    protected const string TARGET_PARAM_USER_NAME       = "nickname";
    protected const string TARGET_PARAM_STORY_NAME      = "story_name";
    protected const string TARGET_PARAM_COMMENT         = "comment";
    protected const string TARGET_PARAM_ROOM_NAME       = "room_name";
    protected const string TARGET_PARAM_ROOM_PLATE      = "room_plate_id";

    /// <summary>
    /// Overwritten on every UpdateProfile call, even one that sends nothing, and used as the close
    /// action of ValidateParam's error modal.
    /// </summary>
    private System.Action updateProfileInvalid;

    /// <summary>
    /// Subclasses use this to restore the last non-empty input when a field is left empty.
    /// </summary>
    protected string currentText;

    protected override void ViewActionInstantiate()
    {
        base.ViewActionInstantiate();
    }

    /// <summary>
    /// Wraps one key/value pair in a one-item list for the list overload.
    /// </summary>
    protected void UpdateProfile(string key, string value, System.Action updateProfileInvalid = null, System.Action<ServerAccess, AppData> statusError = null)
    {
        UpdateProfile
            (
                new List<Dictionary<string, string>>() 
                {
                    new Dictionary<string, string> {
                        {"key",   key},
                        {"value", value}
                    }
                },
                updateProfileInvalid,
                statusError
            );
    }

    protected virtual DEFINE_APP.ACCESS.LOADER_TYPE loaderType => DEFINE_APP.ACCESS.LOADER_TYPE.Normal;

    protected void UpdateProfile(List<Dictionary<string, string>> param, System.Action updateProfileInvalid = null, System.Action<ServerAccess, AppData> statusError = null)
    {

        this.updateProfileInvalid = updateProfileInvalid;

        // A null or empty list sends no request and shows no message.
        if (param == null || param.Count.Equals(0))
        {
            return;
        }

        for (int i = 0; i < param.Count; i++)
        {
            // Only keys are trimmed, so " nickname " matches the nickname case. A value of spaces
            // alone is not null or empty and passes the check.
            param[i]["key"]  = param[i]["key"].Trim();
            if (ValidateParam(param[i]["key"], param[i]["value"]) == false)
            {
                // Stops at the first empty value, so at most one message appears and later entries
                // are not checked.
                return;
            }
        }

        System.Collections.Generic.IDictionary<object, object> paramDict = new System.Collections.Generic.Dictionary<object, object>
            {
                { "param", param }
            };

        if (statusError == null)
        {
            statusError = UpdateProfileStatusError;
        }

        ApiAccess codeAccess = new ApiAccess(
            "user/param/change_profile",
            paramDict,
            new System.Action<ServerAccess, AppData>(UpdateProfileSuccess),
            new System.Action<ServerAccess, AppData>(statusError)
        );

        // Every request from this method sets "user_plate" as user table data, whatever keys it
        // carries.
        codeAccess.SetUserTableData("user_plate");

        AppMgrs.access.AccessSet(codeAccess, loaderType);
    }

    /// <summary>
    /// Subclasses that override this decide for themselves whether to call it, and so whether the
    /// modal hides.
    /// </summary>
    protected virtual void UpdateProfileSuccess(Access access, AppData resultData)
    {
        if (GetOption<ProfileChangeBaseModalDisplayOption>().successCallback != null)
        {
            GetOption<ProfileChangeBaseModalDisplayOption>().successCallback();
        }
        this.HideModal();
    }

    protected void UpdateProfileStatusError(ServerAccess access, AppData data)
    {
        if (access.serverResult.code == 6801)//狂言NGワード使用で登録できなかった
        {
            // ProcessDecrement is passed as the cancel action of the error modal. Any other code
            // uses the default status-error handling.
            Access.ErrorModalTypeCancel(access, this.ProcessDecrement);
        }

        else
        {
            access.DoneStatusErrorDefault();
        }
    }

    private bool ValidateParam(string key, string value)
    {
        string message = string.Empty;

        // Keys with no case here, such as room_plate_id, keep an empty message, and an empty value
        // for them shows a blank modal.
        switch (key)
        {
            case TARGET_PARAM_USER_NAME:
                message = "ユーザー名が入力されていません。";
                break;
            case TARGET_PARAM_STORY_NAME:
                message = "ストーリー名が入力されていません。";
                break;
            case TARGET_PARAM_ROOM_NAME:
                message = "店名が入力されていません。";
                break;
            case TARGET_PARAM_COMMENT:
                message = "あいさつが入力されていません。";
                break;
        }

        bool isVal = !(string.IsNullOrEmpty(value));

        if (isVal == false)
        {
            AppMgrs.modal.ShowOneBtnModal(string.Empty, message, updateProfileInvalid);
        }

        return isVal;
    }

}
