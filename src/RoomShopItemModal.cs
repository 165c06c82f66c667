/*
 * Shows one shop's items in category tabs and lets the player either pick a single item to buy or,
 * in bulk mode, build an order of several items. ViewActionPrep reads the display option and
 * attaches the shop's present sale group to the shared RoomShopModalInfo. ViewActionInstantiate
 * then builds a category/subcategory index of the shop's items and feeds it to the tab and list
 * components. Selections live in modalInfo.selectedItemDic as item id to count. Each way out
 * (single pick, bulk order, back) calls a callback before HideModal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lanbeno.Component;

public class RoomShopItemModal : RoomItemModalBase
{
	[SerializeField]
	RoomShopItemModalDisplayOption shopItemMDO;

	RoomShopModalInfo modalInfo;
	MstRoomSaleData saleData;
	/// <summary>
	/// Mirrors modalInfo.isBulkPurchase; SetBulkPurchaseMode copies it back, so the mode is kept
	/// when the same modalInfo is passed in again.
	/// </summary>
	bool isBulkPurchaseMode;

	[SerializeField] ButtonComponent btnBulkPurchaseMode;
	[SerializeField] GameObject objBulkPurchaseModeOn;
	[SerializeField] GameObject objBulkPurchaseModeOff;
	[SerializeField] GameObject objBulkPurchase;
	[SerializeField] ButtonComponent btnBulkPurchase;
	[SerializeField] RoomSumDataView bulkPurchaseSumDataView;
	[SerializeField] CenterOnChild centerOnChild;

	/// <summary>
	/// Given to every item row through SetContext; it carries the multi-select flag and the
	/// checkData/isChecking pair that Update steps through.
	/// </summary>
	RoomItemContext context;

	/// <summary>
	/// Category id to subcategory id to items; key 0 at each level holds the wider list, as built
	/// in SetCategoryList.
	/// </summary>
	Dictionary<int, Dictionary<int, List<MstRoomShopItemData>>> categoryItemDic = new Dictionary<int, Dictionary<int, List<MstRoomShopItemData>>>();

	public override void Awake ()
	{
		if (btnBack != null)
		{
			btnBack.BtnInit (OnBackButton);
		}
		// The back button and the back callback both go to OnBackButton, so either way the shop
		// access is saved and the caller is reopened.
		SetOnBackCallback (OnBackButton);

		if (btnBulkPurchaseMode != null)
		{
			btnBulkPurchaseMode.BtnInit (OnBulkPurchaseModeButton);
		}
		// Runs before modalInfo is set, so it uses the default false and shows the mode-off
		// objects until ViewActionInstantiate restores the saved mode.
		SetBulkPurchaseModeButton ();

		if (btnBulkPurchase != null)
		{
			btnBulkPurchase.BtnInit (OnBulkPurchaseButton);
		}

		base.Awake ();
	}

	protected override void ViewActionPrep ()
	{
		shopItemMDO = GetOption<RoomShopItemModalDisplayOption> ();

		modalInfo = shopItemMDO.modalInfo;

		firstCategoryId = shopItemMDO.mainCategoryId;
		firstSubCategoryId = shopItemMDO.subCategoryId;

		// sale_group_id取得
		saleData = Cache.mst.room.roomShop [modalInfo.shopId].GetPresentSaleGroup ();

		modalInfo.saleData = saleData;

		ViewPreped ();
	}

	void ApiAccessSuccess (ServerAccess access , AppData success)
	{
		// Rebuilds soldItemCountDic from the response's action.remaining_item_number map; each key
		// is parsed as a room_shop_item_id, and a non-numeric key makes int.Parse throw.
		modalInfo.soldItemCountDic.Clear ();

		AppData soldItemCountAppData = success ["action"] ["remaining_item_number"];

		foreach (KeyValuePair<object, object> entry in soldItemCountAppData)
		{
			// key:room_shop_item_id
			string key = entry.Key.ToString ();
			modalInfo.soldItemCountDic.Add (int.Parse (key), (int)soldItemCountAppData [key]);
		}

		AppDataDump.DumpData (success, null , "Develop");

		ViewPreped ();
	}

	protected override void ViewActionInstantiate()
	{
		// The header's purchase action runs OnButtonPurchase and refreshes the header status in
		// its completion callback.
		header.Init (Cache.mst.room.roomShop [modalInfo.shopId].shop_name, modalInfo.context, () =>
		{
			OnButtonPurchase (() =>
			{
				header.UpdateStatus ();
			});
		});

		context = new RoomItemContext (modalInfo);

		isBulkPurchaseMode = modalInfo.isBulkPurchase;
		SetBulkPurchaseMode ();

		// 例外処理
		if (!Cache.mst.room.roomShopItem.ContainsKey (modalInfo.shopId))
		{
			base.ViewActionInstantiate ();
			return;
		}

		// カテゴリー用アイテムソート
		categoryItemDic = SetCategoryList (new List<MstRoomShopItemData>(Cache.mst.room.roomShopItem[modalInfo.shopId]), ROOM_ITEM_SORT_TYPE.NEW);

		// [0][0] holds every item, and all the lists share the same item objects, so setting sale
		// data here reaches every tab.
		SetSaleData (categoryItemDic [0] [0]);

		tabComponent.SetCategoryList (UtilSystem.CastCollectionToList<int> (categoryItemDic.Keys));

		// A negative first category id falls back to tab 0, which lists every item.
		int categoryId = (firstCategoryId >= 0) ? firstCategoryId : 0;

		tabComponent.Init (OnTabButton, categoryId);
		listComponent.InitSetting ("Prefabs/Parts/Room/Shop/RoomShopItemDataView", DataViewInitAction);

		base.ViewActionInstantiate();
	}

	protected override void OnTabButton(int categoryId, int subCategoryId, bool isRepeat = false)
	{
		base.OnTabButton (categoryId, subCategoryId, isRepeat);

		List<MstRoomShopItemData> itemList = new List<MstRoomShopItemData>();

		// 例外処理
		if (categoryItemDic.ContainsKey (selectedCategoryId) && categoryItemDic [selectedCategoryId].ContainsKey (selectedSubCategoryId))
		{
			itemList = categoryItemDic [selectedCategoryId] [selectedSubCategoryId];
		}

		listComponent.InitData (itemList);
	}

	public override void OnSubCategoryValueChanged (int index)
	{
	}

	public override void OnSortValueChanged (int index)
	{
	}

	// かごの中身のソートを
	protected Dictionary<int, Dictionary<int, List<MstRoomShopItemData>>> SetCategoryList(List<MstRoomShopItemData> list, ROOM_ITEM_SORT_TYPE sortType)
	{
		list.Sort ((MstRoomShopItemData a, MstRoomShopItemData b) =>
		{
			return RoomSortLogic.GetShopSortParam (sortType, a, b);
		});

		var dic = new Dictionary<int, Dictionary<int, List<MstRoomShopItemData>>> ();

		// Example: A(category 2, sub 5), B(category 2, sub 0), C(category 0) gives [0][0]=A,B,C in
		// sorted order, [2][0]=A,B, [2][5]=A.
		dic.Add (0, new Dictionary<int, List<MstRoomShopItemData>> ());
		dic [0].Add (0, list);

		foreach (MstRoomShopItemData mstShopItemData in list)
		{
			// Category 0 items appear only in [0][0].
			if (mstShopItemData.mstItem.category_id == 0)
			{
				continue;
			}

			if (!dic.ContainsKey (mstShopItemData.mstItem.category_id))
			{
				dic.Add (mstShopItemData.mstItem.category_id, new Dictionary<int, List<MstRoomShopItemData>> ());
				dic [mstShopItemData.mstItem.category_id].Add (0, new List<MstRoomShopItemData> ());
			}

			dic [mstShopItemData.mstItem.category_id] [0].Add (mstShopItemData);

			if (!dic [mstShopItemData.mstItem.category_id].ContainsKey (mstShopItemData.mstItem.sub_category_id))
			{
				dic [mstShopItemData.mstItem.category_id].Add (mstShopItemData.mstItem.sub_category_id, new List<MstRoomShopItemData> ());
			}

			// Sub 0 items are kept only in their category's [0] list, which already holds them.
			if (mstShopItemData.mstItem.sub_category_id != 0)
			{
				dic [mstShopItemData.mstItem.category_id] [mstShopItemData.mstItem.sub_category_id].Add (mstShopItemData);
			}
		}
			
		return dic;
	}

	private void SetSaleData(List<MstRoomShopItemData> allShopItemList)
	{
		for (int i = 0; i < allShopItemList.Count; i++)
		{
			allShopItemList [i].SetSaleData (saleData);
		}
	}

	protected override void DataViewInitAction(PrefabBehaviour prefabComponent, object data)
	{
		MstRoomShopItemData shopItemData = data as MstRoomShopItemData;
		RoomShopItemDataView shopItemDataView = prefabComponent as RoomShopItemDataView;
		// Each row gets the modal's sale data and the shared context before UpdateDisplay, so its
		// price and checkbox state are drawn from them.
		shopItemDataView.Init (modalInfo.context, shopItemData, saleData);
		shopItemDataView.SetContext (context);
		shopItemDataView.UpdateDisplay ();
		shopItemDataView.SetCallBack (OnItemSelectButton, OnItemCountButton, OnItemInfoBtn);
		shopItemDataView.Show ();
	}

	protected override Dictionary<ROOM_ITEM_SORT_TYPE, string> GetItemSortOptions()
	{
		return RoomSortLogic.SHOP_ITEM_SORT_OPTIONS;
	}

	void OnItemSelectButton(BaseDataView baseDataView)
	{
		RoomShopItemDataView shopItemDataView = baseDataView as RoomShopItemDataView;
		MstRoomShopItemData shopItemData = shopItemDataView.mstShopItemData;

		if(!isBulkPurchaseMode)
		{
			// 購入画面を表示させる
			var itemModalDO = GetOption<RoomShopItemModalDisplayOption>();

			// 購入個数は１を設定
			modalInfo.selectedItemDic.Add (shopItemData.room_shop_item_id , 1);

			// Writes the current tab back into the option; ViewActionPrep reads these as the first
			// category and subcategory when the modal is opened with this option again.
			itemModalDO.mainCategoryId = selectedCategoryId;
			itemModalDO.subCategoryId = selectedSubCategoryId;

			itemModalDO.callbackItemSelect(itemModalDO);
			HideModal ();
		}
		else
		{
			UpdateSelectedItem (shopItemDataView);
		}
	}

	void OnItemCountButton(BaseDataView baseDataView , int value)
	{
		RoomShopItemDataView shopItemDataView = baseDataView as RoomShopItemDataView;
		MstRoomShopItemData shopItemData = shopItemDataView.mstShopItemData;

		// value is applied as a change to the stored count, not as the new count.
		UpdateSelectedItem (shopItemDataView , value);
	}

	void OnItemInfoBtn(BaseDataView baseDataView)
	{
		MstRoomShopItemData shopItemData = ((RoomShopItemDataView) baseDataView).mstShopItemData;

		RoomItemInfoModalDisplayOption roomItemInfoModalDisplayOption = new RoomItemInfoModalDisplayOption ("Prefabs/Modal/Room/RoomItemInfoModal", modalInfo.context , shopItemData , modalInfo.saleData);
		roomItemInfoModalDisplayOption.SetLockStatus (false, true, null);

		AppMgrs.scene.ShowModal (roomItemInfoModalDisplayOption);
	}

	void UpdateSelectedItem(RoomShopItemDataView shopItemDataView)
	{
		MstRoomShopItemData mstShopItemData = shopItemDataView.mstShopItemData;
		int count = 1;

		// Toggles the checkbox: an unselected item gets +1, a selected one gets -1, so a count of
		// 1 is removed and a count of 3 drops to 2.
		if (!modalInfo.selectedItemDic.ContainsKey (mstShopItemData.room_shop_item_id))
		{
			this.UpdateSelectedItem (shopItemDataView , count);
		}
		else
		{
			this.UpdateSelectedItem (shopItemDataView , -count);
		}
	}

	// チェックボックスをつけたら個数を１にし
	// バツが押された場合 その個数を０にする
	void UpdateSelectedItem(RoomShopItemDataView shopItemDataView , int value)
	{
		MstRoomShopItemData mstShopItemData = shopItemDataView.mstShopItemData;

		// A missing item starts at 0 before the change, so a +1 stores 1 and any result of 0 or
		// below removes the entry; the dictionary never holds a count under 1.
		if (!modalInfo.selectedItemDic.ContainsKey (mstShopItemData.room_shop_item_id))
		{
			modalInfo.selectedItemDic.Add (mstShopItemData.room_shop_item_id , 0);
		}

		if (modalInfo.selectedItemDic[mstShopItemData.room_shop_item_id] + value <= 0)
		{
			modalInfo.selectedItemDic.Remove (mstShopItemData.room_shop_item_id);
		}
		else
		{
			modalInfo.selectedItemDic [mstShopItemData.room_shop_item_id] += value;
		}

		// 個数が30以上じゃないか
		// 購入ボタンに表示する
		bulkPurchaseSumDataView.SetData (modalInfo);

		// Raises checkData for the handshake in Update.
		context.checkData = true;
		SetActiveBulkPurchaseButton ();
	}

	void SetActiveBulkPurchaseButton()
	{
		// Enabled only when at least one item is chosen and itemCount does not exceed
		// MAX_ITEM_BUY_AND_SELL; a count equal to the limit is still allowed.
		bool isActive = !(modalInfo.selectedItemDic.Count == 0 || modalInfo.itemCount > DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL);
		btnBulkPurchase.SetEnabled (isActive);
	}

	void OnBulkPurchaseModeButton()
	{
		isBulkPurchaseMode = !isBulkPurchaseMode;
		SetBulkPurchaseMode ();
	}

	void SetBulkPurchaseMode()
	{
		// The flag is written to modalInfo first, because the button, the row mode and the sum
		// view below all read from modalInfo.
		modalInfo.isBulkPurchase = isBulkPurchaseMode;
		SetBulkPurchaseModeButton ();
		UpdateBulkPurchaseMode (modalInfo.isBulkPurchase);
		SetActiveBulkPurchaseButton ();
		if (!isBulkPurchaseMode)
		{
			// Leaving bulk mode clears the order through ResetBulkMode; entering it redraws the
			// totals for the current selection.
			modalInfo.ResetBulkMode ();
		}
		else
		{
			bulkPurchaseSumDataView.SetData (modalInfo);
		}
	}

	void SetBulkPurchaseModeButton()
	{
		// 購入モードボタン
		UtilComponent.SetActive (objBulkPurchaseModeOn, isBulkPurchaseMode);
		UtilComponent.SetActive (objBulkPurchaseModeOff, !isBulkPurchaseMode);

		// 注文ボタン表示
		UtilComponent.SetActive (objBulkPurchase, isBulkPurchaseMode);
	}

	// アイテムのチェックボックス表示モードを　更新
	void UpdateBulkPurchaseMode(bool isMode)
	{
		if(context != null)
		{
			context.isMultiSelect = isMode;
		}
	}
	// アイテムの一括購入ボタン
	void OnBulkPurchaseButton()
	{
		// Does nothing when no item is selected.
		if(modalInfo.selectedItemDic.Count >= 1)
		{
			shopItemMDO.callbackBulkPurchase (shopItemMDO);
			HideModal ();
		}
	}

	void OnBackButton()
	{
		// Records this shop's access with the user's rank and the current AppDateTime ticks before
		// the caller is reopened.
		Cache.kvsUser.SaveRoomShopAccess (modalInfo.shopId, Cache.user.param.rank, AppDateTime.Now.Ticks);

		modalInfo.callbackReOpen ();

		HideModal ();
	}

	void Update()
	{
		if (context == null)
		{
			return;
		}

		// A checkData raised by a selection sets isChecking on the next Update and is cleared,
		// together with isChecking, on the Update after that.
		if (context.checkData && !context.isChecking)
		{ 
			context.isChecking = true;
		}
		else if (context.checkData && context.isChecking)
		{
			context.checkData = false;
			context.isChecking = false;
		}
	}
}
