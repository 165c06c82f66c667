/*
 * Shows the room's background sprite and switches it between a previewed item and the one applied
 * before it. Prepare must run first: it stores the context, resets the item state, scales the
 * transform and gives the renderer its own material. SetBackground records a pending item and
 * keeps the replaced one in beforeItemData. Trial loads and shows the pending sprite, and Apply
 * runs Trial, then records storage and entry history and evicts the replaced item's cached
 * resources. The Entry region opens a content menu whose cancel, confirm and, for shop selection,
 * storage choices go through the selecter before ending in Apply.
 */
using static DEFINE_APP;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomBackground : ContentsBehaviour
{
    #region UnityComponents
    /// <summary>
    /// Filled lazily by the spriteRenderer getter.
    /// </summary>
    private SpriteRenderer _spriteRenderer = null;

    /// <summary>
    /// 2Dスプライトレンダラーコンポーネント
    /// </summary>
    public SpriteRenderer spriteRenderer
    {
        get
        {
            if (_spriteRenderer == null)
            {
                _spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            }
            return _spriteRenderer;
        }
    }
    #endregion // UnityComponents


    /// <summary>
    /// Set by Prepare; Trial, Apply and the Entry methods dereference it without a check.
    /// </summary>
    private RoomContext context = null;


    /// <summary>
    /// Created in Prepare and owned by this component, which destroys it in OnDestroy.
    /// </summary>
    private Material bgMaterial = null;


    /// <summary>
    /// Item shown before itemData last changed; Apply files it as storage and evicts its resources,
    /// and RevertItemData swaps it back in.
    /// </summary>
    private UserRoomItemData beforeItemData = null;


    /// <summary>
    /// True while itemData has changed but its sprite is not yet loaded; Trial consumes it.
    /// </summary>
    private bool isTrial = false;


    private RoomModalSelecterBase modalSelecter = null;


    private RoomContentMenu contentMenu = null;


    /// <summary>
    /// UserRoomItemData情報
    /// </summary>
    public UserRoomItemData itemData { get; private set; }


    /// <summary>
    /// 破棄
    /// </summary>
    public override void OnDestroy()
    {
        if (bgMaterial != null)
        {
            // Materials made with new Material are not freed along with the GameObject, so this
            // one is destroyed explicitly.
            Destroy(bgMaterial);
        }
    }


    /// <summary>
    /// 配置の準備
    /// </summary>
    public void Prepare(RoomContext context)
    {
        this.context = context;

        itemData = null;
        beforeItemData = null;
        isTrial = false;

        float scale = this.context.displayScale.background;
        transform.SetLocalScale(scale, scale, scale);

        bgMaterial = new Material(Shader.Find("Room/RoomBackground"));
        spriteRenderer.material = bgMaterial;
    }


    /// <summary>
    /// 背景画像を設定する
    /// </summary>
    /// <param name="itemData">アイテムデータ</param>
    public void SetBackground(UserRoomItemData itemData)
    {
        // Cleared first, so a null item or an unchanged id leaves no pending trial.
        isTrial = false;

        if (itemData == null)
        {
            return;
        }

        // With no current item, or a non-positive id, the new item is adopted and beforeItemData
        // is left as it is, which is null after Prepare, so Apply records no swap.
        if (this.itemData == null || this.itemData.user_room_item_id <= 0)
        {
            this.itemData = itemData;
            isTrial = true;
            return;
        }

        // Example: current id 12 and new id 15 give beforeItemData 12, itemData 15 and a pending
        // trial. The same id changes nothing.
        if (this.itemData.user_room_item_id != itemData.user_room_item_id)
        {
            this.beforeItemData = this.itemData;
            this.itemData = itemData;
            isTrial = true;
        }
    }


    /// <summary>
    /// Invokes onEnded immediately when nothing is pending; otherwise it invokes it after the asset
    /// bundle is preloaded and the sprite is swapped.
    /// </summary>
    public void Trial(Action onEnded = null)
    {
        if (isTrial == false || itemData == null)
        {
            ExecuteCallBack(onEnded);
            return;
        }

        // Cleared before the asynchronous load, so a repeated call during loading does not start a
        // second one.
        isTrial = false;

        // One bundle key per item. For example, room_item_id 301 gives "room/301.unity3d".
        List<string> resourceKeys = new List<string>
        {
            string.Format("room/{0}.unity3d", itemData.room_item_id)
        };

        RoomResourcesPreload.instance.Set(resourceKeys, () =>
        {
            // itemData is read when the callback runs, not when Trial was called.
            string itemId = itemData.room_item_id.ToString();
            spriteRenderer.sprite = RoomResourcesCache.instance.GetSprite(itemId, "background");
            // For example, user id 88 and item 301 give the name "Background_88_301".
            gameObject.name = "Background_" + itemData.user_room_item_id + "_" + itemId;
            ExecuteCallBack(onEnded);
        }, context.isLaunched);
    }


    public void Apply(Action onEnded = null)
    {
        Trial(() =>
        {
            // A swap is recorded only when both items exist and their ids differ: the previous
            // item goes to storage and the new one to entry.
            if (itemData != null && beforeItemData != null && itemData.user_room_item_id != beforeItemData.user_room_item_id)
            {
                context.history.Add(beforeItemData.user_room_item_id, ROOM.HISTOTY_TYPE.STORAGE);
                context.history.Add(itemData.user_room_item_id, ROOM.HISTOTY_TYPE.ENTRY);
            }

            if (beforeItemData != null)
            {
                RoomResourcesCache.instance.Remove(beforeItemData.room_item_id.ToString(), true);
            }

            // Cleared so that a later Apply does not repeat the history entries or the cache
            // removal.
            beforeItemData = null;
            ExecuteCallBack(onEnded);
        });
    }


    /// <summary>
    /// Swaps the current and previous items and marks a trial. After Apply, the previous sprite is
    /// reloaded and the rejected item is filed as storage with its resources evicted. Nothing
    /// happens when there is no previous item.
    /// </summary>
    private void RevertItemData()
    {
        if (beforeItemData != null)
        {
            var temp = itemData;
            itemData = beforeItemData;
            beforeItemData = temp;
            isTrial = true;
        }
    }


    private void ExecuteCallBack(Action target)
    {
        if (target != null)
        {
            target();
        }
    }



    #region Entry
    /// <summary>
    /// エントリー登録
    /// </summary>
    /// <param name="entryItem">登録するアイテム</param>
    public void Entry(UserRoomItemData entryItem, RoomModalSelecterBase selecter)
    {
        // Kept for the menu handlers and cleared by EntryEnded.
        modalSelecter = selecter;

        SetBackground(entryItem);
        Trial(null);

        // The side menu and furniture raycasts stay off while the entry menu is open; EntryEnded
        // turns them back on.
        context.sideMenu.SetActive(false);
        context.sideMenu.SetActiveClippingButton(true);
        context.furnitureManager.SetRaycastTarget(false, null);

        OpenEntryMenu();
    }


    private void OpenEntryMenu()
    {
        List<RoomContentMenuItem> itemList = new List<RoomContentMenuItem>();
        itemList.Add(new RoomContentMenuItem(ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 10, OnEntryCancel));
        itemList.Add(new RoomContentMenuItem(ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, 30, OnEntryConfirm));

        if (modalSelecter != null)
        {
            // Storage selection adds nothing. Shop selection adds a storage choice, and a null
            // selecter leaves only cancel and confirm.
            switch (modalSelecter.selectType)
            {
                case RoomModalSelecterBase.SELECT_TYPE.STORAGE:
                    break;
                case RoomModalSelecterBase.SELECT_TYPE.SHOP:
                    itemList.Add(new RoomContentMenuItem(ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, 20, OnEntryStorage));
                    break;
            }
        }

        // Uses itemData.mstItem.name as the title, so itemData must be set at this point.
        contentMenu = context.OpenContentMenu(itemList, itemData.mstItem.name, true);
    }


    private void EntryEnded()
    {
        modalSelecter = null;

        // Nulled after closing, so a second call does not close the menu again.
        if (contentMenu != null)
        {
            contentMenu.Close();
            contentMenu = null;
        }

        context.sideMenu.SetActive(true);
        context.furnitureManager.SetRaycastTarget(true, null);
    }


    private void EntryConfirm(long userItemId)
    {
        itemData = Cache.user.room.item[userItemId];
        EntryConfirm();
    }


    private void EntryConfirm()
    {
        // Entry has already run Trial, so normally nothing is pending and Apply's history callback
        // runs synchronously, before UpdateUserRoomData.
        Apply();
        context.UpdateUserRoomData();
        EntryEnded();
    }


    private void EntryStorage()
    {
        // After the revert a trial is pending, so Apply's callback waits for the previous sprite
        // to load, while EntryEnded runs at once.
        RevertItemData();
        Apply();
        EntryEnded();
    }


    private void EntryCancel()
    {
        // Reopens the menu and keeps the current preview.
        OpenEntryMenu();
    }


    private void EntryFailed()
    {
        EntryStorage();
    }


    private bool OnEntryConfirm()
    {
        // Storage selection destroys the selecter and confirms at once. Shop selection hands
        // confirm, cancel and failure callbacks to the shop selecter.
        switch (modalSelecter.selectType)
        {
            case RoomModalSelecterBase.SELECT_TYPE.STORAGE:
                var selecterA = modalSelecter as RoomStorageModalSelecter;
                selecterA.DestroySelecter();
                EntryConfirm();
                break;
            case RoomModalSelecterBase.SELECT_TYPE.SHOP:
                var selecter = modalSelecter as RoomShopModalSelecter;
                selecter.SetFurnitureConfirm(EntryConfirm, EntryCancel, EntryFailed, itemData);
                break;
        }
        return true;
    }


    private bool OnEntryStorage()
    {
        switch (modalSelecter.selectType)
        {
            // Only shop selection acts; other types return true without doing anything.
            case RoomModalSelecterBase.SELECT_TYPE.SHOP:
                var selecter = modalSelecter as RoomShopModalSelecter;
                selecter.PutStorageConfirm(EntryStorage, EntryCancel, EntryFailed);
                break;
        }
        return true;
    }


    private bool OnEntryCancel()
    {
        modalSelecter.ReOpenModal();
        EntryFailed();
        return true;
    }


    private bool OnEntrySerialConfirm()
    {
        // Copied first, because EntryConfirm calls EntryEnded, which clears modalSelecter.
        var tempSelecter = modalSelecter;
        EntryConfirm();
        tempSelecter.ReOpenModal();
        return true;
    }
    #endregion // Entry


}
