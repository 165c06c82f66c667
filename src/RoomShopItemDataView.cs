/*
 * Shows one shop item in a room shop list and keeps its purchase controls in step with the shared
 * shop selection. Init stores the master and sale data, resets the overlays and hands off to the
 * base view; SetMasterData fills in the New mark, the time left and the price. UpdateDisplay reads
 * the item's count from the context's selection dictionary, shows a blocking overlay with a reason
 * when the item can't be added, and enables or disables the plus and minus buttons. LateUpdate
 * polls the context every frame, so bulk-mode switches and refresh requests reach every item.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomShopItemDataView : RoomItemDataView {

    [SerializeField]
    private Text txtEndDate; // 期間の表示
    [SerializeField]
    private Text txtPrice; // 値段の表示
    [SerializeField]
    private GameObject objNew; // New表記
    [SerializeField]
    private Text txtPurchaseCap; // 購入個数表示
    [SerializeField]
    private GameObject objPurchaseCap; // 購入個数表示
    /// <summary>
    /// Overlay that covers the item when it can't be added; while it is active in bulk mode, taps
    /// on the item are ignored.
    /// </summary>
    [SerializeField]
    private GameObject objPuchaseBlock;
    /// <summary>
    /// Reason text for the overlay, looked up in ITEM_PURCHASE_LIMIT_OPTIONS by limit type.
    /// </summary>
    [SerializeField]
    private Text txtBlockReason;
    [SerializeField]
    private GameObject objPurchaseCount; // 複数買推奨 表示
    public MstRoomShopItemData mstShopItemData { get; private set; } // コンテンツデータ
    public MstRoomSaleData saleData { get; private set; } // コンテンツデータ

    public void Init(RoomContext roomContext, MstRoomShopItemData shopItemData, MstRoomSaleData saleData) {
        // Both are assigned before base.Init, so any override reached from there, such as
        // SetMasterData, reads this item's data.
        mstShopItemData = shopItemData;
        this.saleData = saleData;

        Reset();
        // The cap label starts as a dash, and nothing else in this class changes it.
        UtilComponent.SetLabel(txtPurchaseCap, "-");
        UtilComponent.SetActive(objPurchaseCap, true);

        base.Init(roomContext, shopItemData.mstItem);
    }

    #region UI
    public void Reset() {
        UtilComponent.SetActive(objBulk, isBulkMode);
        UtilComponent.SetActive(objNew, false);
        UtilComponent.SetActive(objPuchaseBlock, false);
        UtilComponent.SetActive(objPurchaseCount, false);
        UtilComponent.SetActive(objSelectedMark, false);
    }

    protected override void SetMasterData() {
        base.SetMasterData();
        // Without shop data, only the base item fields are shown.
        if (mstShopItemData == null) { return; }
        // N と end_date の表示
        UtilComponent.SetActive(objNew, mstShopItemData.isNew);
        // Items without an end date leave the end-date label as it was.
        if (mstShopItemData.end_date != null) {
            string innerTxtEndDate = string.Empty;
            string msgLeft = "あと";
            string msgDay = "日";

            DateTime nowTime = AppDateTime.Now;
            TimeSpan endTime = (DateTime)mstShopItemData.end_date - nowTime;

            // Three cases by whole days left: 365 or more leaves the text empty, 1 to 364 shows
            // days (2 days 3 hours gives あと2日), and under one day shows hours and minutes (5 h 7 m
            // gives あと05:07).
            if (endTime.Days >= 365) {
            } else if (365 > endTime.Days && endTime.Days >= 1) {
                innerTxtEndDate = msgLeft + endTime.Days.ToString() + msgDay;
            } else {
                innerTxtEndDate = msgLeft + string.Format("{0:D2}:{1:D2}", endTime.Hours, endTime.Minutes);
            }
            UtilComponent.SetLabel(txtEndDate, innerTxtEndDate);
            UtilComponent.SetActive(txtEndDate, true);
        }

        // 値段の表示
        UtilComponent.SetLabel(txtPrice, mstShopItemData.GetPresentItemPrice(saleData).ToString("N0"));
    }

    public void UpdateDisplay() {
        if (context == null) { return; }

        // Selection is keyed by room_shop_item_id, and a missing key means a count of 0.
        bool isContained = context.shopModalInfo.selectedItemDic.ContainsKey(mstShopItemData.room_shop_item_id);
        int count = 0;
        if (isContained) {
            count = context.shopModalInfo.selectedItemDic[mstShopItemData.room_shop_item_id];
        }

        SetSelectedItem(isContained, count);

        bool isBlock = false;
        DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE limitType = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN;
        // Limits are checked only while the item is unselected, so a selected item never shows the
        // overlay even when the cart is full.
        if (!isSelected) {
            limitType = CheckLimitType();
            isBlock = limitType != DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN;
        }

        SetActiveBlock(isBlock, limitType);
        SetActiveIncreaseDecreaseButton();
    }

    /// <summary>
    /// Checks run in priority order and the first limit hit is returned: storage capacity (stored
    /// items plus cart count at or above boxCount, e.g. 98 + 2 against 100), then cart size at
    /// MAX_ITEM_BUY_AND_SELL, then the item's own rule from CheckPurchaseBlock given the current
    /// cart total. CAN means nothing blocks.
    /// </summary>
    private DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE CheckLimitType() {
        // 格納上限
        if (context.shopModalInfo.context.storageCount + context.shopModalInfo.itemCount >= Cache.user.room.status.boxCount) {
            return DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.MAX_STORAGE;
        }

        // 買い物かごの量
        if (context.shopModalInfo.itemCount >= DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL) {
            return DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.MAX_BULK;
        }

        // bulkPurchasePrice is the cart total, recomputed from the selection on each read.
        int priceSum = 0;
        if (context != null) {
            priceSum = context.bulkPurchasePrice;
        }
        return mstShopItemData.CheckPurchaseBlock(saleData, priceSum);
    }

    /// <summary>
    /// Shows the multi-purchase marker only for counts above 1, and writes the count to every
    /// selected-count label.
    /// </summary>
    public void SetPurchaseItemCount(int count) {
        UtilComponent.SetActive(objPurchaseCount, count > 1);
        foreach (Text txt in txtSelectedItemCount) UtilComponent.SetLabel(txt, count.ToString());
    }

    /// <summary>
    /// A blocked item in bulk mode ignores taps; outside bulk mode, every tap reaches the base
    /// handler.
    /// </summary>
    protected override void OnItemSelectButton() {
        // 数が足りないなら処理しない
        if (isBulkMode && objPuchaseBlock.activeSelf) { return; }
        base.OnItemSelectButton();
        // 一括購入時直接数字を選択する必要があるのでここで表示を更新する
        if (isBulkMode) {
            UpdateDisplay();
        }
    }

    /// <summary>
    /// Each count change is followed by UpdateDisplay, so the overlay and button states follow the
    /// new cart.
    /// </summary>
    protected override void OnItemIncreaseButton() {
        base.OnItemIncreaseButton();
        UpdateDisplay();
    }

    protected virtual void OnItemDecreaseButton() {
        base.OnItemDecreaseButton();
        UpdateDisplay();
    }

    /// <summary>
    /// Null buttons are skipped, and each button that is present is enabled or disabled together
    /// with its press component.
    /// </summary>
    protected void SetActiveIncreaseDecreaseButton() {
        if (btnItemIncrease != null) {
            bool isActive = CheckIncreaseButtonActive();
            btnItemIncrease.SetEnabled(isActive);
            pressItemIncrease.enabled = isActive;
        }
        if (btnItemDecrease != null) {
            bool isActive = CheckDecreaseButtonActive();
            btnItemDecrease.SetEnabled(isActive);
            pressItemDecrease.enabled = isActive;
        }
    }
    /// <summary>
    /// Plus is enabled only when all four checks pass: storage has room, one more unit fits the
    /// money, owned plus selected is below the item's max_count, and the cart is under
    /// MAX_ITEM_BUY_AND_SELL.
    /// </summary>
    private bool CheckIncreaseButtonActive() {
        if (mstShopItemData == null || context == null) { return false; }
        bool blockStorageSpace = false;

        // 格納上限に達していないか
        if (context.shopModalInfo.context.storageCount + context.shopModalInfo.itemCount >= Cache.user.room.status.boxCount) {
            blockStorageSpace = true;
        }

        // 合計金額は持っているジェム以下か
        int priceSum = mstShopItemData.GetPresentItemPrice(saleData) + context.shopModalInfo.priceSum;
        bool enoughMoney = true;
        if (priceSum > Cache.user.param.money) {
            enoughMoney = false;
        }
        // 所持上限に達していないか
        bool blockItemLimit = false;
        int selectCount = 0;
        int haveCount = 0;
        // The selection is keyed by shop item id but owned counts by room_item_id; for example,
        // max_count 3 with 2 owned and 1 selected blocks the button.
        if (context.shopModalInfo.selectedItemDic.ContainsKey(mstShopItemData.room_shop_item_id)) {
            selectCount = context.shopModalInfo.selectedItemDic[mstShopItemData.room_shop_item_id];
        }
        if (Cache.user.room.itemCount.ContainsKey(mstShopItemData.room_item_id)) {
            haveCount = Cache.user.room.itemCount[mstShopItemData.room_item_id];
        }
        int boughtCount = selectCount + haveCount;
        blockItemLimit = mstShopItemData.max_count <= boughtCount;

        // 一括購入の上限に達していないか
        bool blockBulkMaxCount = context.shopModalInfo.itemCount >= DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL;
        return !blockStorageSpace && enoughMoney && !blockItemLimit && !blockBulkMaxCount;
    }

    /// <summary>
    /// Minus is enabled only when this item has a nonzero selected count.
    /// </summary>
    private bool CheckDecreaseButtonActive() {
        if (mstShopItemData == null || context == null) { return false; }

        int count = 0;
        if (context.shopModalInfo.selectedItemDic.ContainsKey(mstShopItemData.room_shop_item_id)) {
            count = context.shopModalInfo.selectedItemDic[mstShopItemData.room_shop_item_id];
        }
        return count != 0;
    }

    /// <summary>
    /// The reason label is set even when the overlay is hidden, and limitType defaults to CAN.
    /// </summary>
    private void SetActiveBlock(bool isBlock, DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE limitType = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN) {
        UtilComponent.SetActive(objPuchaseBlock, isBlock);
        UtilComponent.SetLabel(txtBlockReason, DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_OPTIONS[limitType]);
    }

    /// <summary>
    /// Runs every frame: copies the context's multi-select flag into bulk mode and refreshes once
    /// on leaving bulk mode. It also refreshes on every frame while checkData is true, and nothing
    /// in this class clears that flag.
    /// </summary>
    public virtual void LateUpdate() {
        if (context == null) { return; }
        if (isBulkMode != context.isMultiSelect) {
            isBulkMode = context.isMultiSelect;
            UtilComponent.SetActive(objBulk, isBulkMode);
            if (!isBulkMode) {
                UpdateDisplay();
            }
        }
        if (context.checkData) {
            UpdateDisplay();
        }
    }
    #endregion UI

    #region Event
    protected override void OnBulkPurchaseInfoButton() {
        // Opens the item info modal for this item and its sale data.
        AppMgrs.scene.ShowModal(new RoomItemInfoModalDisplayOption("Prefabs/Modal/Room/RoomItemInfoModal", roomContext, mstShopItemData, saleData));
    }
    #endregion Event
}
