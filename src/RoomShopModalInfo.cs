/*
 * Holds a room shop's cart: selected counts keyed by shop item id, plus sale data, the room
 * context and flags used around purchase. The list, price and count properties are recomputed from
 * the dictionary on every read. Each id is looked up in the master table for shopId and skipped
 * when missing, so callers always see the current selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomShopModalInfo {
    public int shopId;
    public Dictionary<int, int> selectedItemDic = new Dictionary<int, int>(); // <ShopItemID, 個数>
    public Dictionary<int, int> soldItemCountDic = new Dictionary<int, int>(); // <ShopItemID, 販売済み>
    private List<MstRoomShopItemData> _selectedItemList;
    /// <summary>
    /// Builds a new list on every read and leaves out ids that are absent from the shop's master
    /// data.
    /// </summary>
    public List<MstRoomShopItemData> selectedItemList {
        get {
            _selectedItemList = new List<MstRoomShopItemData>();
            foreach (var item in selectedItemDic) {
                if (GetShopItemData(item.Key) == null) { continue; }
                _selectedItemList.Add(GetShopItemData(item.Key));
            }
            return _selectedItemList;
        }
    }
    public int isStoraged; // 購入したアイテム数。報酬表示で使います。
    public bool isContinue;
    public bool isBulkPurchase;
    private int _priceSum; // 購入時に集計することにしてるのでキャッシュがいっこだけ持ってる
    /// <summary>
    /// Sum of present price times count for each known item, using saleData; for example, 100×2
    /// plus 50×1 gives 250.
    /// </summary>
    public int priceSum {
        get {
            _priceSum = 0;
            foreach (var item in selectedItemDic) {
                if (GetShopItemData(item.Key) != null) {
                    _priceSum += GetShopItemData(item.Key).GetPresentItemPrice(saleData) * item.Value;
                }
            }
            return _priceSum;
        }
    }
    private int _itemCount; // 購入数の合計
    /// <summary>
    /// Total units selected, counting only ids known to the shop's master data.
    /// </summary>
    public int itemCount {
        get {
            _itemCount = 0;
            foreach (var item in selectedItemDic) {
                if (GetShopItemData(item.Key) != null) {
                    _itemCount += item.Value;
                }
            }
            return _itemCount;
        }
    }

    public Action callbackReOpen;
    public MstRoomSaleData saleData;
    public RoomContext context;

    /// <summary>
    /// Empties the whole cart as well as leaving bulk purchase.
    /// </summary>
    public void ResetBulkMode() {
        selectedItemDic.Clear();
        isBulkPurchase = false;
    }

    public MstRoomShopItemData GetShopItemData(int roomShopItemId) {
        if (!Cache.mst.room.roomShopItemDic[shopId].ContainsKey(roomShopItemId)) {
            return null;
        }
        return Cache.mst.room.roomShopItemDic[shopId][roomShopItemId];
    }

    /// <summary>
    /// セットしてあるショップアイテムから1件返す
    /// 報酬表示用
    /// </summary>
    /// <returns></returns>
    public MstRoomShopItemData GetShopItemData() {
        // Returns the first known id in the dictionary's enumeration order, which Dictionary does
        // not define, or null for an empty cart.
        MstRoomShopItemData shopItemData = null;
        foreach (var item in selectedItemDic) {
            if (!Cache.mst.room.roomShopItemDic[shopId].ContainsKey(item.Key)) {
                continue;
            }
            shopItemData = Cache.mst.room.roomShopItemDic[shopId][item.Key];
            break;
        }
        return shopItemData;
    }
}
