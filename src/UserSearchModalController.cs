/*
 * Lets the player look up another user by game ID and open their profile, and copy their own ID.
 * Initialize shows the player's own ID and wires the copy and search buttons. A search clears old
 * results, validates the input, then calls the follow search API. The success callback either
 * shows a not-found message or adds one result row, and selecting that row hides the modal and
 * moves to that user's profile panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class UserSearchModalController : ModalController {

    [SerializeField]
    private ButtonComponent btnCopy = null;

    [SerializeField]
    private ButtonComponent btnSearch = null;

    [SerializeField]
    private Transform searchResultParent = null;

    [SerializeField]
    private Text txtMyGameID = null;

    [SerializeField]
    private InputField inputSearchGameID = null;

    //--------------------------------------------------

    private readonly string FORMAT_MY_GAMEID = "あなたのID:{0}";
    /// <summary>
    /// Messages shown in txtMessage by validation and by the search result handler.
    /// </summary>
    private readonly string TEXT_SEARCH_INPUT_WAIT = "検索したいIDを入力してください";
    private readonly string TEXT_SEARCH_ERROR_MY_GAME_ID = "自分のIDです";
    private readonly string TEXT_SEARCH_ERROR_NO_USER = "存在しないIDです";

    protected override void ViewActionPrep() {
        ViewPreped ();
    }

    public override void Initialize() {
        base.Initialize ();
        InitializeModal ();
    }

    protected override void ViewActionWillDisappear () {
        base.ViewActionWillDisappear ();
    }

    void InitializeModal() {
        var myIdText = string.Format (FORMAT_MY_GAMEID, Cache.user.param.gameId);
        UtilComponent.SetLabel (txtMyGameID, myIdText);

        btnCopy.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, OnCopyId));
        btnSearch.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, OnSearchUser));
    }

    void OnSearchUser() {
        // Old results are removed before validation, so a failed check also leaves the result area
        // empty.
        UtilComponent.DestroyChildren (searchResultParent);
        if (ValidateInput (inputSearchGameID.text)) {
            SearchUser (inputSearchGameID.text);
        }
    }

    bool ValidateInput(string inputText) {
        // The message is cleared first, so a valid input leaves no stale error.
        txtMessage.text = string.Empty;
        if(inputText.Length <= 0) {
            txtMessage.text = TEXT_SEARCH_INPUT_WAIT;
            return false;
        }
        var gameId = 0;
        // Non-numeric input, or a number outside the int range such as 99999999999, is reported as
        // an unknown ID without calling the server.
        if (!int.TryParse (inputText, out gameId)) {
            txtMessage.text = TEXT_SEARCH_ERROR_NO_USER;
            return false;
        }

        // The player's own ID is rejected locally by comparing the input text with the cached game
        // ID as text.
        if (inputText.Equals (Cache.user.param.gameId.ToString ())) {
            txtMessage.text = TEXT_SEARCH_ERROR_MY_GAME_ID;
            return false;
        }
        return true;
    }

    void SearchUser(string targetGameId) {
        const string path = "user/follow/search";
        // The raw input text is sent rather than the parsed number, and the result arrives in
        // SearchUserApiAccessSuccess.
        ApiAccess api = new ApiAccess (path, new Dictionary<object, object> () {
            {"target_game_id", targetGameId}
        }, SearchUserApiAccessSuccess);
        AppMgrs.access.AccessSet (api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    void SearchUserApiAccessSuccess(ServerAccess serverAccess, AppData result) {
        UserProfileData profileData = GetSearchUser(result);
        if (profileData == null) {
            txtMessage.text = TEXT_SEARCH_ERROR_NO_USER;
        } else {
            CreateFollowDataView (profileData);
        }
    }

    UserProfileData GetSearchUser(AppData result) {
        if (result == null) {
            return null;
        }
        // A response without action.user_data means no match and returns null, which the caller
        // turns into the not-found message.
        if (!result ["action"].ContainsKey ("user_data")) {
            return null;
        }
        return new UserProfileData (result ["action"] ["user_data"]);
    }

    void CreateFollowDataView(UserProfileData userData) {
        // Only one row exists after each search because the parent was cleared beforehand.
        UserProfileDataView sampleView = PrefabBehaviour.Load<UserProfileDataView> (
            "Prefabs/Parts/Follow/UserSearchDataView", this.searchResultParent);
        sampleView.Init (userData, OnSelectUser);
        sampleView.Show (null);
    }

    void OnSelectUser(UserProfileDataView userProfileDataView) {
        // The modal hides before the scene moves to the selected user's profile panel by user ID.
        HideModal ();
        AppMgrs.scene.Next (new OthersProfileTopPanelDisplayOption (userProfileDataView.profile.userId));
    }

    void OnCopyId() {
        // Copies the player's own game ID, not the searched one, then confirms with a one-button
        // modal.
        CopyToClipboard.SetCopyToClipboard (Cache.user.param.gameId.ToString ());
        AppMgrs.modal.ShowOneBtnModal (string.Empty, "コピーしました。", null);
    }
}
