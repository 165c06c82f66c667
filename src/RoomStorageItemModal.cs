/*
 * A storage modal that lists stored room items by category tab in the chosen sort order, working
 * in one of two modes kept in modalInfo.isBulkSale. In single mode, picking an item stores it in
 * modalInfo, saves the current tab on the display option, hands the option to
 * callbackEntryStorageItem and closes. In bulk-sale mode, taps and count buttons build
 * modalInfo.saleFurnitureDic (room item id to quantity), refresh the sum view and set the sell
 * button, which passes the option to callbackSell. The item views share one RoomItemContext whose
 * checkData flag Update clears in two steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;


public class RoomStorageItemModal : RoomItemModalBase
{
  [SerializeField]
	private ButtonComponent			btnSellMode;
  [SerializeField]
	private GameObject          objSellModeOn;
  [SerializeField]
	private GameObject          objSellModeOff;
  [SerializeField]
	private GameObject			    objSell;
  [SerializeField]
	private ButtonComponent			btnSell;
  [SerializeField]
  private RoomSumDataView bulkSumDataView;
  private RoomStorageItemModalDisplayOption storageItemMDO;
  private RoomStorageModalInfo modalInfo;
  private RoomItemContext context;

  /// <summary>
  /// Builds the storage data on first read if the cache has none, then returns the cache's nested
  /// dictionary as is.
  /// </summary>
  private Dictionary<int, Dictionary<int, Dictionary<long, List<UserRoomItemData>>>> categoryItemDic
  {
    get
    {
      if (Cache.user.room.storageItem == null)
      {
        Cache.user.room.CreateStorageItemData();
      }

      return Cache.user.room.storageItem;
    }
  }

  public override void Awake()
  {
    // Buttons are wired and the sell area hidden before base.Awake runs; SetSellMode later shows
    // it only in bulk-sale mode.
    btnSellMode.BtnInit(OnSellModeButton);
    btnSell.BtnInit(OnSellButton);
    UtilComponent.SetActive(objSell, false);

    base.Awake();
  }

  protected override void ViewActionInstantiate()
  {
    storageItemMDO = GetOption<RoomStorageItemModalDisplayOption>();
    modalInfo = storageItemMDO.modalInfo;

    header.Init(
      "倉庫",
        modalInfo.context,
        () => OnButtonPurchase(header.UpdateStatus));

    // The context must exist before SetSellMode, because UpdateBulkSellMode skips a null context
    // and isMultiSelect would then stay unset.
    context = new RoomItemContext(modalInfo);
    SetSellMode();

    Cache.user.room.CreateStorageItemData();
    // The list opens on the category the selecter remembered, and its tab is the one shown chosen.
    firstCategoryId = storageItemMDO.mainCategoryId;
    firstSubCategoryId = storageItemMDO.subCategoryId;
    tabComponent.SetCategoryList(Cache.mst.room.roomItemCategory.Keys.ToList());
    tabComponent.Init(OnTabButton, firstCategoryId);

    listComponent.InitSetting("Prefabs/Parts/Room/Storage/RoomStorageItemDataView",
        DataViewInitAction);

    base.ViewActionInstantiate();
  }

  protected override void OnTabButton(int categoryId,
      int subCategoryId = 0,
      bool isRepeat = false)
  {
    base.OnTabButton(categoryId, subCategoryId, isRepeat);

    // The stored items in the order the sort menu shows (the cache keeps them newest first).
    var list = Cache.user.room.GetStorageItemList(categoryId, subCategoryId);
    // Sorting is skipped when there is no sort dropdown or its index has no matching sort type;
    // otherwise element [0][0] of SetCategoryList is this same list, sorted in place.
    if (dropDownSort != null && dropDownSort.value < sortDropDownIndexList.Count)
      list = SetCategoryList(list, sortDropDownIndexList[dropDownSort.value])[0][0];
    listComponent.InitData(list);
  }

  public override void OnSubCategoryValueChanged(int index)
  {
    base.OnSubCategoryValueChanged(index);

    OnTabButton(selectedCategoryId, subCategoryDropDownIndexList[index]);
  }

  public override void OnSortValueChanged(int index)
  {
    base.OnSortValueChanged(index);

    OnTabButton(
        selectedCategoryId,
        selectedSubCategoryId,
        true);
  }

  /// <summary>
  /// Sorts the list in place with RoomSortLogic, then groups it with sort order kept in every list;
  /// [0][0] is the same list object, not a copy, and items of category 0 appear only there.
  /// Example: A(cat 2, sub 0) and B(cat 2, sub 5) give [0][0]={A,B}, [2][0]={A,B}, [2][5]={B}.
  /// </summary>
  protected Dictionary<int, Dictionary<int, List<UserRoomItemData>>> SetCategoryList(
      List<UserRoomItemData> list,
      ROOM_ITEM_SORT_TYPE sortType)
  {
    list.Sort((a, b) =>
        RoomSortLogic.GetStorageSortParam(sortType, a, b)
        );

    //ソートがエグいのでListはそのまま使う
    var result = new Dictionary<int, Dictionary<int, List<UserRoomItemData>>>
    {
      {0,new Dictionary<int, List<UserRoomItemData>>{{0,list}}}
    };

    foreach (var item in list)
    {
      if (item.mstItem.category_id == 0)
        continue;
      if (!result.ContainsKey(item.mstItem.category_id))
      {
        result.Add(item.mstItem.category_id,
            new Dictionary<int, List<UserRoomItemData>>());
        result[item.mstItem.category_id].Add(0, new List<UserRoomItemData>());
      }
      // Every item is added to its category's [0] list and, when its sub-category is not 0, also to
      // its own sub-category list, so one item shows under both.
      result[item.mstItem.category_id][0].Add(item);

      if (!result[item.mstItem.category_id]
          .ContainsKey(item.mstItem.sub_category_id))
      {
        result[item.mstItem.category_id]
          .Add(item.mstItem.sub_category_id, new List<UserRoomItemData>());
      }

      // The guard keeps a sub-category-0 item from being added to [0] a second time, since for it
      // the sub-category list found above is the [0] list.
      if (item.mstItem.sub_category_id != 0)
        result[item.mstItem.category_id][item.mstItem.sub_category_id].Add(item);
    }
    return result;
  }

  protected override void DataViewInitAction(PrefabBehaviour prefabComponent,
      object data)
  {
    var userFurnitureData = data as UserRoomItemData;
    var itemDataView = prefabComponent as RoomStorageItemDataView;
    itemDataView.Init(modalInfo.context, userFurnitureData);
    // The callback passed with the lock status redraws this same view.
    itemDataView.SetLockStatus(true, () => { itemDataView.UpdateDisplay(); });
    itemDataView.SetCallBack(
        OnItemSelectBtn,
        OnItemCountButton,
        OnItemInfoButton);
    itemDataView.SetContext(context);
    itemDataView.UpdateDisplay();
    itemDataView.Show();
  }

  protected override Dictionary<ROOM_ITEM_SORT_TYPE, string> GetItemSortOptions()
  {
    return RoomSortLogic.STORAGE_ITEM_SORT_OPTIONS;
  }

  private void OnStorageExtentionButton()
  {
  }

  private void OnItemCountButton(BaseDataView baseDataView, int value)
  {
    var itemDataView = baseDataView as RoomStorageItemDataView;
    UpdateSelectedItem(itemDataView, value);
  }

  /// <summary>
  /// In single mode the chosen item and current tab are stored before the callback runs, so an
  /// option reused for a later open starts on the same tab; in bulk mode a tap toggles the item's
  /// sale entry.
  /// </summary>
  private void OnItemSelectBtn(BaseDataView baseDataView)
  {
    var itemDataView = baseDataView as RoomStorageItemDataView;
    var item = itemDataView.userItemData;

    if (!modalInfo.isBulkSale)
    {
      var storageItemMDO =
          GetOption<RoomStorageItemModalDisplayOption>();

      modalInfo.setUserItem = item;
      storageItemMDO.mainCategoryId = selectedCategoryId;
      storageItemMDO.subCategoryId = selectedSubCategoryId;

      storageItemMDO.callbackEntryStorageItem(storageItemMDO);

      HideModal();
    }
    else
    {
      UpdateSelectedItem(itemDataView);
    }
  }

  /// <summary>
  /// Toggle for a plain tap: an item not yet queued gets +1, one already queued gets -1, which
  /// removes it only when its quantity was 1; a quantity of 3 just drops to 2.
  /// </summary>
  private void UpdateSelectedItem(RoomStorageItemDataView storageItemDataView)
  {
    const int COUNT = 1;

    var item = storageItemDataView.userItemData;

    if (!modalInfo.saleFurnitureDic.ContainsKey(item.room_item_id))
    {
      UpdateSelectedItem(storageItemDataView, COUNT);
    }
    else
    {
      UpdateSelectedItem(storageItemDataView, -COUNT);
    }
  }

  /// <summary>
  /// Adds value to the item's sale quantity, creating the entry at 0 first; any result of 0 or less
  /// removes the entry, so the dictionary never holds a non-positive count. Example: quantity 2
  /// with -3 gives -1 and is removed; quantity 2 with +1 becomes 3.
  /// </summary>
  private void UpdateSelectedItem(RoomStorageItemDataView storageItemDataView,
      int value)
  {
    var item = storageItemDataView.userItemData;

    if (!modalInfo.saleFurnitureDic.ContainsKey(item.room_item_id))
    {
      modalInfo.saleFurnitureDic.Add(item.room_item_id, 0);
    }

    if (modalInfo.saleFurnitureDic[item.room_item_id] + value <= 0)
    {
      modalInfo.saleFurnitureDic.Remove(item.room_item_id);
    }
    else
    {
      modalInfo.saleFurnitureDic[item.room_item_id] += value;
    }

    // Refreshes the sum view from modalInfo, then raises the shared context flag that Update
    // clears two frames later.
    bulkSumDataView.SetData(modalInfo);
    context.checkData = true;

    SetActiveSellButton();
  }

  /// <summary>
  /// The sell button is enabled only when at least one item is queued and modalInfo.itemCount does
  /// not exceed MAX_ITEM_BUY_AND_SELL; at exactly the limit it stays enabled.
  /// </summary>
  private void SetActiveSellButton()
  {
    var isEnabled =
        modalInfo.saleFurnitureDic.Count <= 0
        || modalInfo.itemCount > DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL
        ? false : true;

    btnSell.SetEnabled(isEnabled);
  }

  private void OnSellModeButton()
  {
    modalInfo.isBulkSale = !modalInfo.isBulkSale;
    SetSellMode();
  }

  /// <summary>
  /// Applies the mode to the toggle visuals, the shared context and the sell button; leaving bulk
  /// mode drops every queued sale by replacing the dictionary, while entering it redraws the sum
  /// view.
  /// </summary>
  private void SetSellMode()
  {
    SetSellModeButton();
    UpdateBulkSellMode(modalInfo.isBulkSale);
    SetActiveSellButton();

    if (!modalInfo.isBulkSale)
    {
      modalInfo.saleFurnitureDic = new Dictionary<long, int>();
    }
    else
    {
      bulkSumDataView.SetData(modalInfo);
    }
  }

  private void SetSellModeButton()
  {
    UtilComponent.SetActive(objSellModeOn, modalInfo.isBulkSale);
    UtilComponent.SetActive(objSellModeOff, !modalInfo.isBulkSale);
    UtilComponent.SetActive(objSell, modalInfo.isBulkSale);
  }

  private void UpdateBulkSellMode(bool isMode)
  {
    if (context != null)
    {
      context.isMultiSelect = isMode;
    }
  }

  private void OnSaleFurnitureButton()
  {
    storageItemMDO.callbackSell(storageItemMDO);
    HideModal();
  }

  private void OnItemInfoButton(BaseDataView baseDataView)
  {
    var storageItemdataView = baseDataView as RoomStorageItemDataView;
    var roomItemInfoModalMDO = new RoomItemInfoModalDisplayOption(
      "Prefabs/Modal/Room/RoomItemInfoModal",
      modalInfo.context,
      storageItemdataView.userItemData);

    roomItemInfoModalMDO.SetLockStatus(
      true,
      true,
      () => { storageItemdataView.UpdateDisplay(); });
    AppMgrs.scene.ShowModal(roomItemInfoModalMDO);
  }

  private void OnMultipleStorageButton()
  {
    storageItemMDO.callbackMultipleStorage(modalDispOpt);
    HideModal();
  }

  private void OnSellButton()
  {
    // With an empty queue nothing happens, so callbackSell is only reached with at least one item.
    if (modalInfo.saleFurnitureDic.Count >= 1)
    {
      storageItemMDO.callbackSell(storageItemMDO);
      HideModal();
    }
  }

  /// <summary>
  /// Two-step clear: the frame that sees checkData raised sets isChecking, and the next frame
  /// clears both, so checkData stays raised across one whole Update before being reset; raising it
  /// again mid-cycle does not restart the count.
  /// </summary>
  private void Update()
   {
    if (context == null) return;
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
