/*
 * Drives the adventure screen's slide-out menu and the modes it switches: auto, skip, full screen
 * and a backlog. Mode state lives in the menuFncFlg dictionary, which other components read
 * through the isAuto, isSkip, isFull and isLog properties, and each handler changes the flags and
 * then shows or hides views to match. Most handlers return early while isProcess is true, and
 * OnStoryEnd raises that counter around its confirmation modal. Init must run first so the buttons
 * are bound to their handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class AdvMenuButtonComponent : ContentsBehaviour
{
    [SerializeField]
    public AdventureViewer adventureViewr;
    bool isMenuOpen = false;

    //状態変化
    public bool isAuto { get { return menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.AUTO]; } }
    public bool isSkip { get { return menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.SKIP]; } }
    public bool isFull { get { return menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.FULL]; } }
    public bool isLog { get { return menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.LOG]; } }
    /// <summary>
    /// Every mode starts off, and UpdateFncState writes all four keys, so the dictionary always
    /// holds each of them.
    /// </summary>
    public Dictionary<ADVENTURE_DEFINE.OPTION_STATE, bool> menuFncFlg = new Dictionary<ADVENTURE_DEFINE.OPTION_STATE, bool>() {
        { ADVENTURE_DEFINE.OPTION_STATE.AUTO, false },
        { ADVENTURE_DEFINE.OPTION_STATE.SKIP, false },
        { ADVENTURE_DEFINE.OPTION_STATE.FULL, false },
        { ADVENTURE_DEFINE.OPTION_STATE.LOG, false },
    };

    //共通
    [SerializeField]
    RectTransform actionMenu;
    [SerializeField]
    GameObject massegeObject;

    //ログ
    [Header("LogMode")]
    public GameObject logMessageParent;
    [SerializeField]
    Transform parentLogMessages;

    //通常モード
    [SerializeField]
    ButtonComponent btnOpenMenu;
    [SerializeField]
    ButtonComponent btnCloseMenu;
    [SerializeField]
    ButtonComponent btnStartAuto;
    [SerializeField]
    ButtonComponent btnStartSkip;
    [SerializeField]
    ButtonComponent btnStartFullScreen;
    [SerializeField]
    ButtonComponent btnOpenLog;
    [SerializeField]
    ButtonComponent btnOpenOption;
    [SerializeField]
    ButtonComponent btnStoryEnd;

    //ログモード
    [Header("LogMode")]
    [SerializeField]
    ButtonComponent btnCloseLog;

    //スキップモード
    [Header("SkipMode")]
    [SerializeField]
    ButtonComponent btnStopSkip;
    [SerializeField]
    ScrollRectComponent logScroll;

    static bool isDebugLine = false;

    //DEBUG
    [Header("DEBUG")]
    [SerializeField]
    ButtonComponent btnDebugLine;
    [SerializeField]
    ButtonComponent btnDebugStartSkip;
    [SerializeField]
    GameObject objDebugLine;

    //---------------------------------------------
    public void Init(bool isEnableSkipEnd)
    {
        InitBtn();
        btnStoryEnd.SetEnabled(isEnableSkipEnd); // スキップ終了できるかどうかをセット
    }

    /// <summary>
    /// ボタンの初期化
    /// </summary>
    void InitBtn()
    {
        btnOpenMenu.BtnInit(OpenMenu);
        btnCloseMenu.BtnInit(CloseMenu);
        btnStartAuto.BtnInit(OnStartAuto);
        btnStopSkip.BtnInit(OnStop);
        btnStartFullScreen.BtnInit(OnStartFull);
        btnOpenLog.BtnInit(OnOpenLog);
        btnOpenOption.BtnInit(OnOpenOption);
        // The close-log button starts bound to OnOpenLog, and OnOpenLog rebinds it to OnCloseLog
        // once the log is built.
        btnCloseLog.BtnInit(OnOpenLog);
        btnStoryEnd.BtnInit(OnStoryEnd);
        SwitchMenuButton();

        UtilComponent.SetActive(btnDebugLine, MST_CONFIG.IS_DEBUG_MODE);
        UtilComponent.SetActive(btnDebugStartSkip, MST_CONFIG.IS_DEBUG_MODE);
        if (MST_CONFIG.IS_DEBUG_MODE)
        {
            btnDebugLine.BtnInit(OnDebugLine);
            // In debug mode, skip can be started from this debug button, and it still requires the
            // menu to be open.
            btnDebugStartSkip.BtnInit(OnStartSkip);
            SetDebugLine();
        }
        else
        {
            // Outside debug mode the debug controls are passed to DestroyObj rather than only
            // hidden.
            UtilComponent.DestroyObj(btnDebugLine.gameObject);
            UtilComponent.DestroyObj(objDebugLine);
            UtilComponent.DestroyObj(btnDebugStartSkip);
        }
    }

    /// <summary>
    /// エピソード終了処理
    /// （エピソードの最後の会話終了後の処理）
    /// </summary>
    public void DisabledButton()
    {
        ProcessIncrement();
    }
    #region 通常モード

    /// <summary>
    /// AUTO開始
    /// </summary>
    void OnStartAuto()
    {
        // Ignored unless the menu is open; UpdateFncState also clears SKIP, FULL and LOG, so the
        // modes are exclusive.
        if (!isMenuOpen) { return; }
        UpdateFncState(ADVENTURE_DEFINE.OPTION_STATE.AUTO);
        SwitchSkipView();
        CloseMenu();
    }

    /// <summary>
    /// SKIP開始
    /// </summary>
    void OnStartSkip()
    {
        if (!isMenuOpen) { return; }
        UpdateFncState(ADVENTURE_DEFINE.OPTION_STATE.SKIP);
        SwitchSkipView();
        CloseMenu();
    }

    /// <summary>
    /// AUTO・SKIP停止
    /// </summary>
    void OnStop()
    {
        // NONE matches no key, so every flag is cleared, including FULL and LOG.
        UpdateFncState(ADVENTURE_DEFINE.OPTION_STATE.NONE);
        SwitchSkipView();
        CloseMenu();
    }

    /// <summary>
    /// SkipもしくはAuto表示(メニュー表示している時に Reactで飛んで来たら, メニューが出っ放しになるので)
    /// 操作部分を切り替える
    /// </summary>
    void SwitchSkipView()
    {
        // While auto or skip runs, only the stop button is shown and the action menu is hidden.
        UtilComponent.SetActive(btnStopSkip, (isSkip || isAuto));
        UtilComponent.SetActive(actionMenu, !(isSkip || isAuto));
    }

    /// <summary>
    /// 全画面ON
    /// </summary>
    void OnStartFull()
    {
        OnFull(true);
    }

    /// <summary>
    /// 全画面OFF
    /// </summary>
    public void OnStopFull()
    {
        OnFull(false);
    }

    void OnFull(bool isFull)
    {
        // The parameter shadows the isFull property; after the write, this.isFull reads the new
        // value back from the dictionary.
        if (isProcess) { return; }
        menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.FULL] = isFull;
        UtilComponent.SetActive(massegeObject, !this.isFull);
        UtilComponent.SetActive(actionMenu, !this.isFull);
        // CloseMenu does nothing if the menu is already closed or isProcess is true.
        CloseMenu();
    }

    /// <summary>
    /// ログモードの切り替え：入
    /// </summary>
    void OnOpenLog()
    {
        if (isProcess) { return; }
        // With the log already open and the menu closed, a second press does nothing.
        if (!isMenuOpen && isLog) { return; }

        menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.LOG] = true;
        CloseMenu();
        SwitchLogView();

        // ログモードでない場合は処理をここまでにしておく
        if (!isLog) { return; }
        UtilComponent.DestroyChildren(logMessageParent.gameObject);
        // Rebuilds the backlog from scratch: one view per scene before the current sequenceNo,
        // skipping scenes with no message, each named by its sequence number.
        for (int i = 0; i < adventureViewr.advInfoMgr.sequenceNo; i++)
        {
            MstEpisodeSceneData scene = adventureViewr.advInfoMgr.sceneData[i];
            if (string.IsNullOrEmpty(scene.message)) { continue; }

            var view = PrefabBehaviour.Load<AdvMessageDataView>("Prefabs/Parts/Episode/AdvMessageDataView", logMessageParent.transform, true, string.Format("{0}", scene.sequenceNo));
            view.Init(scene, true, true);
            view.ViewWillAppear();
        }
        logScroll.verticalNormalizedPosition = 0f;
        btnCloseLog.BtnInit(OnCloseLog);
    }
    #endregion

    #region ログモード

    /// <summary>
    /// ログモードの切り替え：出
    /// </summary>
    void OnCloseLog()
    {
        UtilComponent.DestroyChildren(logMessageParent.gameObject);
        menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.LOG] = false;
        SwitchLogView();
    }
    #endregion

    /// <summary>
    /// ログの表示を切り替える(ON/OFF)
    /// </summary>
    void SwitchLogView()
    {
        UtilComponent.SetActive(adventureViewr.logViewr, isLog);
        // The log viewer and the main viewer are toggled oppositely, so exactly one of them is
        // active after this call.
        UtilComponent.SetActive(adventureViewr.mainlViewr, !isLog);
    }

    /// <summary>
    /// オプション画面表示
    /// </summary>
    public void OnOpenOption()
    {
        if (isProcess) { return; }
		var modalData = new ModalDisplayOption("Prefabs/Modal/Story/StoryOptionModal");
        AppMgrs.scene.ShowModal(modalData);
    }

    /// <summary>
    /// ストーリー終了
    /// </summary>
    void OnStoryEnd()
    {
        if (isProcess) { return; }
        // Raising the counter blocks the other guarded handlers while the modal is open, and each
        // modal button lowers it again.
        ProcessIncrement();

        // 防止のためにフリーズする
        var modalData = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
        modalData.option["title"] = "確認";
        modalData.option["message"] = "このストーリーを本当に終了しますか？";
        modalData.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.CANCEL, new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) => {  ProcessDecrement();  }) },
            { BTN_TYPE.DONE, new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption opt) => {
            ProcessDecrement();
            // StoryEnd calls DisabledButton, which raises the counter once more with no matching
            // decrement here, before it invokes the viewer's callback.
            StoryEnd(opt);
        }) }
        };
        AppMgrs.scene.ShowModal(modalData);
    }

    /// <summary>
    /// エピソード終了処理
    /// </summary>
    /// <param name="m"></param>
    public void StoryEnd(ModalDisplayOption m)
    {
        DisabledButton();
        if (adventureViewr.callback != null)
        {
            adventureViewr.callback();
        }
    }

    /// <summary>
    /// 状態の変更を行う
    /// </summary>
    /// <param name="fncState">Fnc state.</param>
    void UpdateFncState(ADVENTURE_DEFINE.OPTION_STATE fncState)
    {
        // Sets the given flag and clears the other three; for example, AUTO leaves AUTO true and
        // SKIP, FULL and LOG false.
        menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.AUTO] = fncState == ADVENTURE_DEFINE.OPTION_STATE.AUTO;
        menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.SKIP] = fncState == ADVENTURE_DEFINE.OPTION_STATE.SKIP;
        menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.FULL] = fncState == ADVENTURE_DEFINE.OPTION_STATE.FULL;
        menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.LOG] = fncState == ADVENTURE_DEFINE.OPTION_STATE.LOG;
    }

    /// <summary>
    /// メニューを閉じる
    /// </summary>
    void CloseMenu()
    {
        if (isProcess) { return; }
        if (isMenuOpen)
        {
            isMenuOpen = false;
            // Overshoots before settling: with a 400-wide menu and an 80-wide close button it
            // slides to 480 over 0.5 s, swaps the open and close buttons, then moves to 400 over
            // 0.2 s.
            float closePosX = actionMenu.sizeDelta.x;
            float openPosX = (btnCloseMenu.GetComponent<RectTransform>().sizeDelta.x + actionMenu.sizeDelta.x);
            actionMenu.DOAnchorPosX(openPosX, 0.5f).OnComplete(() =>
            {
                SwitchMenuButton();
                actionMenu.DOAnchorPosX(closePosX, 0.2f);
            });
        }
    }

    /// <summary>
    /// メニューを開く
    /// </summary>
    void OpenMenu()
    {
        if (isProcess) { return; }
        if (!isMenuOpen)
        {
            isMenuOpen = true;
            float closePosX = 0;
            // Mirrors CloseMenu: out to the same overshoot (480 in that example) over 0.2 s, then
            // to 0 over 0.5 s.
            float openPosX = (btnCloseMenu.GetComponent<RectTransform>().sizeDelta.x + actionMenu.sizeDelta.x);
            actionMenu.DOAnchorPosX(openPosX, 0.2f).OnComplete(() =>
           {
               SwitchMenuButton();
               actionMenu.DOAnchorPosX(closePosX, 0.5f);
           });
            // isMenuOpen is already true, so the close button shows at once, and the call in the
            // callback repeats the same state.
            SwitchMenuButton();
        }
    }

    /// <summary>
    /// 開閉ボタンを切り替える
    /// </summary>
    void SwitchMenuButton()
    {
        UtilComponent.SetActive(btnOpenMenu, !isMenuOpen);
        UtilComponent.SetActive(btnCloseMenu, isMenuOpen);
    }

    /// <summary>
    /// DEBUG線ON/OFF
    /// </summary>
    void OnDebugLine()
    {
        // The flag is static, so the debug-line choice carries over to later instances of this
        // component.
        isDebugLine = !isDebugLine;
        SetDebugLine();
    }

    void SetDebugLine()
    {
        btnDebugLine.txtName.text = isDebugLine ? "LINE\n→OFF" : "LINE\n→ON";
        UtilComponent.SetActive(objDebugLine, isDebugLine);
    }
}
