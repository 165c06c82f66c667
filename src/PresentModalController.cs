/*
 * Runs the present box modal: it fetches unclaimed presents from present/list/index, groups them
 * by category, and shows one page of the selected tab under trParent, with count badges on each
 * tab. The first fetch, started in ViewActionPrep, also reads the paging and history limits, and
 * only then finishes base preparation. Later refreshes after a receive reuse those settings. A
 * receive, either of one present or of the ids collected from the page on screen, posts to
 * present/receive/index and shows a one-item or multi-item result modal whose close button fetches
 * the list again. Every list rebuild goes through UpdatePresentList, which also updates the lump
 * button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// プレゼントボックスモーダルのコントローラ.
/// </summary>
/// 
public class PresentModalController : ModalController
{
    // タイトル
    private const string TITLE_RECIEVE_LUMP_CONFIRM = "プレゼント受け取り確認";
	private const string TITLE_RECIEVE_LUMP_RESULT = "プレゼント受け取り結果";
    private const string TITLE_RECIEVE_RESULT = "プレゼント受け取り結果";
    private const string TITLE_HISTORY = "プレゼント受け取り履歴";

    // メッセージ文字列
    private const string MESSAGE_RECIEVE_LUMP_CONFIRM = "表示中のプレゼントを一括で受け取ります。\nよろしいですか?";
    private const string MESSAGE_RECIEVE_RESULT = "以上のプレゼントを受け取りました";
    private const string MESSAGE_HISTORY = "※プレゼント受け取り履歴は、受け取ってから{0}日以内のプレゼントを最大{1}個まで確認できます";
    private const string MESSAGE_NO_ITEM = "受け取り可能なアイテムはありません";

    // 各ボタンのバッジ
    [SerializeField]
    BadgeInfo[] badgeInfos;

    /// <summary>
    /// タブによる切り替え.
    /// </summary>
    [Header("Tab Component")]
    [SerializeField]
    private TabChangeComponent tabChange;

    /// <summary>
    /// 全て表示用タブボタン.
    /// </summary>
    [SerializeField]
    private TabButtonComponent allBtn;

    /// <summary>
    /// カード表示用タブボタン.
    /// </summary>
    [SerializeField]
    private TabButtonComponent cardBtn;

    /// <summary>
    /// イス表示用タブボタン.
    /// </summary>
    [SerializeField]
    private TabButtonComponent furnitureBtn;

    /// <summary>
    /// その他表示用タブボタン.
    /// </summary>
    [SerializeField]
    private TabButtonComponent otherBtn;

    /// <summary>
    /// 次ページボタンコンポーネント.
    /// </summary>
    [Header("Button Component")]
    [SerializeField]
    private ButtonComponent nextPageBtn;

    /// <summary>
    /// 前ページボタンコンポーネント.
    /// </summary>
    [SerializeField]
    private ButtonComponent backPageBtn;

    /// <summary>
    /// 一括受け取りボタンコンポーネント.
    /// </summary>
    [SerializeField]
    private ButtonComponent lumpBtn;

    /// <summary>
    /// 受け取り履歴ボタンコンポーネント.
    /// </summary>
    [SerializeField]
    private ButtonComponent historyBtn;

    /// <summary>
    /// 現在の表示ページ単体.
    /// </summary>
    [Space(10f)]
    [SerializeField]
    Text txtCurrentPage;

    /// <summary>
    /// 現在の最大ページ数.
    /// </summary>
    [SerializeField]
    Text txtMaxPage;

    /// <summary>
    /// ページング用のパーツ.
    /// </summary>
    [SerializeField]
    GameObject BoxPager;

    /// <summary>
    /// 追加先のTransform.
    /// </summary>
    [SerializeField]
    Transform trParent;

    /// <summary>
    /// 一括受け取りアイコン.
    /// </summary>
    [SerializeField]
    Image imgLump;

	/// <summary>
	/// プレゼントリストのスクロールレクトコンポーネント.
	/// </summary>
	[SerializeField] 
	ScrollRectComponent scrollRectComponent;

    /// <summary>
    /// カテゴリ情報.
    /// </summary>
    [System.Serializable]
    private class CategoryInfo
    {
		/// <summary> SpriteAtlasUV </summary>
		public SpriteAtlasUV spriteAtlasUV;

		/// <summary> カテゴリ名 </summary>
		public Text text;
    }

    /// <summary> 非アクティブ用、カテゴリ名の表示色 </summary>
    [SerializeField] 
    Color notActiveCategoryTextColor;

    /// <summary>
    /// Unclaimed presents keyed by tab. It is empty until the first list response; after that,
    /// UpdatePresentData fills all four keys from All to Other, and each present appears in both
    /// its own category and All.
    /// </summary>
    private Dictionary<CategoryType, List<PresentData>> presentDataList = new Dictionary<CategoryType, List<PresentData>>();
	/// <summary>
	/// Unique ids of the rows built by the last CreatePresentList call, so only the current tab and
	/// page. This is what the lump receive sends, including ids of rows that are not receivable.
	/// </summary>
	private List<long> keys = new List<long>();

    /// <summary>
    /// Items per page from the server. -1 means no paging, in which case isPasing is false and
    /// SetPage keeps the page at 0.
    /// </summary>
    int displayCountPerPage;
    /// <summary>
    /// Whole days derived from the server's expiry, which is given in seconds; shown in the history
    /// message.
    /// </summary>
    int logExpireTimestamp;
    /// <summary>
    /// Maximum number of history entries, shown in the history message.
    /// </summary>
    int logStorageLimit;

    /// <summary>
    /// Selected tab; GetCurrentCategoryList reads presentDataList with this key.
    /// </summary>
    CategoryType categoryState = CategoryType.All;
    /// <summary>
    /// Zero-based page within the current tab, kept in range by SetPage.
    /// </summary>
    int pageIndex = 0;
    /// <summary>
    /// True when at least one row on the shown page is receivable. CreatePresentList sets it and
    /// UpdatePresentList applies it to lumpBtn.
    /// </summary>
    bool isActiveLumpBtn;
    /// <summary>
    /// True when the server's per-page count is not -1. It controls whether the pager is shown and
    /// whether CreatePresentList stops after displayCountPerPage rows.
    /// </summary>
    bool isPasing;

    // 通知機能連携
    private List<string> noticeShowTagList;

    /// <summary>
    /// 各ボタンのバッジ情報.
    /// </summary>
    [System.Serializable]
    private class BadgeInfo
    {
		/// <summary> バッジのGameObject </summary>
		public GameObject objBadge;

		/// <summary> 個数Text </summary>
		public Text txtBadge;
    }

    /// <summary>
    /// プレゼントのカテゴリ.
    /// </summary>
    private enum CategoryType : int
    {
        None = -1,
        /// <summary>
        /// The values 0 to 3 are also the tab indices passed to tabChange.ChangeTab and the indices
        /// into badgeInfos, so both must be ordered All, Card, Furniture, Other.
        /// </summary>
        All = 0,
        Card = 1,
        Furniture = 2,
        Other = 3,
    }

	/// <summary>
	/// ViewDidLoad.
	/// </summary>
	protected override void ViewActionPrep()
	{
		// 通知機能からモーダルが開かれた場合そのタグを初期化
		noticeShowTagList = AppMgrs.notice.currentShowTagList;
		// Base ViewActionPrep is not called here. ApiSuccessPresentTop calls it once the list has
		// arrived, so preparation only completes after a successful response.
		ApiPresentTop(ApiSuccessPresentTop);
	}

    protected override void ViewActionDidAppear()
    {
        AppMgrs.audio.PlayVoice("v_sys_01_panel_present", null, Cache.CACHE_TYPE.PANEL);
		base.ViewActionDidAppear();
    }

    /// <summary>
    /// APIの実行.
    /// </summary>
    void ApiPresentTop(System.Action<ServerAccess, AppData> callback)
    {
        // 作成開始
        Dictionary<object, object> query = new Dictionary<object, object>();

        // APIアクセスの作成
        ApiAccess access = new ApiAccess("present/list/index", query, callback);
        AppMgrs.access.AccessSet(access);
    }

    /// <summary>
    /// APIの実行.
    /// </summary>
    private void ApiSuccessPresentTop(ServerAccess access, AppData resultData)
    {
		AppData action = resultData["action"];

		displayCountPerPage = (int)action["display_count_per_page"];

        // -1 from the server turns paging off and hides the pager; any other value is shown as a
        // pager and used as the page size by CreatePresentList.
        isPasing = (int)action["display_count_per_page"] != -1;
        UtilComponent.SetActive(BoxPager, isPasing);

        logStorageLimit = (int)action["log_storage_limit"];
        int timestamp = (int)action["log_expire_timestamp"];
        // The expiry arrives in seconds and TimeSpan turns it into whole days. For example,
        // 2592000 seconds becomes 30, and any remainder under a day is dropped.
        System.TimeSpan timeSpan = new System.TimeSpan(0, 0, timestamp);
        logExpireTimestamp = timeSpan.Days;

		AppDataDump.DumpData(action);

        // Order matters: UpdatePresentData rebuilds the lists and clamps pageIndex, the badges
        // read those counts, and only then is the page rebuilt.
        UpdatePresentData(action);
        UpdateBadge();
        UpdatePresentList(pageIndex);

		base.ViewActionPrep ();
    }

    /// <summary>
    /// Refresh used after a receive result modal closes. It keeps the paging settings, tab and page
    /// from before, and SetPage clamps the page if the list shrank. With 10 per page, receiving all
    /// 5 items on the third page of 25 leaves 20 items, so the page index drops from 2 to 1.
    /// </summary>
    private void ApiSuccessPresentTopUpdate(ServerAccess access, AppData resultData)
    {
        AppData action = resultData["action"];
        UpdatePresentData(action);
        UpdateBadge();
        UpdatePresentList(pageIndex);
    }

    void ApiReceive(object param)
    {
        // Returns without sending while IsProcess reports another operation in progress.
        if (IsProcess(false, true, true)) { return; }

        PresentData data = param as PresentData;

        // Wraps the one id in an array so the same request as the lump receive is used; this local
        // hides the keys field.
        long[] keys = new long[] { data.presentUniqueId };
        ApiReceive(keys);
    }

    void ApiRecieveLump()
    {
        // Sends only the ids from the current page and tab, as collected by CreatePresentList, not
        // the whole box.
        long[] keys = this.keys.ToArray();
        ApiReceive(keys);
    }

    void ApiReceive(long[] keys)
    {
        // Single and lump receives both build this request, so every result goes through
        // ApiSuccessReceiveLump and every error through ApiErrorReceiveLump.
        Dictionary<object, object> query = new Dictionary<object, object>
        {
            { "ids", keys }
        };

        // APIアクセスの作成
        ApiAccess access = new ApiAccess("present/receive/index", query, ApiSuccessReceiveLump, false, null,ApiErrorReceiveLump );
        AppMgrs.access.AccessSet(access);
    }

    private void ApiSuccessReceiveLump(ServerAccess access, AppData resultData)
    {
        List<PresentData> dataList = new List<PresentData>();
        AppData action = resultData["action"]["result"];

        // 受け取れなかったもの
        if (action.ContainsKey("fail"))
        {
            // Failed entries are appended before successful ones, so they come first in the result
            // modal.
            AppendPresentDataList(action["fail"], false, dataList);
        }

        // 受け取ったもの
        if (action.ContainsKey("success"))
        {
            AppendPresentDataList(action["success"], true, dataList);
        }

        ModalDisplayOption modalDispOption = null;

        // More than one entry, which can include items from an others group, gets the lump result
        // modal with an empty message. Otherwise the first entry is shown alone, with its alert as
        // the message, or the default message when the alert is empty.
        if (dataList.Count > 1)
        {
            modalDispOption = new ReceiveLumpResultModalDisplayOption("Prefabs/Modal/PresentBox/ReceiveLumpResultModal",dataList.ToArray());
			modalDispOption.option["message"] = string.Empty;
        }
        else
        {
			PresentData data = dataList[0];
			modalDispOption = new ReceiveResultModalDisplayOption("Prefabs/Modal/PresentBox/ReceiveResultModal", data);

			modalDispOption.option["message"] 
				= string.IsNullOrEmpty(data.alert) ? MESSAGE_RECIEVE_RESULT : data.alert;
        }

		// Both layouts use the same title.
		modalDispOption.option["title"]
			= TITLE_RECIEVE_LUMP_RESULT;

		modalDispOption.action[BTN_TYPE.CANCEL] = new ModalBtnOption("", DEFINE_APP.SE_ID.CANCEL, 
            (ModalDisplayOption mdo) => 
			{ 
				mdo.HideModal();
				// Closing the result fetches the list again, so received presents leave the box
				// and the badges update.
				ApiPresentTop(ApiSuccessPresentTopUpdate);
			});

        AppMgrs.scene.ShowModal(modalDispOption);
    }

    private void ApiErrorReceiveLump(ServerAccess access, AppData resultData)
    {
        // For these two server result codes, a cancel-type error modal with an empty callback
        // replaces the default handling, so the list is not refreshed. Every other code goes to
        // DoneStatusErrorDefault.
        if ((access.serverResult.code == 7704) || (access.serverResult.code == 7705))
        {
            Access.ErrorModalTypeCancel(access, () =>
            {
            });
            return;
        }
        access.DoneStatusErrorDefault();
    }

    void AppendPresentDataList(AppData appdata, bool isReceiveSuccess, List<PresentData> resultList)
    {
        // Each key holds one present, except others, which holds an array whose entries are built
        // with both flags true whatever isReceiveSuccess is. Entries are appended in the group's
        // enumeration order.
        foreach (KeyValuePair<object, object> pair in appdata)
        {
            switch ((string)pair.Key)
            {
                case "others":
                    foreach (AppData otherAppData in (AppData)pair.Value)
                    {
                        PresentData others = new PresentData(otherAppData, true, true);
                        resultList.Add(others);
                    }
                    break;
                default:
                    AppData pastAppData = (AppData)pair.Value;
                    PresentData past = new PresentData(pastAppData, isReceiveSuccess);
                    resultList.Add(past);
                    break;
            }
        }
    }

    void ApiHistory()
    {
        Dictionary<object, object> query = new Dictionary<object, object>();
        ApiAccess access = new ApiAccess("present/receive/log", query, ApiSuccessHistory);
        AppMgrs.access.AccessSet(access);
    }

    void ApiSuccessHistory(ServerAccess access, AppData resultData)
    {
        AppData resultAppData = resultData["action"]["result"];

        List<PresentData> dataList = new List<PresentData>();
        // Every history entry is built with the received flag set.
        foreach(AppData appData in resultAppData)
        {
            PresentData data = new PresentData(appData,true);
            dataList.Add(data);
        }

        PresentHistoryModalDisplayOption modalDispOption
            = new PresentHistoryModalDisplayOption("Prefabs/Modal/PresentBox/PresentHistoryModal", dataList.ToArray());

		modalDispOption.option["title"]
			= TITLE_HISTORY;

		// Fills the two placeholders with the day count and entry limit read from the first list
		// response.
		modalDispOption.option["message"]
			= string.Format(MESSAGE_HISTORY, logExpireTimestamp, logStorageLimit);

        AppMgrs.scene.ShowModal(modalDispOption);
    }

	//--------------------- Update by code here.

	/// <summary>
	/// インスタンス化.
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		allBtn.BtnInit(OnAllButton);
		cardBtn.BtnInit(OnCardButton);
		furnitureBtn.BtnInit(OnFurnitureButton);
		otherBtn.BtnInit(OnOtherButton);
		nextPageBtn.BtnInit(OnNextPage);
		backPageBtn.BtnInit(OnBackPage);
		lumpBtn.BtnInit(OnRecieveLumpConfirmModal);
		historyBtn.BtnInit(OnHistoryButton);

		// categoryState already starts at All, so this call returns at once and does not build the
		// list.
		OnAllButton();

		base.ViewActionInstantiate ();
	}

	protected override void ViewActionWillDisappear()
	{
		// Hands the notice tag list captured in ViewActionPrep back to the notice manager as the
		// modal closes.
		AppMgrs.notice.SetShowTagList (noticeShowTagList);
		base.ViewActionWillDisappear ();
	}

    private void OnAllButton()
    {
        // Tapping the active tab again does nothing, so the page is not reset.
        if( categoryState == CategoryType.All)
        {
            return;
        }

        categoryState = CategoryType.All;
        ProcessCommonTabButton( (int)categoryState );
    }

    private void OnCardButton()
    {
        if( categoryState == CategoryType.Card )
        {
            return;
        }

        categoryState = CategoryType.Card;
        ProcessCommonTabButton( (int)categoryState );
    }

    private void OnFurnitureButton()
    {
        if (categoryState == CategoryType.Furniture)
        {
            return;
        }

        categoryState = CategoryType.Furniture;
        ProcessCommonTabButton((int)categoryState);
    }

    private void OnOtherButton()
    {
        if (categoryState == CategoryType.Other)
        {
            return;
        }

        categoryState = CategoryType.Other;
        ProcessCommonTabButton((int)categoryState);
    }

    private void ProcessCommonTabButton(int btnIndex)
    {
        tabChange.ChangeTab(btnIndex);

        // Switching tabs always starts at the first page. SetPage(0) also clamps the page and
        // updates both page labels before the rebuild.
        SetPage(0);
        UpdatePresentList(pageIndex);
    }
    private void OnHistoryButton()
    {
        if (IsProcess(false, true, true)) { return; }

        ApiHistory();
    }

    private void UpdateBadge()
    {
        // Walks All through Other (0 to 3). Before the first response presentDataList is empty,
        // and the ContainsKey check then shows a count of zero.
        for( int i = 0; i <= (int)CategoryType.Other; i++)
        {
            int num = 0;
            if( presentDataList.ContainsKey( (CategoryType)i ))
            {
                num = presentDataList[(CategoryType)i].Count;
            }

            // 数\表示
            bool valid = num > 0;
            // A zero count hides the badge.
            badgeInfos[i].objBadge.SetActive(valid);
            // Counts above 99 are capped: 150 shows 99+, while 99 shows 99.
            string strNum = num <= 99 ? num + "" : "99+";
            UtilComponent.SetLabel(badgeInfos[i].txtBadge, strNum);
        }
    }

    private void UpdatePresentData( AppData appdata )
    {
        // データのリセット
        presentDataList = new Dictionary<CategoryType, List<PresentData>>()
        {
            {CategoryType.All, new List<PresentData>()},
            {CategoryType.Card, new List<PresentData>()},
            {CategoryType.Furniture, new List<PresentData>()},
            {CategoryType.Other, new List<PresentData>()},
        };

        // 受け取ってないやつ
        AppData presentData = appdata["present_data"];
        foreach( KeyValuePair<object,object> pair in presentData)
        {
            // Every entry lands in its own category list and also in All, so the count for All is
            // the sum of the other three.
            PresentData data = new PresentData((AppData)pair.Value, true, false);
            CategoryType categoryType = GetCategoryType(data);
            presentDataList[categoryType].Add(data);
            presentDataList[CategoryType.All].Add(data);
        }

        foreach( KeyValuePair<CategoryType,List<PresentData>> pair in presentDataList )
        {
            // Newest first; items with equal dates may come out in either order.
            pair.Value.Sort((a, b) => { return a.createdDate == b.createdDate ? 0 : (a.createdDate > b.createdDate ? -1 : 1); });
        }

        // Called with no argument, so the current page is kept and only clamped to the new page
        // count.
        SetPage();
    }

    private CategoryType GetCategoryType(PresentData presentData)
    {
        // Only card and room item types get their own tabs; any other item type goes to Other.
        switch(presentData.itemType)
        {
            case (int)DEFINE_APP.ITEM_TYPE.CARD:
                return CategoryType.Card;
            case (int)DEFINE_APP.ITEM_TYPE.ROOM_ITEM:
                return CategoryType.Furniture;
            default:
                return CategoryType.Other;
        }
    }

    /// <summary>
    /// Rebuilds the shown page from scratch: the old rows are destroyed, new ones are created, and
    /// the lump button state found by CreatePresentList is applied last, so it matches the rows on
    /// screen.
    /// </summary>
    private void UpdatePresentList(int pageIndex)
    {
        // 削除
        UtilComponent.DestroyChildren(trParent);

        // 生成
        CreatePresentList(trParent, pageIndex);

        // リストのスクロールが記録させてるので、戻しましょう.
		scrollRectComponent.verticalScrollbar.value = 1.0f;

        // 受け取り可能を反映する
        lumpBtn.SetEnabled(isActiveLumpBtn);
    }

	private void CreatePresentList(Transform parent, int pageIndex)
	{
        // なかったら雑魚
        List<PresentData> list = GetCurrentCategoryList();
        // An empty tab shows the no-item message; any items clear it.
        bool hasItem = list.Count > 0;
        SetMessage(hasItem);
        int count = 0;

        // Index of the first row on the page; with 10 per page, page 2 starts at item 20. Without
        // paging SetPage keeps the page at 0, so this is 0 and every item is listed.
        int currentPage = pageIndex * displayCountPerPage;
        int end = list.Count;

        // キーのリセット
        keys.Clear();
        // Keys and the lump flag are rebuilt together with the rows, so they describe only this
        // page.
        isActiveLumpBtn = false;

        // DisplayCountPerPageの数しか表示しない
        for ( int i = currentPage; i < end; i++ )
        {
            // 個数制限につき、アウト
            if( isPasing && count >= displayCountPerPage)
            {
                // Paging stops after displayCountPerPage rows; without paging the loop runs to the
                // end of the list.
                break;
            }

            count++;

            keys.Add(list[i].presentUniqueId);

            // Each row's prefab comes from its own data, and ApiReceive is passed to the row as
            // its receive callback.
            PresentDataView view = PrefabBehaviour.Load<PresentDataView>(list[i].prefabPath, parent, true);
            view.Init(list[i], ApiReceive, false, true, true);
            view.Show();

            // アイテムが１つでも有効ならおｋ
            if( !isActiveLumpBtn)
            {
                // Once one receivable item is found the flag stays true; later items are not
                // checked.
                isActiveLumpBtn = list[i].isReceivable;
            }
        }
	}
    // 一括受け取りボタンを押したら確認モーダルを出す
    void OnRecieveLumpConfirmModal()
    {
        // The confirm modal's DONE action starts the lump receive; the modal itself has no receive
        // logic.
        ModalDisplayOption modalDispOption = new ModalDisplayOption("Prefabs/Modal/PresentBox/ReceiveLumpConfirmModal");
        modalDispOption.option["title"] = TITLE_RECIEVE_LUMP_CONFIRM;
        modalDispOption.option["message"] = MESSAGE_RECIEVE_LUMP_CONFIRM;

        modalDispOption.action[BTN_TYPE.DONE] = new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,
                   (ModalDisplayOption opt) =>
                   {
                       ApiRecieveLump();
                   });

        modalDispOption.modalBtnOptionDic[BTN_TYPE.DONE] = null;

        AppMgrs.scene.ShowModal(modalDispOption);
    }

	/// <summary>
	/// Sets the message.
	/// </summary>
	/// <param name="hasItem">If set to <c>true</c> has item.</param>
	void SetMessage( bool hasItem ){

        // An empty string clears any earlier no-item message.
        string message = string.Empty;
        // なかったら雑魚
        if ( !hasItem )
		{
            message = MESSAGE_NO_ITEM;
        }

		// メッセージの反映.
		UtilComponent.SetLabel(txtMessage, message);
	}

    void SetPage( int pageIndex = -1)
    {
        // The default -1 keeps the current page and only clamps it again.
        if (pageIndex != -1)
        {
            this.pageIndex = pageIndex;
        }

        // Last page index. With 10 per page, 25 items give (25-1)/10 = 2, and 0 items give
        // (0-1)/10 = 0 because integer division truncates toward zero, so an empty tab still shows
        // page 1 of 1.
        int maxPage = isPasing ? (GetCurrentCategoryList().Count - 1) / displayCountPerPage : 0;
        this.pageIndex = Mathf.Min(this.pageIndex, maxPage);
        // Both labels are one-based.
        UtilComponent.SetLabel(txtCurrentPage, this.pageIndex + 1, false);
        UtilComponent.SetLabel(txtMaxPage, maxPage + 1, false);
	}

    private void OnNextPage()
    {
        // Last page index, computed as in SetPage; on the last page the tap is ignored and no
        // sound plays.
        int count = (GetCurrentCategoryList().Count - 1) / displayCountPerPage;
        if( pageIndex == count )
        {
            return;
        }

        AppMgrs.audio.PlaySe(DEFINE_APP.SE_CUE_NAME[DEFINE_APP.SE_ID.DONE], null, Cache.CACHE_TYPE.PANEL);

        pageIndex = Mathf.Min(pageIndex + 1, count);
        UpdatePresentList(pageIndex);
        // Only the current-page label changes; the max label stays as SetPage left it.
        UtilComponent.SetLabel(txtCurrentPage, pageIndex + 1, false);
    }

    private void OnBackPage()
    {
        // Already on the first page, so the tap is ignored and no sound plays.
        if( pageIndex <= 0)
        {
            return;
        }

        AppMgrs.audio.PlaySe(DEFINE_APP.SE_CUE_NAME[DEFINE_APP.SE_ID.DONE], null, Cache.CACHE_TYPE.PANEL);

        pageIndex--;
        UpdatePresentList(pageIndex);
        UtilComponent.SetLabel(txtCurrentPage, pageIndex + 1, false);
    }

    private List<PresentData> GetCurrentCategoryList()
    {
        // Needs the dictionary filled by UpdatePresentData. It starts empty, and looking up a
        // missing key throws KeyNotFoundException.
        return presentDataList[categoryState];
    }
}
