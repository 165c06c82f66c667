/*
 * Defines the home page and its top panel. On first display the panel requests the home data,
 * builds the character view, login bonus manager and badges, then sets up banners, buttons,
 * position offsets and an optional minigame-restore prompt. When the panel appears it plays the
 * login bonus under a process count and snapshots which elements are visible. FullScreen and
 * CharaZoom use those snapshots to hide elements and to bring back only the ones that were
 * visible. While either mode is on, isProcess reports busy, so the guarded buttons do nothing
 * until a background tap leaves the mode. Ending the tutorial triggers a blank API call, the
 * deferred login bonus and a header and footer refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホームページセッティング
/// **/
public class HomePageDisplayOption : PageDisplayOption
{
    /// <summary>
    /// ページのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.HOME; } }

    /// <summary>
    /// 最初に表示するパネル.
    /// </summary>
    public override PanelDisplayOption firstPnlDispOpt { get { return new HomeTopPanelDisplayOption(); } }

    public HomePageDisplayOption()
    {
    }
    /// <summary>
    /// The AppData argument is not read.
    /// </summary>
    public HomePageDisplayOption(AppData appData)
    {
    }
}

/// <summary>
/// ホーム画面セッティング
/// **/
public class HomeTopPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// パネルのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.HOME_TOP; } }

    public HomeTopPanelDisplayOption()
    {
    }

    public HomeTopPanelDisplayOption(AppData param) : base(param)
    {
    }
}

/// <summary>
/// ホーム画面
/// **/
public class HomeTopPanelController : PanelController
{
    [SerializeField] private DoTweenGroup fullScreenTweenGroup;

    /// <summary>
    /// Created in ApiSuccessHome; ViewActionWillAppear and ApiTutorialBlankSuccess later ask it to
    /// play the login bonus.
    /// </summary>
    protected LoginBonusManager loginBonusMgr;

    /// <summary>
    /// カード情報吹出し
    /// **/
    [Header("CardInfo")]
    [SerializeField] private RectTransform cardInfoComment;

    /// <summary>
    /// 情報ボタン
    /// **/
    [Header("TopMenu")]
    [SerializeField] private ButtonComponent btnInfo;
    [SerializeField] private GameObject objBadgeInfo;

    /// <summary>
    /// プレゼントボタン
    /// **/
    [SerializeField] private ButtonComponent btnPresent;
    [SerializeField] private GameObject objBadgePresent;

    /// <summary>
    /// ミッションボタン
    /// **/
    [SerializeField] private ButtonComponent btnMission;
    [SerializeField] private GameObject objBadgeMission;

    /// <summary>
    /// 全画面フルスクリーンボタン
    /// **/
    [Header("LeftMenu")]
    [SerializeField] private ButtonComponent btnFullScreen;

    /// <summary>
    /// キャラズームボタン
    /// **/
    [SerializeField] private ButtonComponent btnCharaZoom;

    /// <summary>
    /// キャラズーム時に隠すオブジェクト
    /// **/
    [SerializeField]
    [Tooltip("zoom時に隠すオブジェクト")]
    private GameObject[] hideObjectsCharaZoom;

    /// <summary>
    /// キャラズーム時に位置調整
    /// **/
    [SerializeField]
    [Tooltip("zoom時に位置調整")]
    private Transform zoomPosition;

    /// <summary>
    /// キャラ詳細ボタン
    /// **/
    [SerializeField] private ButtonComponent btnCharaDetial;

    /// <summary>
    /// 背景ボタン
    /// **/
    [SerializeField] private ButtonComponent btnBg;

    /// <summary>
    /// [重要]FullHDがリファレンスかのように空気を読んだスケールを調整します
    /// 座標計算などここよりあとにしてください
    /// </summary>
    [SerializeField] private ChildCanvasScaler childCanvasScaler;

    /// <summary>
    /// Holds the whole home response, set in ApiSuccessHome before the login bonus data is read
    /// from it.
    /// </summary>
    public AppData responseData;

    /// <summary>
    /// カード表示
    /// **/
    [Header("Chara")]
    public UserDeckCardFullView deckCardFullView;

    /// <summary>
    /// バナー
    /// **/
    [Header("Banner")]
    [SerializeField]
    private BannerDataListView homeBannerDataListView;
    [SerializeField]
    private BannerDataListView homeEventBannerDataListView;

    /// <summary>
    /// 全画面フルスクリーンモード
    /// true:全画面フルスクリーンモードonの状態
    /// false:全画面フルスクリーンモードoffの状態
    /// </summary>
    private bool isFullScreen;

    /// <summary>
    /// キャラズームモード
    /// true:キャラズームモードonの状態
    /// false:キャラズームモードoffの状態
    /// </summary>
    private bool isZoom;

    /// <summary>
    /// isZoomがfalseの時に表示しておく対象が存在するか
    /// Set -> FullScreen()
    /// </summary>
    private List<bool> isVisibleAppearElementList = new List<bool>();

    /// <summary>
    /// キャラズーム非表示オブジェクトの表示非表示を持っておく
    /// </summary>
    private List<bool> isVisibleHideObjectsCharaZoom = new List<bool>();

    /// <summary>
    /// フルスクリーン、ズーム再生中ならpreventする
    /// </summary>
    public override bool isProcess
    {
        // Reports busy while zoom or full screen is on, whatever the base state.
        get {
            if (isZoom || isFullScreen )
            {
                return true;
            }
            return base.isProcess;
        }
    }

    protected override void ViewActionPrep()
    {
        // A redisplay skips the home request and finishes prep at once.
        if (displayed)
        {
            ViewPreped();
            return;
        }

        ApiHome();
    }

    /// <summary>
    /// ホーム画面を表示するのに必要な通信
    /// </summary>
    private void ApiHome()
    {
        //通信前ローダー開始
        AppMgrs.access.ShowLoader(panelDispOpt.baseLoaderType);
        Dictionary<object, object> apiDic = new Dictionary<object, object>
        {
        };
        // On success control continues in ApiSuccessHome; the user_deck and user_room_deck tables
        // are requested with the call.
        ApiAccess access = new ApiAccess("user/home/index/", apiDic, ApiSuccessHome, true, ApiErrorViewAppear);
        access.SetUserTableData("user_deck");
        access.SetUserTableData("user_room_deck");
        AppMgrs.access.AccessSet(access, panelDispOpt.baseLoaderType);
    }

    private void ApiSuccessHome(ServerAccess access, AppData resultData)
    {
		// キャラクター表示データの作成
		deckCardFullView.Prep(this);
		//ホーム画面データの作成
		responseData = resultData;
        var response = responseData["action"];

        //ログインボーナスの初期化
        var josnLoginbonus = response["login_bonus_data"];
        InitLoginBonus(josnLoginbonus);
        SetBadge();

        // Base prep runs only after the response has been turned into the card view, login bonus
        // and badges.
        base.ViewActionPrep();
    }

    /// <summary>
    /// バッジ表示を変更
    /// </summary>
    private void SetBadge()
    {
        if (AppMgrs.tutorial.isTutorial)
        {
            //チュートリアル中はバッジを非表示固定
            UtilComponent.SetActive(objBadgeInfo, false);
            UtilComponent.SetActive(objBadgePresent, false);
            UtilComponent.SetActive(objBadgeMission, false);
        }
        else
        {
            // Outside the tutorial, each badge follows the badge manager's current state.
            UtilComponent.SetActive(objBadgeInfo, AppMgrs.badge.IsBadgeInfo());
            UtilComponent.SetActive(objBadgePresent, AppMgrs.badge.IsBadgePresent());
            UtilComponent.SetActive(objBadgeMission, AppMgrs.badge.IsBadgeMission());
        }
    }

    protected override void ViewActionInstantiate()
    {
        // A redisplay skips this setup, so buttons, banners and offsets are set only once.
        // InitiallizeSize adds to the current positions, so a second run would shift them again.
        if (displayed)
        {
            base.ViewActionInstantiate();
            return;
        }

        childCanvasScaler.SetUI();

        //バナー表示
        homeBannerDataListView.Init(MstBannerData.DISPLAY_PLACE_ID.HOME);
        //イベント導線バナー表示
        homeEventBannerDataListView.Init(MstBannerData.DISPLAY_PLACE_ID.HOME_EVENT);
        //ボタン初期化
        btnInfo.BtnInit(() => OnInfoButton());
        btnPresent.BtnInit(() => OnPresentButton());
        btnMission.BtnInit(() => OnRoutineButton());
        btnFullScreen.BtnInit(() => OnFullScreen());
        btnBg.BtnInit(() => OnTapScreen());
        // The background tap button stays hidden until full screen or zoom shows it.
        UtilComponent.SetActive(btnBg.gameObject, false);
        btnCharaZoom.BtnInit(() => OnCharaZoom());
        btnCharaDetial.BtnInit(() => OnCharaDetailButton());

        deckCardFullView.Init();

        //UI拡大率設定
        InitiallizeSize();

        //一時セーブした場合。画面遷移で落ちた時に「途中だったミニゲームの中断データを復元するか？」というダイアログを出す
        DEFINE_APP.PANEL_ID tag = Cache.kvsBreak.GetMiniGameTemporarySaveDataTag();
        // The restore prompt appears only when a saved tag exists and the minigame master has that
        // id.
        if (!tag.Equals(DEFINE_APP.PANEL_ID.NONE) && Cache.mst.minigame.ContainsKey((int)tag))
        {
            AppMgrs.scene.ShowModal(new ReceptionBattleBreakDataCheckModalDisplayOption((int)tag));
        }

        base.ViewActionInstantiate();
    }

    protected override void ViewActionWillAppear()
    {
        base.ViewActionWillAppear();

        //ログインボーナス演出
        //チュートリアルの場合は実行しない
        if (!AppMgrs.tutorial.isTutorial)
        {
            // The process count stays raised until the login bonus callback, so guarded buttons
            // are rejected while it plays. In the tutorial the bonus waits for
            // ApiTutorialBlankSuccess instead.
            ProcessIncrement();
            loginBonusMgr.ShowLoginBonus(() =>
            {
                deckCardFullView.PlayVoiceOnSceneIn();
                ProcessDecrement();
                //課金ボタンが残ったままのため
                PurchaseManager.instance.CheckResore();
            });
        }

        //フルスクリーン時に非表示対象となる要素が現在どのような状態なのか知っておく
        {
            List<DoTweenElement> appearElementList = fullScreenTweenGroup.appearElementList;
            for (int i = 0; i < appearElementList.Count; i++)
            {
                // Records, at position i, whether the i-th element hidden by full screen is
                // visible as the panel appears.
                isVisibleAppearElementList.Add( appearElementList[i].target.gameObject.active);
            }
        }

        //ズーム時に非表示対象となる要素が現在どのような状態なのか知っておく
        {
            // 表示状態を保持しておく
            for (int i = 0; i < hideObjectsCharaZoom.Length; i++)
            {
                // Records the same for each object hidden by zoom, by array position.
                isVisibleHideObjectsCharaZoom.Add(hideObjectsCharaZoom[i].active);
            }
        }

        // Closes the loader opened in ApiHome.
        AppMgrs.access.HideLoader(panelDispOpt.baseLoaderType);
    }

    /// <summary>
    /// ログインボーナスの初期化
    /// </summary>
    /// <param name="appData"></param>
    private void InitLoginBonus(AppData appData)
    {
        this.loginBonusMgr = new LoginBonusManager(appData);
        this.loginBonusMgr.Init(this.panelDispOpt);
    }

    /// <summary>
    /// 情報ボタンが押された時
    /// </summary>
    private void OnInfoButton()
    {
        if (this.IsProcess(true, true, true))
        {
            return;
        }

        var dispOption = new ModalDisplayOption("Prefabs/Modal/Info/InfoTopModal");
        // Done opens the info detail modal; Cancel refreshes the badges through OnCloseModal.
        dispOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            {
                BTN_TYPE.DONE,
                new ModalBtnOption(
                    string.Empty,
                    DEFINE_APP.SE_ID.DONE,
                    OnInfoDetailButton)
            },
            {
                BTN_TYPE.CANCEL,
                new ModalBtnOption(
                    string.Empty,
                    DEFINE_APP.SE_ID.CANCEL,
                    OnCloseModal)
            },
        };

        AppMgrs.scene.ShowModal(dispOption);
    }

    /// <summary>
    /// 情報詳細が押された時
    /// </summary>
    private void OnInfoDetailButton(ModalDisplayOption preModalDisplayOpt)
    {
        if (this.IsProcess(true, true, true))
        {
            return;
        }

        var dispOption = new ModalDisplayOption("Prefabs/Modal/Home/InfoDetailModal");
        AppMgrs.scene.ShowModal(dispOption);
    }

    /// <summary>
    /// プレゼントボタンが押された時
    /// </summary>
    private void OnPresentButton()
    {
        if (this.IsProcess(true, true, true))
        {
            return;
        }

        var dispOption = new ModalDisplayOption("Prefabs/Modal/PresentBox/PresentModal");
        dispOption.option["title"] = "プレゼントボックス";
        // The present modal gets only a Cancel action, which refreshes the badges on close.
        dispOption.action[BTN_TYPE.CANCEL] =
            new ModalBtnOption(string.Empty,
                                DEFINE_APP.SE_ID.CANCEL,
                                OnCloseModal);
        AppMgrs.scene.ShowModal(dispOption);
    }

    /// <summary>
    /// モーダルが閉じた時
    /// </summary>
    /// <param name="modalDisplayOpt"></param>
    private void OnCloseModal(ModalDisplayOption modalDisplayOpt)
    {
        //menuButtonのbadgeなどに変動を与えるものが存在するかもしれないため、閉じたら更新する
        SetBadge();

        //フッターボタンの通知バッジの更新
        AppMgrs.scene.footerCtrl.UpdateFooterButtonBadge();
    }

    /// <summary>
    /// ミッションボタン押下
    /// </summary>
    private void OnRoutineButton()
    {
        if (this.IsProcess(true, true, true))
        {
            return;
        }

        var dispOption = new ModalDisplayOption("Prefabs/Modal/Mission/MissionTopModal");
        dispOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            {
                BTN_TYPE.CANCEL,
                new ModalBtnOption(
                    string.Empty,
                    DEFINE_APP.SE_ID.CANCEL,
                    OnCloseModal)
            },
        };

        AppMgrs.scene.ShowModal(dispOption);
    }

    /// <summary>
    /// 全画面フルスクリーンボタンが押された時
    /// </summary>
    private void OnFullScreen()
    {
        if (this.IsProcess(true, true, true))
        {
            return;
        }

        FullScreen(true);
    }

    /// <summary>
    /// 全画面フルスクリーンモードon/off切り替え
    /// </summary>
    /// <param name="isFullScreen"></param>
    private void FullScreen(bool isFullScreen)
    {
        // Entering hides the header, footer and tween group and shows the background tap button;
        // leaving undoes each of these.
        this.isFullScreen = isFullScreen;
        // 背景タップボタンの表示非表示
        UtilComponent.SetActive(btnBg.gameObject, this.isFullScreen);

        //フルスクリーンを抜ける際に一度フッターヘッダーを表示しておかないと、tweenによる表示のタイミング違いに阻まれ、tweenの制御が変になる
        if (!this.isFullScreen)
        {
            SetActiveFullScreen(true);
            AppMgrs.scene.footerCtrl.SetFotterActive(true);
            AppMgrs.scene.headerCtrl.SetHeaderActive(true);
        }

        // The group tweens out when entering and in when leaving; the callback deactivates the
        // elements only when entering.
        fullScreenTweenGroup.SetActive(!this.isFullScreen, () =>
        {
            if (this.isFullScreen)
            {
                //すぐ非表示にしたほうが動きが機敏になるため。
                SetActiveFullScreen(false);
            }
        });
        AppMgrs.scene.footerCtrl.SetFotterActive(!this.isFullScreen);
        AppMgrs.scene.headerCtrl.SetHeaderActive(!this.isFullScreen);
    }
    /// <summary>
    /// Element i ends up active only if it was visible in the snapshot and isActive is true. For
    /// example, snapshot [true, false] with isActive true gives [active, inactive]; with false both
    /// become inactive. The loop stops at the shorter of the two lists.
    /// </summary>
    private void SetActiveFullScreen(bool isActive)
    {
        List<DoTweenElement> appearElementList = fullScreenTweenGroup.appearElementList;
        for (int i = 0; i < appearElementList.Count && i < isVisibleAppearElementList.Count; i++)
        {
            UtilComponent.SetActive(appearElementList[i].target, isVisibleAppearElementList[i] && isActive);
        }
    }

    /// <summary>
    /// キャラズーム切り替えボタン
    /// </summary>
    private void OnCharaZoom()
    {
        if (this.IsProcess(true, true, true))
        {
            return;
        }

        CharaZoom(true);
    }

    /// <summary>
    /// キャラズームモードon/off切り替え
    /// </summary>
    /// <param name="isZoom"></param>
    private void CharaZoom(bool isZoom)
    {
        // Calling with the current state does nothing, so the transforms and visibility are not
        // reapplied.
        if (this.isZoom == isZoom)
        {
            return;
        }
        this.isZoom = isZoom;

        // 背景タップボタンの表示非表示
        UtilComponent.SetActive(btnBg.gameObject, this.isZoom);

        Vector3 localPos = Vector3.zero;
        //XとYを反転
        Vector3 scale = Vector3.one;
        Quaternion transformRotation = Quaternion.Euler(0, 0, 0);
        if (isZoom)
        {
            // Scale is the ratio manualSize.x / CONTENT_MAX.y; for example, 1500 over 1000 gives
            // 1.5 on every axis.
            scale *= AppMgrs.screen.manualSize.x / DEFINE_APP.SCREEN.CONTENT_MAX.y;
            // A LandscapeRight device gives a -90 degree rotation; any other orientation gives
            // +90.
            float plDire = Input.deviceOrientation.Equals(DeviceOrientation.LandscapeRight) ? -1f : 1f;
            transformRotation = Quaternion.Euler(0, 0, (90 * plDire));

            // Shifts the zoom anchor horizontally to the selected character's background center.
            localPos.x = deckCardFullView.selectedCharaData.bgImageCenterPos;
        }

        // Leaving zoom resets these to zero position, unit scale and no rotation.
        zoomPosition.localPosition = localPos;
        this.transform.localScale = scale;
        this.transform.localRotation = transformRotation;

        //キャラズーム時のみ、フッターヘッダーを非表示にする
        //フルスクリーンモード解除時に、フッターヘッダーの自動再生成が走ってしまうため、ここでヘッダーの表示非表示を扱う
        UtilComponent.SetActive(AppMgrs.scene.headerCtrl, !isZoom);
        UtilComponent.SetActive(AppMgrs.scene.footerCtrl, !isZoom);

        //ズーム時に非表示対象となるオブジェクト達
        for (int i = 0; i < hideObjectsCharaZoom.Length && i < isVisibleHideObjectsCharaZoom.Count; i++)
        {
            // Same rule as SetActiveFullScreen: an object shows only if it was visible in the
            // snapshot and zoom is off.
            UtilComponent.SetActive(hideObjectsCharaZoom[i], isVisibleHideObjectsCharaZoom[i] && !isZoom);
        }
    }

    /// <summary>
    /// キャラ詳細ボタンが押された時
    /// </summary>
    private void OnCharaDetailButton()
    {
        if (this.IsProcess(true, true, true))
        {
            return;
        }


        UserCharaData userCharaData = Cache.user.chara[deckCardFullView.selectedCharaId];

        AppMgrs.scene.Next(new CharaDetailPanelDisplayOption(userCharaData));
    }

    private void OnTapScreen()
    {
        // A tap leaves full screen first, then zoom, and plays a home voice only when neither mode
        // is on.
        if (isFullScreen)
        {
            FullScreen(false);
        }
        else if (isZoom)
        {
            CharaZoom(false);
        }
        else
        {
            // ホームボイス再生
            deckCardFullView.PlayVoiceOnTap();
        }
    }

    /// <summary>
    /// 表示要素を端末の幅によって変更する
    /// </summary>
    public void InitiallizeSize()
    {
        AppScreenManager appScreenManager = AppScreenManager.instance;
        // Wide screens move the comment 35 left and the banner 50 right; others move them 25 and
        // 30. Each move is relative to the current position.
        if (appScreenManager.isWide)
        {
            Vector3 nextPos = new Vector3(-35, 0, 0) + cardInfoComment.localPosition;
            cardInfoComment.SetLocalPosition(nextPos.x, nextPos.y, nextPos.z);

            RectTransform rt = homeBannerDataListView.GetComponent<RectTransform>();
            nextPos = new Vector3(50, 0, 0) + rt.localPosition;
            rt.SetLocalPosition(nextPos.x, nextPos.y, nextPos.z);
        }
        else
        {
            Vector3 nextPos = new Vector3(-25, 0, 0) + cardInfoComment.localPosition;
            cardInfoComment.SetLocalPosition(nextPos.x, nextPos.y, nextPos.z);

            RectTransform rt = homeBannerDataListView.GetComponent<RectTransform>();
            nextPos = new Vector3(30, 0, 0) + rt.localPosition;
            rt.SetLocalPosition(nextPos.x, nextPos.y, nextPos.z);
        }
    }

    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        switch (tutorialAction.command)
        {
            case "end_tutorial":
                // The end_tutorial command calls the blank tutorial API, which continues in
                // ApiTutorialBlankSuccess.
                AppMgrs.tutorial.ApiTutorialBlank(ApiTutorialBlankSuccess);
                break;
        }

        base.CallTutorialAction(tutorialAction);
    }

    private void ApiTutorialBlankSuccess(ServerAccess access, AppData success)
    {
        // Plays the login bonus that ViewActionWillAppear skipped during the tutorial.
        AppAnalysis.EndTutorial();

        // ログインボーナス演出
        this.ProcessIncrement();
        this.loginBonusMgr.ShowLoginBonus(() =>
        {
            this.ProcessDecrement();

            //プロセスをデクリメントしてからSetBadge()を実行する
            SetBadge();

            //チュートリアルが終了したので右下のボタン切り替え
            AppMgrs.scene.headerCtrl.UpdateHeader(this.panelDispOpt);
            AppMgrs.scene.footerCtrl.UpdateFooter(this.panelDispOpt);
            deckCardFullView.PlayVoiceOnSceneIn();
        });

        // Runs immediately, without waiting for the login bonus callback.
        TutorialViewer.DestoryInstance();
    }
}
