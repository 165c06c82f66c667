/*
 * Runs a chain of room storage modals: an item list, a sale confirmation, a server sell request
 * and a success screen. Each step builds a display option from a prefab path and button actions
 * and passes it to NextModal. The state field records the last step started, which lets
 * ReOpenModal return to the item list. The lazily created modalInfo carries the context and the
 * sale selections between modals.
 */
using System.Collections.Generic;

public class RoomStorageModalSelecter : RoomModalSelecterBase
{
    private enum State{ NONE, STORAGE_ITEM_SELECT, ENTRY_ITEM, SALE_ITEM_SELECT, SALE_CONFIRM }

    /// <summary>
    /// Starts at NONE; ReOpenModal does nothing for NONE, STORAGE_ITEM_SELECT and SALE_ITEM_SELECT.
    /// </summary>
    State state;

    RoomStorageModalInfo _modalInfo = null;
    /// <summary>
    /// Created on first access, so every modal in the chain shares one instance.
    /// </summary>
    public RoomStorageModalInfo modalInfo { 
        get { 
            if (_modalInfo == null)
            {
                _modalInfo = new RoomStorageModalInfo();
            }
            return _modalInfo;
        }
    }

    public override SELECT_TYPE selectType { get { return SELECT_TYPE.STORAGE; } }

    public void OnStorageItemButton(RoomContext context) 
    {
        // A null context returns before any state changes or a modal opens.
        if (context == null)
        {
            return;
        }

        // Stored on both the selecter and modalInfo, so the modals and the sell request use the
        // same context.
        this.context = context;
        modalInfo.context = context;

        OpenStorageItemModal();
    }

    void OpenStorageItemModal()
    {
        state = State.STORAGE_ITEM_SELECT;
        // Passes three callbacks: sale confirmation, entering one item, and multiple storage. It
        // also passes the current category ids so the list keeps its selection.
        RoomStorageItemModalDisplayOption modalDisplayOption = new RoomStorageItemModalDisplayOption("Prefabs/Modal/Room/Storage/RoomStorageItemModal", SetFurnitureConfirm, EntryStorageItem, OnFurnitureMultipleStorage, modalInfo, selectedCategoryId, selectedSubCategoryId);

        // DONE closes with no extra action, while CANCEL destroys the selecter.
        modalDisplayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.DONE, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, (ModalDisplayOption opt) => { }, true) },
            { BTN_TYPE.CANCEL, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) => { DestroySelecter();}, true) },
        };

        NextModal(modalDisplayOption);
    }

    void EntryStorageItem(RoomStorageItemModalDisplayOption storageItemMDO) 
    {
        state = State.ENTRY_ITEM;
        // Keeps the item's main category so the list reopens on the same category.
        selectedCategoryId = storageItemMDO.mainCategoryId;
        FurnitureEntry(storageItemMDO.modalInfo.setUserItem.user_room_item_id);
    }

    void OnFurnitureMultipleStorage(ModalDisplayOption closedModalDisplayOption)
    {
        // Multiple storage continues in the furniture manager, so the selecter is destroyed right
        // after starting it.
        context.furnitureManager.StartMultipleStorage();
        DestroySelecter();
    }

    public override void ReOpenModal()
    {
        switch (state)
        {
            case State.STORAGE_ITEM_SELECT: break;
            case State.ENTRY_ITEM: OpenStorageItemModal(); break;
            case State.SALE_CONFIRM: OpenStorageItemModal(); break;
        }
    }

    void SetFurnitureConfirm(ModalDisplayOption modalDispOpt)
    {
        state = State.SALE_CONFIRM;

        bool isRareItem = false;

        // isRareItem becomes true if any listed sale item is marked rare.
        foreach (UserRoomItemData item in modalInfo.saleFurnitureList)
        {
            if (item.mstItem.is_rare)
            {
                isRareItem = true;
            }
        }

        RoomStorageSaleFurnitureConfirmModalDisplayOption option = new RoomStorageSaleFurnitureConfirmModalDisplayOption("Prefabs/Modal/Room/Storage/RoomStorageSaleFurnitureConfirmModal", OnSaleBtn, modalInfo);

        // CANCEL goes through ReOpenModal, which reopens the item list because the state is
        // SALE_CONFIRM.
        option.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.CANCEL, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) => { ReOpenModal(); }, true) },
        };

        NextModal(option);
    }

    void OnSaleBtn(RoomStorageSaleFurnitureConfirmModalDisplayOption modalDispOpt)
    {
        AccessSellItem(modalInfo.saleFurnitureDic);
    }
    void AccessSellItem(Dictionary<long, int> saleFurnitureDic)
    {
        List<string> itemIdList = new List<string>();
        MstRoomItemData mstRoomItemData = null;
        List<UserRoomItemData> storageItemDataList = new List<UserRoomItemData>();

        // saleFurnitureDic maps a master item id to the number of units to sell. Ids are taken
        // from the end of the user's stored list for that item, so a count of 2 over a list of 5
        // picks indexes 4 and 3.
        foreach (KeyValuePair<long, int> item in saleFurnitureDic)
        {
            for (int i = 0; i < item.Value; i++)
            {
                mstRoomItemData = Cache.mst.room.item[item.Key];

                storageItemDataList = Cache.user.room.storageItem[mstRoomItemData.category_id][mstRoomItemData.sub_category_id][item.Key];

                itemIdList.Add(storageItemDataList[storageItemDataList.Count - (i + 1)].user_room_item_id.ToString());
            }
        }

        // All ids travel as one comma-separated string, such as "11,12".
        string user_room_item_ids = string.Join(",", itemIdList.ToArray());
        Dictionary<object, object> postData ;
        postData = new Dictionary<object, object>{
            { "user_room_item_ids", user_room_item_ids },
            { "room_id", -1 }
        };

        context.connecter.AccessSet("room/shop/sell_shop_item", postData, SoldSuccess, new string[] { "user_room_status", "user_room_item" } );
    }

    void SoldSuccess(ServerAccess access, AppData success)
    {
        // Refreshes the user's room data before the success modal opens.
        context.UpdateUserRoomData();

        ModalDisplayOption option = new RoomStorageModalDisplayOptionBase("Prefabs/Modal/Room/Storage/RoomStorageSaleFurnitureSuccessModal", modalInfo);

        option.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.DONE, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, (ModalDisplayOption opt) => { }, true) },
            { BTN_TYPE.CANCEL, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) => { DestroySelecter();}, true) }, 
        };

        // The total sale price goes into the option dictionary under price_sum for the success
        // modal.
        option.option["price_sum"] = modalInfo.priceSum;

        NextModal(option);
    }
}
