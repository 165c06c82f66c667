/*
 * Shows the player's cards as a filtered, sorted list and handles taps according to the entry mode
 * in CardListPanelDisplayOption: opening card details, proposing a change to a deck slot, or
 * proposing a new profile card. ViewActionInstantiate takes the sort state from the options on
 * first display. CreateDataView then filters, sorts and, in deck mode, puts slotted cards first,
 * and DataViewInitAction flags each row as equipped, tapped or leader. Deck changes pass through
 * SetApiData or SlotSwap into ApiDeckEdit, whose success handler goes back a panel. Sort choices
 * are saved to Cache.kvsLocal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CardListPanelController : PanelController
{
    [SerializeField]
    ButtonComponent btnMainSortAndFilter = null;
    [SerializeField]
    ButtonComponent btnSubSort = null;
    [SerializeField]
    ButtonComponent btnTextChange = null;

    [SerializeField]
    Transform trDataViewParent = null;

    [SerializeField]
    Text txtUserCardsCount = null;
	[SerializeField]
	Text txtMainSort = null;
    [SerializeField]
    Outline outlineFilter = null;
	[SerializeField]
	Text txtSubSort = null;
    [SerializeField]
	Text txtDataViewTextChange = null;

	/// <summary>
	/// Shared with every row through SetContext; its display index is set per main sort in
	/// CreateDataView and advanced by the text change button, whose label it picks.
	/// </summary>
	CardDataViewContext context = null;

	/// <summary>
	/// Current sort, filter and order, seeded from the display options on first display and then
	/// changed by the sort buttons.
	/// </summary>
	CARD_SORT_TYPE currentMainSort;
    CARD_FILTER_TYPE currentFilter;
    CARD_ORDER currentOrder;

	protected CardListPanelDisplayOption displayOption = null;

	/// <summary>
	/// Card the user tapped, kept in a field because modal callbacks that run later read it.
	/// </summary>
	protected UserCardData postUserCardData = null;

	/// <summary>
	/// Row the tutorial mask points at; it stays null until a row whose card ID equals
	/// tutorialCardId is built.
	/// </summary>
	protected CardListDataView tutorialUserCardDataView = null;

	[SerializeField]
	protected DataViewListComponent listComponent = null;
	/// <summary>
	/// Card ID of the first card CreateDataView places after the slotted cards in deck mode.
	/// </summary>
	int tutorialCardId = 0;

	public override void Start()
    {
		// ソート系
		// 主要順変更
		btnMainSortAndFilter.BtnInit(OnMainSortAndFilterButton);
		// サブ順変更
		btnSubSort.BtnInit(OnSubSortButton);
		// ステータス表示変更
		btnTextChange.BtnInit(OnTextChangeButton);

		base.Start();
    }

    public override void OnBack()
    {
        // Badges are marked read both here and when the view disappears, but only in top mode.
        ReadUserCardBadgeDataAll();
        base.OnBack();
    }

    /// <summary>
    /// Success handler shared by both deck edit endpoints; it returns to the previous panel.
    /// </summary>
    void DeckEditAccessSuccess(ServerAccess access, AppData result)
    {
        MoveDeckListPanel();
    }

    protected override void ViewActionInstantiate()
	{
        // Options and sort state are read only on the first display, so sort changes survive a
        // return to this panel, while the list itself is rebuilt every time.
        if(!displayed)
        {
            context = new CardDataViewContext();

			displayOption = GetOption<CardListPanelDisplayOption>();

			currentFilter = displayOption.initFilter;
			currentMainSort = displayOption.initMainSort;
			currentOrder = displayOption.initOrder;
		}
		// Registers the row prefab and DataViewInitAction, which the list calls with a row and its
		// item.
		listComponent.InitSetting("Prefabs/Parts/Card/CardListDataView", DataViewInitAction);

        CreateDataView();

		// Counts all of the user's cards, not just the filtered ones.
		txtUserCardsCount.text = Cache.user.card.Count.ToString();

        base.ViewActionInstantiate();
    }

    protected override void ViewActionWillDisappear()
    {
        ReadUserCardBadgeDataAll();
        base.ViewActionWillDisappear();
    }

	/// <summary>
	/// Sets up one row and works out three flags for SetSlotData. In deck mode, a card in one of
	/// the deck's slots is equipped; the card in the tapped slot is marked tapped instead, unless
	/// it is the deck leader, which shows equipped and leader. Cards outside the deck get no slot
	/// flags. In top mode a card is equipped if any deck holds it. In profile mode only the user's
	/// leader card is equipped and leader.
	/// </summary>
	void DataViewInitAction(PrefabBehaviour prefabComponent, object data)
	{
		UserCardData userCardData = data as UserCardData;
		CardListDataView dataView = prefabComponent as CardListDataView;
		dataView.SetContext(context);
		dataView.Init(userCardData, OnCardDataView);
		dataView.Show();
        bool isEquipped = false;
        bool isTapped = false;
        bool isLeader = false;
        // 編成の表示の場合
        if (displayOption.entryType == CardListPanelDisplayOption.ENTRY_TYPE.DECK)
        {
            // デッキにあるカードならば
            if (displayOption.userDeckData.cardList.Contains(userCardData))
            {
                Dictionary<int, UserCardData> slotDic = displayOption.userDeckData.slotDic;
                foreach (var slot in slotDic)
                {
                    if (slot.Value != null)
                    {
                        // 編成されていたら
                        if (userCardData.cardUniqueId == slot.Value.cardUniqueId)
                        {
                            isEquipped = true;
                            isTapped = false;
                        }
                    }
                }
                // cardIdDic must hold tapSlotNo. For example, with slot 2 tapped holding card A, A
                // shows as tapped rather than equipped, but if A is also the leader it shows
                // equipped and leader.
                if (userCardData.cardUniqueId == displayOption.userDeckData.cardIdDic[displayOption.tapSlotNo])
                {
                    isEquipped = false;
                    isTapped = true;
                    if (userCardData.cardUniqueId == displayOption.userDeckData.leaderCardUniqueId)
                    {
                        isEquipped = true;
                        isTapped = false;
                        isLeader = true;
                    }
                }
                dataView.SetSlotData(isEquipped, isTapped, isLeader);
            }
			// ベース部隊の場合は未装備系のバッジを非表示(ベース配置ステータスは作成時に共通で取得しているため)
			dataView.SetNewBadge(false);
        }
        // TOPページの場合
        else if(displayOption.entryType == CardListPanelDisplayOption.ENTRY_TYPE.TOP)
		{
			foreach (var userDeck in Cache.user.userDeck)
			{
				foreach (UserCardData cardData in userDeck.Value.cardList)
				{
					if (userCardData.cardUniqueId == cardData.cardUniqueId)
					{
						isEquipped = true;
						break;
					}
				}
				if (isEquipped) { break; }
            }
            dataView.SetSlotData(isEquipped, isTapped, isLeader);
		}
        // プロフィールを選択
        else if(displayOption.entryType == CardListPanelDisplayOption.ENTRY_TYPE.PROFILE)
        {
            isTapped = false;
            if (userCardData.cardUniqueId == Cache.user.param.userLeaderCard.cardUniqueId)
            {
                isEquipped = true;
                isLeader = true;
            }
            dataView.SetSlotData(isEquipped, isTapped, isLeader);
        }

		if (userCardData.cardId == tutorialCardId)
		{
			tutorialUserCardDataView = dataView;
		}
	}

	/// <summary>
	/// Rebuilds the whole list from the current filter, sort and order, then refreshes the labels;
	/// it runs on every display and after each sort change.
	/// </summary>
	void CreateDataView()
	{
		if (context != null)
		{
			// Each main sort picks the starting display index for rows; any sort not listed starts
			// at 0.
			switch (currentMainSort)
			{
				case CARD_SORT_TYPE.ATTRIBUTE_ALL:
					context.SetIndex(1);
					break;
				case CARD_SORT_TYPE.RELEASED_PANEL_COUNT:
					context.SetIndex(5);
					break;
				default:
					context.SetIndex(0);
					break;
			}
		}
		List<UserCardData> filterList = CardFilterLogic.UserCardFilter(currentFilter);
        // The comparer comes from CardSortLogic; List.Sort is not stable, so cards that compare
        // equal may change places between rebuilds.
        filterList.Sort((a, b) => CardSortLogic.GetUserSortParam(currentMainSort, currentOrder, a, b));


		// 編成時ではない場合
		if (displayOption.entryType != CardListPanelDisplayOption.ENTRY_TYPE.DECK)
		{
			listComponent.InitData(filterList);
		}
		// 編成時
		else
		{
            // 先頭にスロットにあるカードを置く
            var newList = new List<UserCardData>();

            var slotDic = displayOption.userDeckData.slotDic;
            // Slots 1 to 5 are read in order, skipping missing and empty ones, so slotted cards
            // lead the list even when the filter would exclude them. For example, slots {1:A,
            // 2:null, 3:B} give A, B, then the remaining filtered cards.
            for (int i = 1; i <= 5; ++i)
            {
                if (!slotDic.ContainsKey(i)) { continue; }
                if (slotDic[i] == null) { continue; }
                newList.Add(slotDic[i]);
            }

			int test = 0;
            // フィルタされたデータから選ばれたデータを除いて
            foreach (var filter in filterList)
            {
                // 選ばれたスロットデータにあったら通さない
				if (displayOption.userDeckData.cardList.Contains(filter)) { continue; }

				// 選ばれていないデータを後ろに追加
				newList.Add(filter);

				// Only the first card added after the slotted ones sets tutorialCardId.
				if (test == 0)
				{
					tutorialCardId = filter.cardId;
				}
				test++;
            }

			listComponent.InitData(newList);
        }

		SetDynamicData();
	}

	/// <summary>
	/// The filter outline lights up only when a filter other than ALL is active; if no outline is
	/// assigned, that step is skipped.
	/// </summary>
	void SetDynamicData()
	{
		UtilComponent.SetLabel(txtMainSort, CardSortLogic.sortNameDic[currentMainSort]);

		if (outlineFilter != null)
		{
			outlineFilter.enabled = currentFilter != CARD_FILTER_TYPE.ALL;
		}

		UtilComponent.SetLabel(txtSubSort, CardSortLogic.orderNameDic[currentOrder]);
	}

	/// <summary>
	/// Opens the combined sort and filter modal with the current values; DONE applies them through
	/// MainSortAndFilter, and CANCEL only closes the modal.
	/// </summary>
	void OnMainSortAndFilterButton()
	{
		CardMainSortAndFilterModalDisplayOption mdo = new CardMainSortAndFilterModalDisplayOption("Prefabs/Modal/Card/CardMainSortAndFilterModal", currentMainSort, currentFilter);

		mdo.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
		{
			{ BTN_TYPE.DONE, 	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,		MainSortAndFilter, true) },
			{ BTN_TYPE.CANCEL, 	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL,	opt => { opt.HideModal(); }, true) }
		};

        AppMgrs.scene.ShowModal(mdo);
	}

    /// <summary>
    /// Saves the chosen values to local storage, which new CardListPanelDisplayOption objects read
    /// as their starting values, then rebuilds the list.
    /// </summary>
    void MainSortAndFilter(ModalDisplayOption mdo)
    {
        CardMainSortAndFilterModalDisplayOption modal = mdo as CardMainSortAndFilterModalDisplayOption;

        currentFilter = modal.cardFilterType;
        currentMainSort = modal.cardSortType;

		Cache.kvsLocal.CardSort = (int)currentMainSort;
		Cache.kvsLocal.CardFilter = (int)currentFilter;

        CreateDataView();
    }

	void OnSubSortButton()
	{
		// Switches between ascending and descending; any other order value is left unchanged but
		// is still saved.
		switch (currentOrder)
		{
			case CARD_ORDER.ASCEND:
				currentOrder = CARD_ORDER.DESCEND;
				break;
			case CARD_ORDER.DESCEND:
				currentOrder = CARD_ORDER.ASCEND;
				break;
		}

		Cache.kvsLocal.CardOrder = (int)currentOrder;

        CreateDataView();
	}

	/// <summary>
	/// Advances the shared display index and shows the matching name, wrapping around the name
	/// count; with 3 names, for example, index 4 shows name 1.
	/// </summary>
	void OnTextChangeButton()
	{
		if (context != null)
		{
			context.AddIndex();
		}

		int idx = context.idxDisplay % DEFINE_APP.CARD.CARD_LIST_DISPLAY_NAMES.Count;
		DEFINE_APP.CARD.CARD_LIST_DISPLAY e = (DEFINE_APP.CARD.CARD_LIST_DISPLAY)idx;
		UtilComponent.SetLabel(txtDataViewTextChange, (DEFINE_APP.CARD.CARD_LIST_DISPLAY_NAMES[e]));
	}

	void OnCardDataView(BaseDataView baseDataView)
	{
		CardDataView cardDataView = (CardDataView)baseDataView;
		UserCardData userCardData = cardDataView.userCardData;

		switch (displayOption.entryType)
		{
			case CardListPanelDisplayOption.ENTRY_TYPE.TOP:
				OpenDetailPanel(userCardData);
				break;
			case CardListPanelDisplayOption.ENTRY_TYPE.DECK:
				OpenDeckCardChangeConfirmModal(userCardData);
				break;
            case CardListPanelDisplayOption.ENTRY_TYPE.PROFILE:
                BackToProfile(userCardData);
                break;
        }
	}

    /// <summary>
    /// Asks the user to confirm swapping the current profile card for the tapped one. On DONE it
    /// sets the change flag and hands the card to the shared CardListContext, then goes back a
    /// panel without calling the server.
    /// </summary>
    void BackToProfile(UserCardData postUserCardData)
    {
        this.postUserCardData = postUserCardData;
        UserCardData userCardData = displayOption.userCardData;

        DeckCardChangeConfirmModalDisplayOption mdo =
            new DeckCardChangeConfirmModalDisplayOption("Prefabs/Modal/Card/DeckCardChangeConfirmModal",
                                                        userCardData,
                                                        postUserCardData)
        {
            action = new Dictionary<BTN_TYPE, ModalBtnOption>()
			{
				{ BTN_TYPE.DONE, 	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,
                    opt => {
                        displayOption.context.isCardChange = true;
                        displayOption.context.SetUserCardData(this.postUserCardData);
                        AppMgrs.scene.BackPanel();
                    }, true) },
				{ BTN_TYPE.CANCEL, 	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL,	opt => { opt.HideModal(); }, true) }
			},
            option =
            {
                ["title"] = "お気に入り変更確認",
            }
        };

        AppMgrs.scene.ShowModal(mdo);
    }

	void OpenDetailPanel(UserCardData userCardData)
	{
		AppMgrs.scene.Next(new CardDetailPanelDisplayOption(userCardData));
	}

	/// <summary>
	/// Handles a tap in deck mode. If the tapped slot is empty, the edit goes straight to
	/// SetApiData. Tapping the card already in that slot also goes straight there, and SetApiData
	/// removes it. Any other card first asks for confirmation.
	/// </summary>
	void OpenDeckCardChangeConfirmModal(UserCardData postUserCardData)
	{
		this.postUserCardData = postUserCardData;
		UserCardData userCardData = displayOption.userCardData;

        // デッキ1のリーダーカードだったら
        if (displayOption.userDeckData.deckNo == Cache.user.param.mainDeckId &&
            this.postUserCardData.cardUniqueId == displayOption.userDeckData.leaderCardUniqueId)
        {
            AppMgrs.modal.ShowOneBtnModal("デッキ編集", "デッキ1のリーダカードは外すことができません");
            return;
        }

        // 変更するカードの有無で出す表示の確認BOXを変える
		if (userCardData == null)
		{
			SetApiData();
		}
		else if (userCardData != null && userCardData.cardUniqueId == this.postUserCardData.cardUniqueId)
		{
			postUserCardData = null;
			SetApiData();
		}
		else
		{
			DeckCardChangeConfirmModalDisplayOption mdo = new DeckCardChangeConfirmModalDisplayOption("Prefabs/Modal/Card/DeckCardChangeConfirmModal", userCardData, postUserCardData);
			mdo.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
			{
				{ BTN_TYPE.DONE, 	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,		opt => { SetApiData(); }, true) },
				{ BTN_TYPE.CANCEL, 	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL,	opt => { opt.HideModal(); }, true) }
			};

			AppMgrs.scene.ShowModal(mdo);
		}
    }

    /// <summary>
    /// Builds the new slot-to-card-ID map from cardIdDic as it stood before this edit. There are
    /// three cases. Tapping the slot's own card sets that slot to -1 and records the card as
    /// removed. Choosing a card that sits in another slot swaps the two slots. Otherwise the new
    /// card fills the tapped slot, and the slot's old card, if any, is recorded as removed.
    /// </summary>
    void SetApiData()
    {
        // 書き換える前のスロット情報を取得しておく
        UserDeckDataBase userDeckData = displayOption.userDeckData;
        int selectedSlotNo = displayOption.tapSlotNo;

        // 押したスロットのカード情報
        UserCardData tappedCardData = displayOption.userCardData;

        // タップしたカード情報
        UserCardData postCardData = postUserCardData;

        Dictionary<int, long> cardIds = new Dictionary<int, long>();

        // 同じカードをタップした場合は
        if (tappedCardData != null && tappedCardData.cardUniqueId == postCardData.cardUniqueId)
        {
            foreach (var kv in userDeckData.cardIdDic)
            {
                cardIds.Add(kv.Key, kv.Value);
            }
            // 押したスロットを外す
            cardIds[selectedSlotNo] = -1;

            // テンポラリーリストにカードデータを保存
            displayOption.AddRemoveCardIds(tappedCardData.cardUniqueId);

            ApiDeckEdit(cardIds, displayOption.removeCardIds);
            return;
        }

        // スワップ（互いにカードが設定されている場合は交換）
        {
            foreach (var destination in userDeckData.cardIdDic)
            {
                // Example: slot 1 is tapped and holds A, and chosen card B is in slot 3, so
                // SlotSwap(1, 3) sends slot 1 = B and slot 3 = A.
                if (postCardData.cardUniqueId == destination.Value)
                {
                    SlotSwap(selectedSlotNo, destination.Key);
                    return;
                }
            }
        }

        // 押したスロットにカードを置く
        foreach (var kv in userDeckData.cardIdDic)
        {
            // 押したスロットの場合はOverrideする
            if (kv.Key == selectedSlotNo)
            {
                // Only keys already in cardIdDic are copied, so the new card is placed only if the
                // tapped slot is already a key.
                cardIds.Add(selectedSlotNo, postCardData.cardUniqueId);
                continue;
            }
            cardIds.Add(kv.Key, kv.Value);
        }

        // テンポラリーリストにカードデータを保存
        if (tappedCardData != null)
        {
            displayOption.AddRemoveCardIds(tappedCardData.cardUniqueId);
        }

        ApiDeckEdit(cardIds, displayOption.removeCardIds);
    }

    /// <summary>
    /// Copies the current map and exchanges the two slots' cards. The second slot must hold a card;
    /// if the first slot is empty, the second gets -1. No removed-card list is passed.
    /// </summary>
    void SlotSwap(int tapSlotNo, int tappedSlotNo)
    {
		Dictionary<int, long> cardIds = new Dictionary<int, long>();

		foreach (var kv in displayOption.userDeckData.cardIdDic)
        {
            cardIds.Add(kv.Key, kv.Value);
        }

        UserCardData selectedCardData = displayOption.userDeckData.slotDic[tapSlotNo];
        UserCardData tappedSlotCardData = displayOption.userDeckData.slotDic[tappedSlotNo];

        cardIds[tapSlotNo] = tappedSlotCardData.cardUniqueId;

        if (selectedCardData == null)
        {
            cardIds[tappedSlotNo] = -1;
        } else
        {
            cardIds[tappedSlotNo] = selectedCardData.cardUniqueId;
        }

        ApiDeckEdit(cardIds);
    }

    /// <summary>
    /// Sends the slot map to the server. A UserDeckData goes to the deck edit endpoint along with
    /// the removed IDs and the deck number. Any other UserDeckDataBase goes to the room deck
    /// endpoint, with deckNo sent as room_id. Both user table names are set on either call.
    /// </summary>
    void ApiDeckEdit(Dictionary<int, long> cardIds, List<long> removeCardIds = null)
	{
        // A null removal list is replaced by an empty one, so the deck edit arguments always
        // include it.
        if (removeCardIds == null)
		{
            removeCardIds = new List<long>();
        }

        IDictionary<object, object> arguments = new Dictionary<object, object>();
        arguments.Add("card_ids", cardIds);

        ApiAccess api;

        if (displayOption.userDeckData is UserDeckData)
        {
            arguments.Add("remove_card_ids", removeCardIds);
            arguments.Add("deck_no", displayOption.userDeckData.deckNo);
            api = new ApiAccess("deck/edit/index", arguments, DeckEditAccessSuccess);
        }
        else
        {
            arguments.Add("room_id", displayOption.userDeckData.deckNo);
            api = new ApiAccess("room/status/change_room_deck", arguments, DeckEditAccessSuccess);
        }

        api.SetUserTableData("user_deck");
        api.SetUserTableData("user_room_deck");

        AppMgrs.access.AccessSet(api);
    }

	/// <summary>
	/// カードIDのディクショナリをソート
	/// </summary>
	/// <param name="cardIds"></param>
	/// <returns></returns>
	Dictionary<int, int> SortDeckData(Dictionary<int, int> cardIds)
    {
        // Moves card IDs toward the lowest slots so that no -1 comes before a filled slot,
        // assuming the keys run from 1 to Count. For example, {1:-1, 2:7, 3:-1, 4:9} becomes {1:7,
        // 2:9, 3:-1, 4:-1}, and the same dictionary is returned.
        UserDeckDataBase userDeckData = displayOption.userDeckData;

        // カードIDを先頭から空にならないように詰める
        for (int i = 1; i < cardIds.Count+1; i++)
        {
            if (cardIds[i] != -1) { continue; }
            for (int j = i + 1; j < cardIds.Count + 1; j++)
            {
                if (cardIds[j] != -1)
                {
                    cardIds[i] = cardIds[j];
                    cardIds[j] = -1;
                    break;
                }
            }
        }
        return cardIds;
    }

    /// <summary>
    /// デッキ一覧画面に戻る
    /// </summary>
    void MoveDeckListPanel()
    {
        AppMgrs.scene.BackPanel();
    }

    void ReadUserCardBadgeDataAll()
    {
        // カード一覧からの場合以外ではバッジを読み込まない
        if (displayOption.entryType == CardListPanelDisplayOption.ENTRY_TYPE.TOP)
        {
            AppMgrs.badge.ReadUserCardBadgeDataAll();
        }
    }

	/// <summary>
	/// For the "mask" command with target "deck_new_card", it masks the tutorial row, which must
	/// already be built; every command then also goes to the base.
	/// </summary>
	public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
	{
		switch (tutorialAction.command)
		{
			case "mask":
				switch ((string)tutorialAction.parameter["target"])
				{
					case "deck_new_card":
						AppMgrs.tutorial.AddMaskObject(tutorialUserCardDataView.gameObject.transform);
						break;
				}
				break;
		}
		base.CallTutorialAction(tutorialAction);
	}
}
