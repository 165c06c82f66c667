/*
 * Shows the player's items one category at a time in a scrolling list. Each category has its own
 * parent transform in trParents. Switching category clears the rows under the previous parent,
 * points the scroll view at the new parent and builds one ItemMenuDataView per owned item of that
 * category from Cache.user.userItemDic. A flag set during the build decides whether the "no items"
 * text appears. Stamina rows open a stamina-recovery confirm modal and ticket rows go to the gacha
 * page. The stamina list is built when the view is instantiated.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTopPanelController : PanelController
{
	//ステミナ
	private const string TITLE_CONFIRM = "スタミナ回復";
	private const string TITLE_RESULT = "スタミナ回復";
	private const string MESSAGE_CONFIRM = "{0}を使用してスタミナを回復します。よろしいですか？";
	private const string MESSAGE_RESULT = "スタミナを回復しました。";


	// 各カテゴリの情報
	[SerializeField]
	private CategoryInfo[] categoryInfos;

	//-------カテゴリ変更用ボタン
	[SerializeField]
	private ButtonComponent itemBtn;
	[SerializeField]
	private ButtonComponent keyBtn;
	[SerializeField]
	private ButtonComponent ticketBtn;
	[SerializeField]
	private ButtonComponent materialBtn;

	[SerializeField]
	private Transform[] trParents;
	[SerializeField]
	private GameObject nothigItemTxt;

	private bool isItemHaving = false; //所持しているアイテムが存在するか

	/// <summary>
	/// Holds the CategoryType value of the category on screen. It starts at 0, which matches no
	/// CategoryType member, so the first category switch always rebuilds.
	/// </summary>
	private int nowCategoryId;

	/// <summary>
	/// Index into trParents of the list that was built last. It starts at 0, so the first rebuild
	/// clears the children of trParents[0].
	/// </summary>
	private int lastParentIndex;

	//スクロールビュー
	[SerializeField]
	private ScrollRectComponent scrollRectComponent;

	//有効時のテキストカラー
	[SerializeField]
	private Color activeCategoryTextColor;
	//非有効時のテキストカラー
	[SerializeField]
	private Color notActiveCategoryTextColor;

	//カテゴリーボタン
	//テクスチャ名
	private const string ACTIVE_BUTTON_NAME = "common_difficulty_tab_on";
	private const string NOT_ACTIVE_BUTTON_NAME = "common_difficulty_tab_off";

	protected override void ViewActionPrep()
	{
		base.ViewActionPrep();
	}

	protected override void ViewActionInstantiate()
	{
		//最初にスタミナから表示
		OnItemButton();
	
		base.ViewActionInstantiate();
	}

	/// <summary>
	/// ビューを表示する処理が走り終わった時の処理
	/// </summary>
	protected override void ViewActionWillAppear()
	{
		// Reports that the view has appeared through ViewDidAppear at once, without running the
		// base ViewActionWillAppear.
		ViewDidAppear();
	}

	/// <summary>
	/// スタミナ
	/// </summary>
	private void OnItemButton()
	{
		CategoryType type = CategoryType.Stamina;
		// Pressing the category already on screen returns early, so its list is not torn down and
		// rebuilt.
		if ((int)type == nowCategoryId)
		{
			return;
		}

		// categoryIndex selects the parent in trParents and is separate from the category id:
		// stamina is id 3 but index 0.
		int categoryIndex = 0; //テキストカラー変更用
		UpdateCategoryButtonColor(categoryIndex);

		nowCategoryId = (int)type;
		UpdateItemList(nowCategoryId, categoryIndex);
	}

	/// <summary>
	/// 鍵
	/// </summary>
	private void OnKeyButton()
	{
		CategoryType type = CategoryType.Key;

		if ((int)type == nowCategoryId)
		{
			return;
		}

		int categoryIndex = 1; //テキストカラー変更用
		UpdateCategoryButtonColor(categoryIndex);

		nowCategoryId = (int)type;
		UpdateItemList(nowCategoryId, categoryIndex);
	}

	/// <summary>
	/// チケット
	/// </summary>
	private void OnTicketButton()
	{
		CategoryType type = CategoryType.Ticket;

		if ((int)type == nowCategoryId)
		{
			return;
		}

		int categoryIndex = 2; //テキストカラー変更用
		UpdateCategoryButtonColor(categoryIndex);

		nowCategoryId = (int)type;
		UpdateItemList(nowCategoryId, categoryIndex);
	}

	/// <summary>
	/// 素材
	/// </summary>
	private void OnMaterialButton()
	{
		CategoryType type = CategoryType.Material;

		if ((int)type == nowCategoryId)
		{
			return;
		}

		int categoryIndex = 3; //テキストカラー変更用
		UpdateCategoryButtonColor(categoryIndex);

		nowCategoryId = (int)type;
		UpdateItemList(nowCategoryId, categoryIndex);
	}

	//---------------
	// コールバック

	// スタミナ回復ボタンを押した
	private void CallFromStaminaUseButton(object val)
	{
		// モーダル開く
		OnConfirmModal((ItemInfo)val);
	}

	// チケット使用ボタンを押した
	private void CallFromTikectUseButton(object val)
	{
		// ガチャ画面開く
		AppMgrs.scene.Next(new GachaPageDisplayOption(), new GachaTopPanelDisplayOption());
	}

	/// <summary>
	/// カテゴリーボタンの画像・文字のカラー変更
	/// </summary>
	/// <param name="index">カテゴリーボタンの番号</param>
	private void UpdateCategoryButtonColor(int index)
	{
	}

	/// <summary>
	/// アイテムリストを更新
	/// </summary>
	/// <param name="categoryId"> 該当カテゴリーのID</param>
	/// <param name="parentIndex"> カテゴリーボタンの番号</param>
	void UpdateItemList(int categoryId, int parentIndex)
	{
		// 古いのを消して作り直し
		UtilComponent.DestroyChildren(trParents[lastParentIndex]);
		// The old rows are destroyed first. The new category's parent then becomes the scroll
		// content, so each category keeps its own container.
		Transform newParent = trParents[parentIndex];
		scrollRectComponent.content = newParent.GetComponent<RectTransform>();
		// The vertical scrollbar is set to 0 before the new rows are created.
		scrollRectComponent.verticalScrollbar.value = 0;

		// CreateItemList sets isItemHaving, and the next step reads it, so the build must come
		// before the "no items" text is toggled.
		CreateItemList(categoryId, newParent);

		//所持しているアイテムが1つもなければ該当カテゴリーのアイテム一つもありませんを表示
		UtilComponent.SetActive(nothigItemTxt, !isItemHaving);

		// Remembered so the next category switch clears this parent's rows.
		lastParentIndex = parentIndex;
	}

	/// <summary>
	/// アイテム一覧生成
	/// </summary>
	/// <param name="categoryId"> 該当カテゴリーのID</param>
	/// <param name="parent"> 親情報のTransfomrform</param>

	void CreateItemList(int categoryId, Transform parent)
	{
		// Reset on every build so a previous category's result cannot hide the "no items" text.
		isItemHaving = false;

		// 所持アイテム分ループ
		foreach (var item in Cache.user.userItemDic)
		{
			if (Cache.user.userItemDic.Count <= 0)
			{
				return;
			}

			// Only this category's items are listed (the "no item of this category" text relies on it).
			if (item.Value.itemCategory != categoryId) continue;

			// One matching item is enough to keep the "no items" text hidden.
			isItemHaving = true;

			// アイテムデータの表示
			ItemMenuDataView itemMenuDataView = PrefabBehaviour.Load<ItemMenuDataView>( "Prefabs/Parts/ITEM/ItemMenuDataView", parent );

			// Only stamina and ticket rows get an action. Key and material rows, for example
			// categoryId 5, pass a null callback to Init.
			System.Action<object> itemCallback = null;
			//スタミナ使用ボタンかチケット使用ボタンかの判定
			if (categoryId == (int)CategoryType.Stamina)
			{
				itemCallback = CallFromStaminaUseButton;
			}
			if (categoryId == (int)CategoryType.Ticket)
			{
				itemCallback = CallFromTikectUseButton;
			}

			itemMenuDataView.Init(item.Value, itemCallback);
			itemMenuDataView.Show();
		}
	}


	// 確認モーダルウィンドウ開く
	private void OnConfirmModal(ItemInfo itemInfo)
	{
		// The modal is the stamina-recovery consume type and carries the item type and item id
		// taken from the ItemInfo that the row passed back.
		ConsumeItemCommonModalDisplayOption option = new ConsumeItemCommonModalDisplayOption("Prefabs/Modal/Shop/ConsumeItemCommonModal"
			, DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA, (DEFINE_APP.ITEM_TYPE)itemInfo.itemType, itemInfo.itemId);

		AppMgrs.scene.ShowModal(option);
	}


	//=========== 定義
	[System.Serializable]
	private class CategoryInfo
	{
		public SpriteAtlasUV spriteAtlasUV; // カテゴリボタンに付けているSpriteAtlasUV
		public Text text; // カテゴリボタンに付けているText
	}

	//カテゴリータイプ
	private enum CategoryType
	{
		/// <summary>
		/// These values are category ids compared with itemCategory, not positions in trParents;
		/// material is id 1 but uses parent index 3.
		/// </summary>
		Stamina = 3,
		Key     = 5,
		Ticket  = 4,
		Material = 1
	}
}
