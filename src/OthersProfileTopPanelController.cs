/*
 * Shows another user's profile. Preparation takes the target user id from the panel option and
 * requests that user's profile from the server. The success callback builds the profile data and a
 * map from deck slot number to card, then reports the view as prepared. Only after that does
 * instantiation fill the profile view, the leader card and the other slot cards, which is why it
 * can rely on profileData being set. The visit button opens that user's room.
 */
using System.Collections.Generic;
using UnityEngine;

public class OthersProfileTopPanelController : PanelController
{
    [SerializeField]
    private UserProfileDataView profileDataView;
    [SerializeField]
    private ButtonComponent visitButton;
    [SerializeField]
    private CardDataView[] cardDataViewList;

    private UserProfileData profileData;
    private Dictionary<int, UserCardData> userDeckSlotHash;
    private string targetUserId;

    protected override void ViewActionPrep()
    {
        var option = GetOption<OthersProfileTopPanelDisplayOption>();

        // Stored for both the request and the visit button.
        this.targetUserId = option.userId;

        this.GetOtherProfile();
    }

	protected override void ViewActionInstantiate()
	{
        visitButton.BtnInit(() => Visit());

        profileDataView.Init(profileData);
        // The first card view is filled with the leader card (slot 1), the rest with slots 2 on.
        cardDataViewList[0].Init(profileData.userLeaderCard);
        for (int i = 1; i < cardDataViewList.Length; i++)
        {
            UserCardData slotCard;
            // Card view i shows slot i + 1; for example view 1 shows slot 2. A view whose slot is
            // missing is left uninitialized.
            if (userDeckSlotHash != null && userDeckSlotHash.TryGetValue(i + 1, out slotCard))
            {
                cardDataViewList[i].Init(slotCard);
            }
        }

        base.ViewActionInstantiate();
	}

    /// <summary>
    /// 他ユーザのプロフィール情報取得処理
    /// </summary>
    private void GetOtherProfile()
    {
        Dictionary<object, object> postData = new Dictionary<object, object>()
        {
            { "user_id", Cache.user.param.userId },
            { "target_user_id", this.targetUserId },
        };

        // The response is handled by GetOtherProfileSuccess, which finishes preparation.
        ApiAccess sendData = new ApiAccess("user/param/get_other_profile", postData, GetOtherProfileSuccess);

        // サーバーリクエスト送信
        AppMgrs.access.AccessSet(sendData);
    }

    /// <summary>
    /// 他ユーザのプロフィール情報取得後コールバック
    /// </summary>
    /// <param name="access"></param>
    /// <param name="appData"></param>
    private void GetOtherProfileSuccess(ServerAccess access, AppData appData)
    {
        AppData result = appData["action"]["result"];

        this.profileData = new UserProfileData(result);

        AppData deckAppData = result["deck_detail"];
        this.userDeckSlotHash = new Dictionary<int, UserCardData>();

        foreach (AppData deck in deckAppData)
        {
            UserCardData userCard = new UserCardData(deck);
            int slotNo = (int)deck["slot_no"];

            // Dictionary.Add throws if the response repeats a slot_no.
            this.userDeckSlotHash.Add(slotNo, userCard);
        }

        // Called only after the profile and every deck slot are parsed, so instantiation sees
        // complete data.
        this.ViewPreped();
    }

    /// <summary>
    /// 「おとずれる」ボタン押下
    /// </summary>
    private void Visit()
    {
        // The room page is opened for the viewed user, not the current one.
        AppMgrs.scene.Next(new RoomPageDisplayOption(this.targetUserId));
    }
}
