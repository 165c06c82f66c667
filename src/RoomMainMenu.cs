/*
 * Drives a slide-in room menu panel. Prepare stores the shared RoomContext, parks the panel at
 * hidePositionX with its frame ignoring raycasts, wires the toggle and feature buttons, fills the
 * user parameter view and sets the badges. OpenOrClose flips isOpen and slides the panel in two
 * tweens, rotating the trigger arrow between them. Most feature handlers return early when
 * IsProcess(true, true, true) reports other work running, then open a modal, build a selecter on
 * the context's static canvas, or change scene. Gift giving and room extension continue through
 * callbacks: avatar selection, then a gift modal, and an extend modal whose cost feeds a server
 * request.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ルームメインメニュー
/// </summary>
public class RoomMainMenu : ContentsBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private UserParamDataView userParamDataView;

    [SerializeField]
    private SpriteAtlasUV menuTriggerImage;

    /// <summary>
    /// Anchored X of the panel when closed; Prepare and the closing tween end here, and both
    /// toggles pass through hidePositionX plus the toggle button's width on the way.
    /// </summary>
    [SerializeField]
    private float hidePositionX;

    [SerializeField]
    private ButtonComponent menuButton;

    [SerializeField]
    private GameObject objMenuNewBadge;

    [SerializeField]
    private GameObject objShopNewBadge;

    [SerializeField]
    private GameObject objOrderHistoryNewBadge;

    [SerializeField]
    private Image imgMenuFrame;

    [Header("### Buttons")]

    [SerializeField]
    private ButtonComponent btnItemShop;

    [SerializeField]
    private ButtonComponent btnStorage;

    [SerializeField]
    private ButtonComponent btnPreset;

    [SerializeField]
    private ButtonComponent btnRoomExtend;

    [SerializeField]
    private ButtonComponent btnSkill;

    [SerializeField]
    private ButtonComponent btnGiveGifts;

    [SerializeField]
    private ButtonComponent btnShiftEdit;

    [SerializeField]
    private ButtonComponent btnVisit;

    [SerializeField]
    private ButtonComponent btnOrderHistory;

    /// <summary>
    /// Set by Prepare and read by the handlers, so Prepare must run before any button can fire.
    /// </summary>
    private RoomContext context;

    /// <summary>
    /// Menu state flipped by OpenOrClose; it also decides whether imgMenuFrame catches raycasts.
    /// </summary>
    private bool isOpen;

    /// <summary>
    /// Avatar picked in gift select mode; SelectGiveGiftsAvatar sets it, SuccessGiveGifts reads and
    /// clears it, so the success callback depends on a selection having been made first.
    /// </summary>
    private RoomContentAvatar giveGiftsAvatar;

    public void Prepare(RoomContext context)
    {
        this.context = context;

        this.isOpen = false;

        // A closed menu's frame ignores raycasts, so taps pass through to what lies behind it.
        this.imgMenuFrame.raycastTarget = this.isOpen;

        // Only X is moved; the Y set in the layout is kept.
        this.rectTransform.anchoredPosition = new Vector2(
            this.hidePositionX,
            this.rectTransform.anchoredPosition.y
        );

        this.menuButton.BtnInit(
            () => this.OpenOrClose(),
            ButtonComponent.Trigger.OnClick
        );

        // 初期のボタン
        this.btnItemShop.BtnInit(
            () => this.OnShopButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnStorage.BtnInit(
            () => this.OnStorageButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnPreset.BtnInit(
            () => this.OnPresetButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnRoomExtend.BtnInit(
            () => this.OnRoomExtendButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnSkill.BtnInit(
            () => this.OnSkillButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnGiveGifts.BtnInit(
            () => this.OnGiveGiftsButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnShiftEdit.BtnInit(
            () => this.OnShiftEditButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnVisit.BtnInit(
            () => this.OnVisitButton(),
            ButtonComponent.Trigger.OnClick
        );

        this.btnOrderHistory.BtnInit(
            () => this.OnOrderHistoryButton(),
            ButtonComponent.Trigger.OnClick
        );

        // Fills the parameter view from the cached user parameters.
        this.userParamDataView.Init(Cache.user.param);

        // Badges are set once all buttons are wired.
        this.UpdateMenuBadge();
    }

    /// <summary>
    /// メニューのバッジを更新.
    /// </summary>
    public void UpdateMenuBadge()
    {
        // Each badge shows only outside the tutorial and when the badge manager reports something
        // new for that entry; during the tutorial all three stay hidden.
        UtilComponent.SetActive(
            this.objMenuNewBadge,
            !AppMgrs.tutorial.isTutorial &&
            AppMgrs.badge.IsBadgeRoomMenu()
        );

        UtilComponent.SetActive(
            this.objShopNewBadge,
            !AppMgrs.tutorial.isTutorial &&
            AppMgrs.badge.IsBadgeRoomShop()
        );

        UtilComponent.SetActive(
            this.objOrderHistoryNewBadge,
            !AppMgrs.tutorial.isTutorial &&
            AppMgrs.badge.IsBadgeRoomOrderHistory()
        );
    }

    /// <summary>
    /// isOpen is flipped first, so the branch below handles the new state. Opening slides to the
    /// midpoint in 0.2s, then rotates the arrow, hides the menu badge and slides to 0 in 0.4s;
    /// closing uses 0.4s to the midpoint and 0.2s back to hidePositionX.
    /// </summary>
    private void OpenOrClose()
    {
        this.isOpen = !this.isOpen;

        this.imgMenuFrame.raycastTarget = this.isOpen;

        if (this.isOpen)
        {
            // The midpoint uses the toggle button's current width: with hidePositionX -300 and a
            // width of 80 the panel pauses at -220.
            var menuButtondefaultPosX = menuButton
                .GetComponent<RectTransform>()
                .sizeDelta
                .x;

            var transitPosX = menuButtondefaultPosX + this.hidePositionX;

            (this.transform as RectTransform).DOAnchorPosX(transitPosX, 0.2f)
                .OnComplete(
                    () => {
                        // The +180 here and the -180 on closing undo each other, keeping the
                        // arrow's direction paired with isOpen.
                        this.menuTriggerImage.transform.Rotate(new Vector3(0, 0, 180f));
                        UtilComponent.SetActive(this.objMenuNewBadge, false);
                        (this.transform as RectTransform).DOAnchorPosX(0f, 0.4f);
                    }
                );
        }
        else
        {
            var menuButtondefaultPosX = menuButton
                .GetComponent<RectTransform>()
                .sizeDelta
                .x;

            var transitPosX = menuButtondefaultPosX + this.hidePositionX;

            (this.transform as RectTransform).DOAnchorPosX(transitPosX, 0.4f)
                .OnComplete(
                    () => {
                        this.menuTriggerImage.transform.Rotate(new Vector3(0, 0, -180f));
                        // On closing the menu badge returns to the badge manager's state; this
                        // line reads only the badge manager, not the tutorial flag.
                        UtilComponent.SetActive(this.objMenuNewBadge, AppMgrs.badge.IsBadgeRoomMenu());
                        (this.transform as RectTransform).DOAnchorPosX(this.hidePositionX, 0.2f);
                    }
                );
        }
    }

    /// <summary>
    /// Does nothing when already closed; used after a storage or shop selecter has been started.
    /// </summary>
    private void Close()
    {
        if (this.isOpen)
        {
            this.OpenOrClose();
        }
    }

    /// <summary>
    /// BAR見学モーダルを開く.
    /// </summary>
    public void OpenVisitModal()
    {
        // The modal is loaded from this resource path and gets the context under the key
        // "context".
        ModalDisplayOption modalDisplayOption = new ModalDisplayOption("Prefabs/Modal/Room/Visit/RoomVisitSelectModal");
        modalDisplayOption.option.Add("context", this.context);
        AppMgrs.scene.ShowModal(modalDisplayOption);
    }

    /// <summary>
    /// 収納モーダルを開く.
    /// </summary>
    public void OpenStorage()
    {
        // A new transform under the context's static canvas gets the selecter component and a
        // RectTransform, then the selecter opens the storage modal with the context.
        Transform tf = UtilComponent.MakeTransform("RoomStorageModalSelecter", context.canvasStatic);
        RoomStorageModalSelecter roomStorageModalSelecter = tf.gameObject.AddComponent<RoomStorageModalSelecter>();
        tf.gameObject.AddComponent<RectTransform>();
        roomStorageModalSelecter.OnStorageItemButton(this.context);

        this.Close();
    }

    /// <summary>
    /// ショップボタン押下時.
    /// </summary>
    public void OnShopButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        // Same pattern as OpenStorage, using the shop selecter and its select-modal entry point.
        Transform tf = UtilComponent.MakeTransform("RoomShopModalSelecter", context.canvasStatic);
        RoomShopModalSelecter roomStorageModalSelecter = tf.gameObject.AddComponent<RoomShopModalSelecter>();
        tf.gameObject.AddComponent<RectTransform>();
        roomStorageModalSelecter.OnShopSelectModalButton(this.context);

        this.Close();
    }

    /// <summary>
    /// シフト表編集ボタン押下時.
    /// </summary>
    public void OnShiftEditButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        // Marks on the shared context that the room deck edit transition is under way, then moves
        // to the deck list with the room deck type.
        this.context.isTransitionToRoomDeckEdit = true;
        AppMgrs.scene.Next(
            new DeckListPanelDisplayOption(DEFINE_APP.CARD.DECK_TYPE.ROOM_DECK, 1)
        );
    }

    /// <summary>
    /// 倉庫ボタン押下時.
    /// </summary>
    public void OnStorageButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        this.OpenStorage();
    }

    /// <summary>
    /// プリセットボタン押下時.
    /// </summary>
    public void OnPresetButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        // A new sequencer per press; Prepare hands it the context.
        var presetSequencer = new RoomPresetSequencer();
        presetSequencer.Prepare(this.context);
    }

    /// <summary>
    /// スキル表示ボタン押下時.
    /// </summary>
    public void OnSkillButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        // Joins the skill comment of each placed furniture item that has one, one per line; items
        // without a skill are skipped. With comments A and B the text is "A\nB\n", trimmed below
        // to "A\nB"; with no skills an empty string is sent.
        var skillComment = string.Empty;
        MstRoomSkillData mstRoomSkillData = null;
        for (int i = 0; i < this.context.furnitureManager.itemList.Count; i++)
        {
            mstRoomSkillData = this.context.furnitureManager.itemList[i].itemData.mstSkill;

            if (mstRoomSkillData == null)
            {
                continue;
            }

            skillComment += mstRoomSkillData.comment + "\n";
        }

        if (!string.IsNullOrEmpty(skillComment))
        {
            skillComment = skillComment.TrimEnd('\n');
        }

        // The modal receives the joined text under "skill_list".
        var modalDisplayOption = new ModalDisplayOption("Prefabs/Modal/Room/RoomFurnitureSkillModal");
        modalDisplayOption.option.Add("skill_list", skillComment);

        AppMgrs.scene.ShowModal(modalDisplayOption);
    }

    /// <summary>
    /// プレゼントボタン選択開始を開始.
    /// </summary>
    public void OnGiveGiftsButton()
    {
        // Clears any earlier choice and puts the avatar manager into select mode with a prompt,
        // calling SelectGiveGiftsAvatar with the tapped avatar.
        this.giveGiftsAvatar = null;
        this.context.avatarManager.StartSelectMode("店員をタップすると\nギフトを渡すことができます", false, this.SelectGiveGiftsAvatar, null);
    }

    /// <summary>
    /// プレゼント選択モード.
    /// </summary>
    /// <param name="avatar">Avatar.</param>
    private void SelectGiveGiftsAvatar(RoomContentAvatar avatar)
    {
        this.giveGiftsAvatar = avatar;

        var userCharaData = Cache.user.chara[this.giveGiftsAvatar.avatarData.charaId];
        // The character entry is found by the avatar's charaId, and SuccessGiveGifts is passed as
        // the modal's success callback.
        var displayOption = new CharaPresentSelectModalDisplayOption("Prefabs/Modal/Card/CharaPresentSelectModal", userCharaData, this.SuccessGiveGifts);
        AppMgrs.scene.ShowModal(displayOption);
    }

    /// <summary>
    /// プレゼントを贈った時の成功コールバック.
    /// </summary>
    /// <param name="voices">Voices.</param>
    /// <param name="isTrustRankUp">信頼度ランクがあがったかどうか.</param>
    private void SuccessGiveGifts(Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> voices, bool isTrustRankUp)
    {
        // When the character is at its top trust rank, the avatar's trust-up lottery is hidden and
        // its component disabled. voices and isTrustRankUp are not used here.
        var userCharaData = Cache.user.chara[this.giveGiftsAvatar.avatarData.charaId];

        if (userCharaData.isTrustMaxRank())
        {
            this.giveGiftsAvatar.trustUpLottery.Hide();
            this.giveGiftsAvatar.trustUpLottery.enabled = false;
        }

        this.giveGiftsAvatar = null;
        AppMgrs.notice.ShowNotice(null, null);
    }

    /// <summary>
    /// 注文履歴ボタン押下時.
    /// </summary>
    public void OnOrderHistoryButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        // OnOpenedVisitSelectModal is handed over as the callback for when the order history modal
        // opens.
        var modalDisplayOption = new RoomOrderHistoryModalDisplayOption(
            this.context
            , this.OnOpenedVisitSelectModal
        );

        // A single cancel button with the close label and cancel sound; its action is empty and
        // the last flag is passed through as given.
        modalDisplayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            {
                BTN_TYPE.CANCEL,
                new ModalBtnOption(
                    "閉じる",
                    DEFINE_APP.SE_ID.CANCEL,
                    (opt) => {},
                    true
                )
            }
        };

        AppMgrs.scene.ShowModal(modalDisplayOption);
    }

    /// <summary>
    /// 注文履歴モーダルが開かれたときの処理.
    /// </summary>
    private void OnOpenedVisitSelectModal()
    {
        Cache.kvsLocal.recentOrder = Cache.user.room.recent_order; // 最後に取得した新しい注文を保存
        // The badge is hidden at once instead of waiting for UpdateMenuBadge.
        UtilComponent.SetActive(this.objOrderHistoryNewBadge, false);
    }

    /// <summary>
    /// ROOM拡張ボタン押下時.
    /// </summary>
    public void OnRoomExtendButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        // 最大サイズにしている場合
        if(this.context.roomSize.width >= this.context.roomSizeMax.width)
        {
            // Only width is compared with the maximum; once reached, an OK modal reports it and no
            // extend modal opens.
            this.context.PopOkModal(
                "BAR 拡張",
                "すでに最大サイズです"
            );
            return;
        }

        // The extend modal gets the current width and depth as options and calls ExtendRoomSize
        // with the chosen cost.
        var modalDisplayOption = new RoomExtendModalDisplayOption(
            this.ExtendRoomSize
        );

        modalDisplayOption.option["room_size_width"] = this.context.roomSize.width;
        modalDisplayOption.option["room_size_depth"] = this.context.roomSize.depth;

        AppMgrs.scene.ShowModal(modalDisplayOption);
    }

    /// <summary>
    /// ROOM拡張実行.
    /// </summary>
    /// <param name="cost">Cost.</param>
    private void ExtendRoomSize(int cost)
    {
        // The request carries the user id, target "room", the main room id and the cost from the
        // modal.
        var baseParam = new Dictionary<object, object>
        {
            { "user_id", Cache.user.param.userId },
            { "target", "room" },
            { "room_id", Cache.user.param.mainRoomId },
            { "cost", cost },
        };

        // On success an OK modal confirms it and OpenMyRoom(true) rebuilds the room;
        // "user_room_status" is passed as the data key list, with the normal loader and two flags
        // as given.
        this.context.connecter.AccessSet(
            "room/status/extend_capacity",
            baseParam,
            (access, appData) => {
                this.context.PopOkModal(
                    "BAR 拡張",
                    "BAR を拡張しました"
                );

                // ルームを再描画
                this.context.OpenMyRoom(true);
            },
            new[] { "user_room_status" },
            DEFINE_APP.ACCESS.LOADER_TYPE.Normal,
            true,
            true
        );
    }

    public void OnTweetButton()
    {
    }

    /// <summary>
    /// BAR見学ボタン押下時.
    /// </summary>
    public void OnVisitButton()
    {
        // 他ボタンが動作中の場合、押下処理を止める.
        if (IsProcess(true, true, true))
        {
            return;
        }

        this.OpenVisitModal();
    }
}
