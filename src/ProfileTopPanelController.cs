/*
 * Shows the player's profile top panel and lets the player edit its fields. Preparation sends a
 * blank API call; on success, Display draws everything from the cached user parameters and the
 * view is then marked prepared. Each edit button opens a modal that takes Display as its callback,
 * and each server change (favorite card, illustration type) also redraws through Display on
 * success. One CardListContext instance is handed to the card list panel. When this panel is built
 * again after being displayed and that context flags a changed card, the new favorite is sent to
 * the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static DEFINE_APP.CARD;
using static DEFINE_APP.ACCESS;
using UnityEngine.UI;
using static DEFINE_APP.MODAL;
using static DEFINE_APP.SCENE;
using UnityEngine.Events;
//PANEL

/// <summary>
/// プロフィール、トップパネルコントローラ
/// </summary>
public class ProfileTopPanelController : PanelController {
	#region variabl

    /// <summary>ユーザーパラメータ</summary>
    [SerializeField]
    private UserParamDataView userParamView;
    /// <summary>リーダーカード</summary>
    [SpaceAttribute,SerializeField]
	private CardDataView cardDataView;
    /// <summary>ユーザーランク</summary>
    [SerializeField]
    private Text txtUserRank;
    /// <summary>残り経験値</summary>
    [SerializeField]
    private Text txtRemainingExp;
    /// <summary>経験値ゲージ</summary>
    [SerializeField]
    private Image imgExpGauge;
    /// <summary>物語名</summary>
    [SerializeField]
    private Text txtStoryName;
    /// <summary>コメント</summary>
    [SerializeField]
    private Text txtComment;
    /// <summary>ユーザープレート</summary>
    [SerializeField]
    private UserPlateDataView userPlateView;

    /// <summary>国名変更</summary>
    [SpaceAttribute,SerializeField]
    private ButtonComponent btnUserNameChange;
    /// <summary>物語名変更</summary>
    [SerializeField]
    private ButtonComponent btnStoryNameChange;
    /// <summary>バー名変更</summary>
    [SerializeField]
    private ButtonComponent btnBarNameChange;
    /// <summary>コメント変更</summary>
    [SerializeField]
    private ButtonComponent btnCommentChange;
    /// お気に入り変更
    [SerializeField]
    private ButtonComponent btnFavorite;
    /// 覚醒後ボタン
    [SerializeField]
    private ButtonComponent btnAfterEvolve;
    /// 覚醒前ボタン
    [SerializeField]
    private ButtonComponent btnBeforeEvolve;
    /// <summary>ユーザーパラメータ</summary>
    private UserParamData userParam;
    /// <summary>
    /// The same instance goes to the card list panel in ChangeCardListPanel, and
    /// ViewActionInstantiate reads its isCardChange and userCardData when this panel is rebuilt.
    /// </summary>
    private CardListContext cardListContext = new CardListContext();
    #endregion

    #region funcs
    protected override void ViewActionPrep()
    {
        StartApi();
    }
    protected override void ViewActionInstantiate()
    {
        // The favorite update is sent only when the panel was already displayed and the shared
        // context flags a card change.
        if (displayed && cardListContext.isCardChange)
        {
            ChangeFavorite();
        }
        btnUserNameChange.BtnInit(ChangeUserName);
        btnStoryNameChange.BtnInit(ChangeStoryName);
        btnBarNameChange.BtnInit(ChangeBarName);
        btnCommentChange.BtnInit(ChangeComment);
        btnFavorite.BtnInit(ChangeCardListPanel);
        btnBeforeEvolve.BtnInit(OnChangeIllustTypeDefault);
        btnAfterEvolve.BtnInit(OnChangeIllustType);
        base.ViewActionInstantiate();
    }

    protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();
    }

    /// <summary>
    /// 表示
    /// </summary>
    private void Display()
	{
        InitEvolveBtnImg();
        // Display re-reads the user parameters from the cache on each call, so running it after a
        // modal or an API success shows the latest values.
        userParam = Cache.user.param;
		userParamView.Init(userParam);
		cardDataView.Init(userParam.userLeaderCard);

		UtilComponent.SetLabel(txtUserRank, userParam.rank);
		// The "#,0" format adds group separators and no decimals; for example, 1234567 shows as
		// 1,234,567 under a comma-grouping culture.
		UtilComponent.SetLabel(txtRemainingExp, string.Format("{0:#,0}", userParam.remainingExp));
        // The gauge stays empty when no experience remains. Otherwise it uses nextExpRatio, which
        // Clamp01 keeps within 0..1, so 1.2 fills to 1 and -0.1 to 0.
        float gage = 0;
        if (userParam.remainingExp != 0)
        {
            gage = userParam.nextExpRatio;
        }
        
        UtilComponent.SetImageFillAmount(imgExpGauge, Mathf.Clamp01(gage));
		UtilComponent.SetLabel(txtStoryName, userParam.storyName);
		UtilComponent.SetLabel(txtComment, userParam.userComment);
		userPlateView.Init();
	}

    /// <summary>
    /// 指定のランク作で最大経験値を算出します。
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    private int GetTotalExp(int rank)
    {
        // Sums exp over the userRank entries in the map's enumeration order, up to and including
        // the entry whose key equals rank. For example, entries 1:100, 2:200, 3:300 with rank 2
        // give 300. If no key matches, every entry is summed, and an empty map gives 0.
        int totalExp = 0;
        foreach (var map in Cache.mst.userRank)
        {
            totalExp += map.Value.exp;
            if (map.Key == rank)
            {
                break;
            }
        }
        return totalExp;
    }

    /// <summary>
    /// ユーザー名変更
    /// </summary>
    private void ChangeUserName()
	{
        // The modal receives Display so the panel redraws after the change.
        AppMgrs.scene.ShowModal(new ProfileUserNameChangeModalDisplayOption("Prefabs/Modal/Profile/ProfileUserNameChangeModal", Display));
    }
    /// <summary>
    /// 物語名変更
    /// </summary>
    private void ChangeStoryName()
    {
        AppMgrs.scene.ShowModal(new ProfileUserNameChangeModalDisplayOption("Prefabs/Modal/Profile/ProfileUserNameChangeModal", Display));
    }
    /// <summary>
    /// バー名変更
    /// </summary>
    private void ChangeBarName()
    {
        AppMgrs.scene.ShowModal(new ProfileBarNameChangeModalDisplayOption("Prefabs/Modal/Profile/ProfileBarNameChangeModal", Display, Display));
    }
    /// <summary>
    /// コメント変更
    /// </summary>
    private void ChangeComment()
    {
        AppMgrs.scene.ShowModal(new ProfileCommentChangeModalDisplayOption("Prefabs/Modal/Profile/ProfileCommentChangeModal", Display));
    }
    /// お気に入り変更
    private void ChangeFavorite()
    {
        Dictionary<object, object> param = new Dictionary<object, object>()
        {
            { "card_unique_id", cardListContext.userCardData.cardUniqueId },
        };
        ApiAccess apip = new ApiAccess("user/param/change_profile_img", param, ChangeFavoriteSuccess);
        AppMgrs.access.AccessSet(apip, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
        // The flag is cleared as soon as the request is queued, not on success, so a later rebuild
        // won't resend it unless the context is flagged again.
        cardListContext.isCardChange = false;
    }

    private void ChangeCardListPanel()
    {
        // Opens the card list in profile mode with the current leader card and the shared context.
        AppMgrs.scene.Next(new CardListPanelDisplayOption(CardListPanelDisplayOption.ENTRY_TYPE.PROFILE, Cache.user.param.userLeaderCard, cardListContext));
    }

    /// お気に入り変更成功
    private void ChangeFavoriteSuccess(Access access, AppData resultData)
    {
        Display();
    }

    #region 絵柄設定
    /// <summary>
    /// 覚醒後絵柄選択
    /// </summary>
    private void OnChangeIllustType()
    {
        // Both conditions must hold; an unset profile or an unevolved leader card goes to
        // OpenCautionModal instead of calling the API.
        var isCardEvolved = Cache.user.param.isProfileSet &&
                            Cache.user.param.userLeaderCard.isEvolved;
        // カード未覚醒の場合はモーダルを開く
        if (!isCardEvolved)
        {
            OpenCautionModal();
            return;
        }
        AccessChangeIllustType(DEFINE_APP.CARD.ILLUST_TYPE.EVOLVED);
    }

    /// <summary>
    /// 覚醒前絵柄選択
    /// </summary>
    private void OnChangeIllustTypeDefault()
    {
        // Uses the same gate as OnChangeIllustType; only the requested illustration type differs.
        var isCardEvolved = Cache.user.param.isProfileSet &&
                       Cache.user.param.userLeaderCard.isEvolved;
        // カード未覚醒の場合はモーダルを開く
        if (!isCardEvolved)
        {
            OpenCautionModal();
            return;
        }
        AccessChangeIllustType(DEFINE_APP.CARD.ILLUST_TYPE.DEFAULT);
    }

    /// <summary>
    /// 注意モーダルを開く
    /// </summary>
    private void OpenCautionModal()
    {
        var message = string.Empty;

        // プレートピースを持っていない場合はモーダルを開かない
        if (!Cache.user.param.isProfileSet)
        {
            // With no profile set nothing is shown, so a tap has no visible effect.
            return;
        }

        // カード未覚醒の場合
        if (!Cache.user.param.userLeaderCard.isEvolved)
        {
            // When reached from the illustration handlers, the profile is set at this point, so
            // the card must be unevolved and this message is always used.
            message = "カードが覚醒していません";
        }

        AppMgrs.modal.ShowOneBtnModal(
            "カード絵設定",
            message,
            null,
            ModalDisplayOption.MODAL_TYPE.NORMAL);
    }

    /// <summary>
    /// 絵柄ボタン画像初期化
    /// </summary>
    private void InitEvolveBtnImg()
    {
        // プロフィール未設定かどうか
        var isNotProfileSet = !Cache.user.param.isProfileSet;

        // グレーアウトするかどうか
        var isGrayOut = !Cache.user.param.isProfileSet ||
                      !Cache.user.param.userLeaderCard.isEvolved;

        // Exactly one of the two buttons is active. The before-evolve button shows only when the
        // leader card is evolved and its illustType is 2, and the after-evolve button shows in
        // every other case.
        var isDefaultPicture = Cache.user.param.userLeaderCard.isEvolved &&  
                               Cache.user.param.userLeaderCard.illustType == 2;
        var isAfterEvolvedPicture = !isDefaultPicture;

        // 絵柄ボタンのアクティブ/非アクティブ
        btnAfterEvolve.gameObject.SetActive(isAfterEvolvedPicture);
        btnBeforeEvolve.gameObject.SetActive(isDefaultPicture);
        // The buttons are disabled only when no profile is set. An unevolved card leaves them
        // enabled but grayed, so a tap still reaches OpenCautionModal.
        btnAfterEvolve.enabled = !isNotProfileSet;
        btnBeforeEvolve.enabled = !isNotProfileSet;

        // グレーアウト設定
        btnAfterEvolve.SetGrayOut(isGrayOut);
        btnBeforeEvolve.SetGrayOut(isGrayOut);
    }

    /// <summary>
    /// 絵柄変更アクセス
    /// </summary>
    private void AccessChangeIllustType(DEFINE_APP.CARD.ILLUST_TYPE illustType)
    {
        // The enum is sent as its integer value under illust_type.
        var param = new Dictionary<object, object> {{"illust_type", (int) illustType}};
        var apiAccess = new ApiAccess("user/param/change_illust_type", param, AccessSuccessChangeIllustType);
        AppMgrs.access.AccessSet(apiAccess, LOADER_TYPE.Normal);
    }

    /// <summary>
    /// 絵柄変更アクセス成功時
    /// </summary>
    private void AccessSuccessChangeIllustType(Access Access, AppData resultData)
    {
        Display();
    }

    #endregion
    #region startapi
    //パネル表示アクセス
    void StartApi()
    {
        // No parameters are sent. The request names the user_plate user table before it is queued,
        // and its success callback drives the first draw.
        IDictionary<object, object> param = new Dictionary<object, object>
        {
        };
        ApiAccess apip = new ApiAccess("util/blank",param,StartApiSuccess);
        apip.SetUserTableData("user_plate");
        AppMgrs.access.AccessSet(apip, LOADER_TYPE.Normal);
    }
    //アクセス成功
    void StartApiSuccess(Access access, AppData resultData)
    {
        //画面表示
        Display();
        // ViewPreped is called only after Display has filled the views, so preparation completes
        // once the data is drawn.
        ViewPreped();  
    }
    #endregion
    #endregion

}
