/*
 * Lists the users who placed orders, newest first, and lets the player visit one of their bars.
 * ViewActionPrep requests the current user's order history through the context's connecter, and
 * GetOrderHistorySuccess fills profileList before calling ViewPreped. ViewActionInstantiate
 * prefers a list passed in the display option under "profile_list", sorts it by order date and
 * builds one row per profile, or shows the empty-state object instead. Choosing a row asks for
 * confirmation before visiting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar-バイト-受付履歴表示モーダル表示オプション
/// </summary>
public class RoomOrderHistoryModalDisplayOption : RoomModalDisplayOptionBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RoomOrderHistoryModalDisplayOption"/> class.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="onOpened">On opened.</param>
    public RoomOrderHistoryModalDisplayOption(RoomContext context, System.Action onOpened) : base("Prefabs/Modal/Room/Order/RoomOrderHistoryModal", context)
    {
        // Runs from OnOpened once the modal has opened.
        this.onOpened = onOpened;
    }

    public System.Action onOpened { get; private set; }
}

/// <summary>
/// Bar-バイト-受付履歴表示モーダル
/// </summary>
public class RoomOrderHistoryModal : ModalController
{
    // スクロールビュー
    [SerializeField]
    private Transform contents;

    // バイト受付時にオーダーなしを表示するオブジェクト
    [SerializeField]
    private GameObject objNoneOrdered;

    // 表示オプション
    private RoomOrderHistoryModalDisplayOption displayOption;

    // コンテキスト
    private RoomContext context;

    // プロフィールリスト
    private List<UserRoomProfileData> profileList;

    /// <summary>
    /// Raises the view prep event.
    /// </summary>
    protected override void ViewActionPrep()
    {
        displayOption = GetOption<RoomOrderHistoryModalDisplayOption>();
        context = displayOption.context;

        // Starts empty so the response handler can append to it.
        profileList = new List<UserRoomProfileData>();

        Dictionary<object, object> param = new Dictionary<object, object>()
        {
            { "user_id", Cache.user.param.userId }
        };

        // The response goes to GetOrderHistorySuccess, which finishes preparation.
        context.connecter.AccessSet("room/status/get_ordered_history", param, GetOrderHistorySuccess);
    }
    private void GetOrderHistorySuccess(ServerAccess access, AppData appData)
    {
		AppData userDataList = appData["action"]["user_data"];   //type: AppData
		// Each entry under action.user_data becomes one profile.
		foreach (AppData userData in userDataList) {    //type: AppData (userData)
			profileList.Add (new UserRoomProfileData (userData));
		}

        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        // 存在チェック
        if (modalDispOpt.option.ContainsKey("profile_list"))
        {
            // A list from the option replaces the fetched one; if the value is not a List of
            // UserRoomProfileData, it becomes null and the empty-state object shows.
            profileList = modalDispOpt.option["profile_list"] as List<UserRoomProfileData>;
        }

        // 内容分生成(
        if (profileList != null)
        {
            profileList.Sort((UserRoomProfileData a, UserRoomProfileData b) =>
            {
                // Compares b to a, so the latest orderDate comes first.
                return b.orderDate.CompareTo(a.orderDate);
            });

            for (int i = 0; i < profileList.Count; i++)
            {
                RoomUserProfileDataView dataView = PrefabBehaviour.Load<RoomUserProfileDataView>("Prefabs/Parts/Room/RoomUserProfileDataView", contents);
                // Each row calls OnVisit with its profile when chosen.
                dataView.Init(profileList[i], true, OnVisit);
            }
        }

        // Shown when there is no list or when it has no entries.
        UtilComponent.SetActive(objNoneOrdered, (profileList == null || profileList.Count <= 0));

        base.ViewActionInstantiate();
    }

    /// <summary>
    /// Called after modal will open.
    /// </summary>
    public override void OnOpened()
    {
        if (displayOption.onOpened != null)
        {
            displayOption.onOpened();
        }
    }

    /// <summary>
    /// Raises the visit event.
    /// </summary>
    /// <param name="roomProfile">Room profile.</param>
    private void OnVisit(UserRoomProfileData roomProfile)
    {
        //モーダルビュー表示オブジェクト生成
        ModalDisplayOption modalDispOpt = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
        modalDispOpt.option["title"] = string.Empty;
        modalDispOpt.option["message"] = "このユーザーの BAR を視察しますか？";
        modalDispOpt.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
            {
                //決定ボタンクリック
                { BTN_TYPE.DONE, new ModalBtnOption
                    (
                        "決定",
                        DEFINE_APP.SE_ID.DONE,
                        (opt) => {
                            // Confirming visits that user's bar and closes this history modal.
                            context.Visit(roomProfile.userId);
                            HideModal();
                        }
                    )
                },

                //キャンセルボタンクリック
                { BTN_TYPE.CANCEL, new ModalBtnOption
                    (
                        "閉じる",
                        DEFINE_APP.SE_ID.CANCEL,
                        (opt) => {}
                    )
                }
            };

        //モーダルビュー作成
        AppMgrs.scene.ShowModal(modalDispOpt);
    }
}
