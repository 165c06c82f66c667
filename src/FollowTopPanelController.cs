/*
 * Panel that lists the users the player follows and opens a user search modal. During prep, it
 * fetches the follow list from the server only when UserDataPack.isFollowUpadate is set, rebuilds
 * one row per entry and updates the counters. Otherwise it moves straight to the next view stage.
 * Leaving the panel sets the flag again, so the next visit fetches a fresh list. Selecting a row
 * moves to that user's profile panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FollowTopPanelController : PanelController 
{
    [SerializeField] private ButtonComponent btnSearch;
    [SerializeField] private Transform trListParent;

    [SerializeField] private Text txtNonFollow;
    [SerializeField] private Text txtFollowCount;
    [SerializeField] private Text txtFollowMax;

    /// <summary>
    /// Counts the rows built by the latest UpdateFollowList. It is reset to zero before each
    /// rebuild and decides whether the empty-list text shows.
    /// </summary>
    private int followCount = 0;

    public FollowTopPanelController() {}

    protected override void ViewActionPrep ()
    {
        if(UserDataPack.isFollowUpadate)
        {
            this.AccessAPI();
            // TopApiAccessSuccess calls ViewPreped itself, so returning here keeps the lifecycle
            // from advancing twice.
            return;
        }

        this.ViewPreped();
    }
    protected override void ViewActionInstantiate ()
    {
        this.btnSearch.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,this.OnSearchUser));

        this.ViewInstantiated();
    }
    protected override void ViewActionWillAppear ()
    {
        this.ViewDidAppear();
    }
		
    protected override void ViewActionWillDisappear ()
    {
        UserDataPack.isFollowUpadate = true;

        base.ViewActionWillDisappear();
    }

    private void AccessAPI()
    {
        ApiAccess apiAccess = new ApiAccess("user/follow/list/index",
            new Dictionary<object, object>(),
            TopApiAccessSuccess);

        AppMgrs.access.AccessSet(apiAccess);
    }
    private void TopApiAccessSuccess(ServerAccess _serverAccess, AppData _result)
    {
        this.UpdateFollowList(_result);
        // The flag is cleared only after the success callback has rebuilt the list.
        UserDataPack.isFollowUpadate = false;
        this.ViewPreped();
    }

    private void UpdateFollowList(AppData _result)
    {
        // A null result leaves the existing rows and counters as they are.
        if(_result == null)
        {
            return;
        }

        // Old rows are removed before new ones are built, so a reload after the search modal does
        // not add duplicates.
        foreach(Transform userTransform in this.trListParent)
        {
            Destroy(userTransform.gameObject);
        }

        AppData actionData = _result["action"];

        this.followCount = 0;
        // If follow_list is missing, the count stays zero and the empty-list text is shown.
        if(actionData.ContainsKey("follow_list"))
        {
            AppData followList = actionData["follow_list"];

            foreach(KeyValuePair<object,object> keyValue in followList)
            {
                UserProfileData userProfileData = new UserProfileData(keyValue.Value as AppData);

                CreateFollowDataView(userProfileData);
            }
        }

        UtilComponent.SetActive(this.txtNonFollow.gameObject, this.followCount == 0);
        UtilComponent.SetLabel(this.txtFollowCount, this.followCount.ToString());
        UtilComponent.SetLabel(this.txtFollowMax, MST_CONFIG.MAX_FOLLOW_COUNT.ToString());
    }

    private void CreateFollowDataView(UserProfileData _userData)
    {
        // Every listed user is marked as followed before its view is initialised.
        _userData.SetIsFollow(true);

        UserProfileDataView ufv = PrefabBehaviour.Load<UserProfileDataView>("Prefabs/Parts/Follow/FollowDataView", trListParent);

        ufv.Init(_userData, OnSelectUser);

        ufv.Show();

        this.followCount++;
    }

    private void OnSelectUser(UserProfileDataView _view)
    {

        PanelDisplayOption pnlDO = new OthersProfileTopPanelDisplayOption(_view.profile.userId);

        AppMgrs.scene.Next(pnlDO);
    }

    private void OnCloseSearchUser()
    {
        if(UserDataPack.isFollowUpadate)
        {
            // Reloads only if the flag is set. The success callback then runs ViewPreped again.
            this.AccessAPI();
        }

    }
    private void OnSearchUser()
    {
        // The modal has only a close button, which reloads the list if needed and then hides the
        // modal.
        AppMgrs.scene.ShowModal(new ModalDisplayOption("Prefabs/Modal/Menu/UserSearchModal",
            new Dictionary<string, object>(),
            new Dictionary<BTN_TYPE, ModalBtnOption>()
            {
                {BTN_TYPE.CANCEL,new ModalBtnOption("閉じる",DEFINE_APP.SE_ID.CANCEL,
                        (_dpy)=>{this.OnCloseSearchUser(); _dpy.HideModal();},true)},
            }, ModalDisplayOption.MODAL_TYPE.NORMAL));
    }
}
