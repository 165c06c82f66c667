/*
 * Shared state for room item views: a selection-mode flag, refresh flags, and either shop or
 * storage modal info, with each constructor setting only one of the two.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomItemContext {

    public bool isMultiSelect;
    public bool checkData;
    public bool isChecking;
    public RoomShopModalInfo shopModalInfo;
    public RoomStorageModalInfo storageModalInfo;

    public RoomItemContext(RoomShopModalInfo shopModalInfo) {
        this.shopModalInfo = shopModalInfo;
    }

    public RoomItemContext(RoomStorageModalInfo storageModalInfo) {
        this.storageModalInfo = storageModalInfo;
    }

    /// <summary>
    /// Total cost of the current shop selection, or 0 when this context was built for storage.
    /// </summary>
    public int bulkPurchasePrice { get { int result = 0; if (shopModalInfo != null) { result = shopModalInfo.priceSum; } return result; } }
}
