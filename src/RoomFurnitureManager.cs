/*
 * Owns the placed furniture objects of a room and coordinates selection, moving, single storage
 * and bulk storage. CreatePlaneAndBackground applies floor, wall and background entries from the
 * cached user room data. CreateItems instantiates furniture in y order and stores floor items
 * whose height no longer fits the grid. Hold and Release bracket a single-item edit, toggling the
 * side menu, job objects, grids and raycast targets. The multiple-select path gathers items in
 * selectItemList and, in storage mode, stores whole relation trees. Prepare must be called first,
 * because it sets the context and creates the lists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

public class RoomFurnitureManager : ContentsBehaviour
{
    private RoomContext context;

    private RoomContentMenu contentMenu;

    /// <summary>
    /// Last value applied by SetRaycastTarget; it does not change while the raycast lock is on.
    /// </summary>
    public bool isEnabledRaycast { get; private set; }
    /// <summary>
    /// Set when Hold is called with onlyRaycast; while true, SetRaycastTarget does nothing, and
    /// only Release clears it.
    /// </summary>
    private bool isLockRaycast;

    /// <summary>
    /// Filled by CollectMultipleStorageTargets in post-order, so each branch's items come before
    /// the item that holds them.
    /// </summary>
    private List<RoomFurnitureBase> storageTargets;

    /// <summary>
    /// Furniture currently placed and managed; Storage removes entries and CreateItems rebuilds the
    /// list.
    /// </summary>
    public List<RoomFurnitureBase> itemList { get; private set; }

    /// <summary>
    /// The single held item between Hold and Release; null when nothing is held.
    /// </summary>
    public RoomFurnitureBase selectItem { get; private set; }

    public List<RoomFurnitureBase> selectItemList { get; private set; }

    /// <summary>
    /// Set by StartMultipleStorage and cleared by EndMultipleStorage; while true, Storage leaves
    /// the user room data update to EndMultipleStorage.
    /// </summary>
    public bool isMultipleStorageMode { get; private set; }

    public bool isSelectItem
    {
        get { return this.selectItem != null; }
    }

    public bool isItemMoving
    {
        get
        {
            if (!this.isSelectItem) {
                return false;
            }

            return this.selectItem.isMoving;
        }
    }

    private RoomFurnitureNgIconIndicator _ngIcon;
    /// <summary>
    /// Created through the indicator manager on first access and reused afterwards.
    /// </summary>
    public RoomFurnitureNgIconIndicator ngIcon
    {
        get
        {
            if (_ngIcon == null) {
                _ngIcon = context.indicatorManager.Create<RoomFurnitureNgIconIndicator>(DEFINE_APP.ROOM.INDICATOR.NG_ICON);
            }

            return _ngIcon;
        }
    }

    /// <summary>
    /// Resets all state; the other methods rely on the context and lists set here.
    /// </summary>
    public void Prepare(RoomContext context)
    {
        this.context = context;
        this.contentMenu = null;

        this.itemList = new List<RoomFurnitureBase>();
        this.selectItemList = new List<RoomFurnitureBase>();

        this.storageTargets = new List<RoomFurnitureBase>();

        this.isLockRaycast = false;

        this.selectItem = null;
    }

    /// <summary>
    /// Stored items are skipped. The plane manager applies only inside the background's Apply
    /// callback, and onCreated is passed on to the plane manager.
    /// </summary>
    public void CreatePlaneAndBackground(Action onCreated = null)
    {
        // プレーンを作成
        var userRoomItems = new List<UserRoomItemData>(Cache.user.room.item.Values);
        for (int i = 0; i < userRoomItems.Count; i++) {
            if (!userRoomItems[i].is_storaged) {
                switch (userRoomItems[i].mstItem.contentType) {
                    case DEFINE_APP.ROOM.CONTENT_TYPE.PLANE_FLOOR: this.context.planeManager.SetFloor(userRoomItems[i]); break;
                    case DEFINE_APP.ROOM.CONTENT_TYPE.PLANE_WALL: this.context.planeManager.SetWall(userRoomItems[i]); break;
                    case DEFINE_APP.ROOM.CONTENT_TYPE.ROOM_BACKGROUND: this.context.background.SetBackground(userRoomItems[i]); break;
                }
            }
        }

        this.context.background.Apply(() => {
            this.context.planeManager.Apply(onCreated);
        });
    }

    public void CreateItems(Action<List<UserRoomItemData>> onPrepared = null)
    {
        // アイテムを作成
        if (this.itemList != null && this.itemList.Count >= 1) {
            // Before rebuilding, existing furniture is unlinked from the grid, deleted and its
            // cached resource removed; then the children are destroyed and unused assets unloaded.
            for (int i = 0; i < this.itemList.Count; i++) {
                RoomResourcesCache.instance.Remove(itemList[i].itemData.room_item_id.ToString(), false);
                this.itemList[i].LinkToGrid(false);
                this.itemList[i].OnDelete();
            }

            UtilComponent.DestroyChildren(this.gameObject);

            Resources.UnloadUnusedAssets();
        }
        this.itemList.Clear();

        var userRoomItems = new List<UserRoomItemData>(Cache.user.room.item.Values);

        var banishList = new List<UserRoomItemData>();

		// Items are created in ascending y order; List.Sort is unstable, so items with equal y
		// have no fixed order.
		userRoomItems.Sort( (a,b) =>
		{
			if(a.y ==b.y ){	return 0;	}
			else if( a.y > b.y ){	return 1;	}
			else { return -1; }
		});

		for ( int i = 0; i < userRoomItems.Count; i++) {
            if ( !userRoomItems[i].is_storaged &&
				RoomUtility.IsFurniture(userRoomItems[i].mstItem.contentType)) {
                RoomFurnitureBase item = CreateItem(userRoomItems[i]);
                // Furniture without a prefab path comes back null and is skipped.
                if (item == null) {
                    continue;
                }

                this.AddManageItem(item);

                // For the owner, each floor item is unlinked before its proper height is measured
                // and then linked again, so the height is measured without the item's own grid
                // link.
                if (this.context.isOwner && RoomUtility.IsFurnitureFloor(item)) {
                    item.LinkToGrid(false);
                    int properHeight = this.context.gridFloorManager.GetProperHeight(item);
                    item.LinkToGrid(true);

                    bool canPlacement = false;

                    // Placement is valid at exactly the proper height, or for border furniture at
                    // or above it; with proper height 2, y 2 passes for any item and y 3 only for
                    // border items.
                    canPlacement |= (item.cell.y == properHeight);
                    canPlacement |= (RoomUtility.IsFurnitureBorder(item) && !(item.cell.y < properHeight));

                    if (!canPlacement) {
                        banishList.Add(userRoomItems[i]);
                        // A failing item is stored during the load and reported to onPrepared
                        // through banishList.
                        this.Storage(item);
                    }
                }
            }
        }

        // Items load only after all are created and misplaced ones stored; each floor item is then
        // reported to the job object manager.
        for (int i = 0; i < this.itemList.Count; i++) {
            this.itemList[i].Load();

            if (RoomUtility.IsFurnitureFloor(this.itemList[i])) {
                context.jobObjectManager.OnFurnitureMoved(itemList[i], true);
            }
        }

        if (onPrepared != null) {
            onPrepared(banishList);
        }
    }

    /// <summary>
    /// Ignores null and items already managed.
    /// </summary>
    public void AddManageItem(RoomFurnitureBase item)
    {
        if (item != null && !itemList.Contains(item)) {
            itemList.Add(item);
        }
    }

    public void Entry(long itemId, RoomModalSelecterBase selecter)
    {
        UserRoomItemData itemData;

        if (selecter.selectType == RoomModalSelecterBase.SELECT_TYPE.STORAGE) {
            // In storage mode the existing cached data is reused, so the id must be present or the
            // indexer throws KeyNotFoundException; other selecters build new data from the id.
            itemData = Cache.user.room.item[itemId];
        }
        else {
            itemData = new UserRoomItemData(itemId);
        }

        switch (itemData.mstItem.contentType) {
            case DEFINE_APP.ROOM.CONTENT_TYPE.PLANE_FLOOR: this.context.planeManager.Entry(itemData, selecter); break;
            case DEFINE_APP.ROOM.CONTENT_TYPE.PLANE_WALL: this.context.planeManager.Entry(itemData, selecter); break;
            case DEFINE_APP.ROOM.CONTENT_TYPE.ROOM_BACKGROUND: this.context.background.Entry(itemData, selecter); break;
            default:
                // CreateItem may return null when there is no prefab path, and then nothing is
                // entered.
                RoomFurnitureBase furniture = this.CreateItem(itemData);
                if (furniture == null) {
                    break;
                }
                // Entered furniture is loaded and entered here but not added to itemList.
                furniture.Load();
                furniture.OnEntry(selecter);
                break;
        }
    }

    /// <summary>
    /// Counts placed items that share a master item id, so three copies of one chair give 3.
    /// </summary>
    public int GetSamePlacementItemCount(long itemId)
    {
        int result = 0;
        for (int i = 0; i < this.itemList.Count; i++) {
            if (this.itemList[i].itemData.room_item_id == itemId) {
                result += 1;
            }
        }
        return result;
    }

    /// <summary>
    /// Refused during multiple select or while the held item is moving; holding a different item
    /// deselects the current one first. Returns true when the item becomes held.
    /// </summary>
    public bool Hold(RoomFurnitureBase item, bool onlyRaycast)
    {
        if (context.isMultipleSelect) {
            return false;
        }

        if (isSelectItem) {
            if (this.selectItem.isMoving) {
                return false;
            }

            if (!object.ReferenceEquals(this.selectItem, item)) {
                this.Deselect();
            }
        }

        this.selectItem = item;

        // With onlyRaycast, the other items stop receiving raycasts, and the lock keeps later
        // SetRaycastTarget calls from undoing this until Release.
        if (onlyRaycast) {
            this.SetRaycastTarget(false, this.selectItem);
            this.isLockRaycast = true;
        }

        context.sideMenu.SetActive(false);
        context.jobObjectManager.SetDisplay(false);

        this.AppearGrid();

        return true;
    }

    /// <summary>
    /// The lock is cleared before raycasts are restored, and selectItem is cleared last because
    /// HideGrid and OnFurnitureMoved still read it.
    /// </summary>
    public void Release()
    {
        this.isLockRaycast = false;

        this.SetRaycastTarget(true);

        context.sideMenu.SetActive(true);
        context.jobObjectManager.SetDisplay(true);

        this.HideGrid();

        this.ngIcon.Set(null);
        this.ngIcon.SetActive(false);

        context.jobObjectManager.OnFurnitureMoved(selectItem, false);

        this.selectItem = null;
    }

    /// <summary>
    /// Does nothing when nothing is held or the held item is moving; it only notifies the item, and
    /// selectItem stays set until Release.
    /// </summary>
    public void Deselect()
    {
        if (!this.isSelectItem) {
            return ;
        }

        if (this.selectItem.isMoving) {
            return;
        }

        this.selectItem.OnDeselect();
    }

    /// <summary>
    /// Forwarded only while the held item is in move mode.
    /// </summary>
    public void Alignment(Vector2 pos, bool isIgnoreOutside)
    {
        if (this.isItemMoving) {
            this.selectItem.Alignment(pos, isIgnoreOutside);
        }
    }

    /// <summary>
    /// Removes the item from management, lets it store itself and destroys its GameObject; a held
    /// item is released too, even when it is a different item.
    /// </summary>
    public void Storage(RoomFurnitureBase target)
    {
        if (this.itemList.Contains(target)) {
            this.itemList.Remove(target);
        }

        target.OnStorage();

        Destroy(target.gameObject);

        if (this.isSelectItem) {
            this.Release();
        }

        // In bulk storage the room data is updated once by EndMultipleStorage instead of after
        // each item.
        if (!isMultipleStorageMode) {
            context.UpdateUserRoomData();
        }
    }

    /// <summary>
    /// Disabling skips relation targets and then re-enables the ignore item; enabling turns every
    /// managed item back on.
    /// </summary>
    public void SetRaycastTarget(bool isEnabled, RoomFurnitureBase ignore = null)
    {
        if (this.isLockRaycast) {
            return;
        }

        if (isEnabled) {
            for (int i = 0; i < this.itemList.Count; i++) {
                this.itemList[i].SetRaycastTarget(true);
            }
        }
        else {
            for (int i = 0; i < this.itemList.Count; i++) {
                if (!this.itemList[i].isRelationTarget) {
                    this.itemList[i].SetRaycastTarget(false);
                }
            }

            if (ignore != null) {
                ignore.SetRaycastTarget(true);
            }
        }

        this.isEnabledRaycast = isEnabled;
    }

    /// <summary>
    /// Counts the empty floor cells the item's rectangle would newly take; with 40 used, 3 new
    /// cells and a limit of 42, the total 43 &gt; 42 reports over the limit. Non-floor items never
    /// reach the limit.
    /// </summary>
    public bool IsItemPlacementLimit(RoomFurnitureBase selectItem)
    {
        bool result = false;

        if (RoomUtility.IsFurnitureFloor(selectItem)) {
            int count = 0;
            List<RoomGridBase> grids = selectItem.GetGridsFromRect(false);
            for (int i = 0; i < grids.Count; i++) {
                if (grids[i].IsEmpty() && grids[i] is RoomGridFloor) {
                    count += 1;
                }
            }
            int tempUseGridCount = context.gridFloorManager.useGridCount + count;
            result = tempUseGridCount > context.gridFloorManager.useGridLimit;
        }

        return result;
    }

    /// <summary>
    /// Visitors never see grids. Floor items show the floor grid at their own height, and wall
    /// items show the wall grid.
    /// </summary>
    private void AppearGrid()
    {
        if (!context.isOwner ) {
            return ;
        }

        if (RoomUtility.IsFurnitureFloor(selectItem)) {
            context.gridFloorManager.SetActive(true);
            context.gridFloorManager.SetHeight(selectItem.cell.y);
        }

        if (RoomUtility.IsFurnitureWall(selectItem)) {
            context.gridWallManager.SetActive(true);
        }

        this.context.sideMenu.UpdateClipping();
    }

    /// <summary>
    /// Commits the grid for the held item's type; both grids stay visible while clipping mode is
    /// on.
    /// </summary>
    private void HideGrid()
    {
        if (RoomUtility.IsFurnitureFloor(selectItem)) {
            context.gridFloorManager.Commit();
            context.gridFloorManager.SetHeight(0);
        }

        if (RoomUtility.IsFurnitureWall(selectItem)) {
            context.gridWallManager.Commit();
        }

        if (!this.context.sideMenu.isClippingMode) {
            context.gridFloorManager.SetActive(false);
            context.gridWallManager.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null when the master item has no prefab path; otherwise the prefab is loaded under
    /// this object, prepared and shown.
    /// </summary>
    private RoomFurnitureBase CreateItem(UserRoomItemData itemData)
    {
        RoomFurnitureBase instance = null;

        MstRoomItemData itemMst = itemData.mstItem;

        string prefabPath = DEFINE_PREFAB.PARTS.ROOM.GetFurniturePrefabPath(itemMst.contentType, itemMst.custom_name);
        if (!string.IsNullOrEmpty(prefabPath)) {
            instance = PrefabBehaviour.Load<RoomFurnitureBase>(prefabPath, this.transform);
            instance.Prepare(context, itemData);
            instance.Show();
        }

        return instance;
    }

    /// <summary>
    /// Each selected item counts its relationTree.count, or 1 without a tree; one item with count 3
    /// plus one without a tree gives 4. With an empty list, the held item alone is counted.
    /// </summary>
    private int GetSelectItemCount()
    {
        int count = 0;
        RoomFurnitureBase item = null;

        if (selectItemList.Count >= 1) {
            for (int i = 0; i < selectItemList.Count; i++) {
                item = selectItemList[i];
                count += (item.relationTree != null)? item.relationTree.count : 1;
            }
        }
        else if (selectItem != null) {
            item = selectItem;
            count = (item.relationTree != null)? item.relationTree.count : 1;
        }

        return count;
    }

    /// <summary>
    /// The held item is deselected, then selected again after the mode switch, so its OnSelect runs
    /// in multiple-select mode.
    /// </summary>
    private void StartMultipleSelect()
    {
        RoomFurnitureBase item = this.selectItem;
        this.Deselect();

        context.isMultipleSelect = true;
        this.selectItemList.Clear();
        
        context.sideMenu.SetActive(false);
        context.sideMenu.SetActiveClippingButton(true);
        context.jobObjectManager.SetDisplay(false);

        if (item != null) {
            item.OnSelect();
        }
    }

    /// <summary>
    /// Closes and forgets the content menu if one is open.
    /// </summary>
    private void EndMultipleSelect()
    {
        context.isMultipleSelect = false;
        context.sideMenu.SetActive(true);
        context.jobObjectManager.SetDisplay(true);

        this.selectItemList.Clear();

        if (this.contentMenu != null) {
            this.contentMenu.Close();
            this.contentMenu = null;
        }
    }

    /// <summary>
    /// Adds only while multiple select is on, ignoring null and duplicates.
    /// </summary>
    public void AddMultipleSelectItem(RoomFurnitureBase item)
    {
        bool isValid = true;
        isValid &= context.isMultipleSelect;
        isValid &= item != null;
        isValid &= !this.selectItemList.Contains(item);

        if (isValid) {
            this.selectItemList.Add(item);
        }
    }

    public void RemoveMultipleSelectItem(RoomFurnitureBase item)
    {
        bool isValid = true;
        isValid &= context.isMultipleSelect;
        isValid &= item != null;
        isValid &= this.selectItemList.Contains(item);

        if (isValid) {
            this.selectItemList.Remove(item);
        }
    }

    public void OnUpdateMultipleSelectState()
    {
        if (isMultipleStorageMode) {
            UpdateMultipleStorageState();
        }
    }

    /// <summary>
    /// Returns true to close the menu when multiple select is already off. Otherwise it reselects
    /// all wall and border items and floor items at height 0, then returns false to keep the menu
    /// open.
    /// </summary>
    public bool OnMultipleSelectAll()
    {
        if (!context.isMultipleSelect) {
            // 閉じる
            return true;
        }

        for (int i = selectItemList.Count - 1; i >= 0; i--) {
            this.selectItemList[i].MultipleDeselect();
        }

        selectItemList.Clear();

        RoomFurnitureBase item;
        for (int i = 0; i < this.itemList.Count; i++) {
            item = this.itemList[i];
            if (RoomUtility.IsFurnitureBorder(item) ||
                RoomUtility.IsFurnitureWall(item)) {
                item.MultipleSelect();
            }
            else if(RoomUtility.IsFurnitureFloor(item) && item.cell.y == 0)
            {
                item.MultipleSelect();
            }
            else {
                //「収納できない家具の中から、床高さを１以上に持つ家具」もここに入る
            }
        }

        // In storage mode, a selected item is deselected again when its own master or any node in
        // its relation tree cannot be stored.
        if(isMultipleStorageMode)
        {
            bool isIgnore;

            for (int i = selectItemList.Count -1; i >= 0; i--) {
                item = selectItemList[i];
                isIgnore = item.itemData.mstItem.is_not_storageable;
                if (item.relationTree != null && isIgnore == false) {
                    item.relationTree.PostOrder((targetItem) => {
                        isIgnore |= targetItem.itemData.mstItem.is_not_storageable;
                    });
                }

                if (isIgnore) {
                    selectItemList[i].MultipleDeselect();
                }
            }
        }

        OnUpdateMultipleSelectState();

        // 閉じない
        return false;
    }

    /// <summary>
    /// Enters multiple select, opens a menu with cancel, store and select-all entries, and shows
    /// the first count.
    /// </summary>
    public void StartMultipleStorage()
    {
        this.StartMultipleSelect();

        isMultipleStorageMode = true;

        var menuItems = new List<RoomContentMenuItem>();
        menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 10, this.OnMultipleStorageCancel));
        menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, 20, this.OnMultipleStorageOk));
        menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.SELECT, 30, this.OnMultipleSelectAll));

        contentMenu = context.OpenContentMenu(menuItems, "まとめて収納", false);

        UpdateMultipleStorageState();
    }

    /// <summary>
    /// The room data is updated here once all storage is done.
    /// </summary>
    public void EndMultipleStorage()
    {
        this.EndMultipleSelect();

        isMultipleStorageMode = false;

        storageTargets.Clear();
        context.UpdateUserRoomData();
    }

    /// <summary>
    /// Targets for every selected item are collected before deselection and storage; the reported
    /// count is the number of collected targets, children included.
    /// </summary>
    private bool OnMultipleStorageOk()
    {
        for (int i = selectItemList.Count - 1; i >= 0; i--) {
            CollectMultipleStorageTargets(selectItemList[i]);
        }

        for (int i = selectItemList.Count - 1; i >= 0; i--) {
            this.selectItemList[i].MultipleDeselect();
        }

        if(context.sideMenu.isClippingMode)
        {
            context.sideMenu.RefreshClipping();
        }

        int storageCount = storageTargets.Count;

        // 子から削除する
        for (int i = storageCount - 1; i >= 0; i--) {
            this.Storage(storageTargets[i]);
        }

        context.PopOkModal("まとめて収納", string.Format("{0}件の家具を収納しました。", storageCount));

        this.EndMultipleStorage();

        return true;
    }

    private bool OnMultipleStorageCancel()
    {
        for (int i = selectItemList.Count - 1; i >= 0; i--) {
            this.selectItemList[i].MultipleDeselect();
        }

        this.EndMultipleStorage();

        return true;
    }

    /// <summary>
    /// Shows stored plus selected against box capacity; 18 stored, 5 selected and 20 boxes shows 23
    /// / 20 in red. Storing is enabled only when not over, nothing unstorable is included and at
    /// least one item is selected.
    /// </summary>
    private void UpdateMultipleStorageState()
    {
        int tempCount = context.storageCount + GetSelectItemCount();
        int maxCount = Cache.user.room.status.boxCount;
        bool isOver = tempCount > maxCount;

        bool isRemain = false;
        for (int i = 0; i < selectItemList.Count; i++) {
            isRemain |= selectItemList[i].itemData.mstItem.is_not_storageable;
            if (selectItemList[i].relationTree != null) {
                selectItemList[i].relationTree.PostOrder((item) =>{
                    isRemain |= item.itemData.mstItem.is_not_storageable;
                });
            }
        }

        string detailText = string.Empty;
        detailText += (isOver)? "<color=#ff2842>" : string.Empty;
        detailText += tempCount;              // 収納後の収納数
        detailText += (isOver)? "</color>" : string.Empty;
        detailText  += " / ";
        detailText  += maxCount;              // 収納数最大値
        if (isRemain) {
            // 収納出来ない家具
            detailText += string.Concat("\n<color=#ff2842>", "収納できない家具が含まれています", "</color>");
        }
        contentMenu.SetDetailText(detailText);

        bool isEnabled = true;
        isEnabled &= !isOver;
        isEnabled &= !isRemain;
        isEnabled &= (selectItemList.Count < 1) ? false : true;
        contentMenu.SetEnabledItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, isEnabled);
    }

    // rootItemを削除する前に、削除対象のアイテムを全てstorageTargetsへ格納する
    private void CollectMultipleStorageTargets(RoomFurnitureBase rootItem)
    {
        // A root is queued only when it and all its branches can be stored; storable branches are
        // still queued when the root is not.
        bool isExec = true;

        if (rootItem.relationTree != null) {
            for (int i = 0; i < rootItem.relationTree.branches.Count; i++) {
                isExec &= CollectMultipleStorageTargets(rootItem.relationTree.branches[i]);
            }
        }

        // この家具自身を収納できるか
        isExec &= !rootItem.itemData.mstItem.is_not_storageable;

        if (isExec) {
            storageTargets.Add(rootItem);
        }
    }

    // node以下に収納できない家具が存在するかチェック
    private bool CollectMultipleStorageTargets(RoomFurnitureRelationNode node)
    {
        // Returns false when this node or anything below it cannot be stored; every storable
        // subtree is still queued, deepest items first.
        bool isExec = true;

        for (int i = 0; i < node.branches.Count; i++) {
            isExec &= CollectMultipleStorageTargets(node.branches[i]);
        }

        // この家具自身を収納できるか
        isExec &= !node.node.itemData.mstItem.is_not_storageable;

        if (isExec) {
            storageTargets.Add(node.node);
        }

        return isExec;
    }

    /// <summary>
    /// Toggled by OnShowItemShape and applied to every placed item.
    /// </summary>
    public bool isShowColliderLine
    {
        get; private set;
    }

    /// <summary>
    /// Returns the new state after flipping it.
    /// </summary>
    public bool OnShowItemShape()
    {
        this.isShowColliderLine = !this.isShowColliderLine;

        for (int i = 0; i < this.itemList.Count; i++) {
            this.itemList[i].ShowColliderLine(this.isShowColliderLine);
        }

        return this.isShowColliderLine;
    }

    /// <summary>
    /// Ends any bulk storage, deselects the held item, then stores every item from the end of the
    /// list so that removals do not shift entries not yet visited.
    /// </summary>
    public void StorageAll()
    {
        if (context.isMultipleSelect) {
            this.EndMultipleStorage();
        }

        if (this.isSelectItem) {
            this.Deselect();
        }

        if (this.itemList != null && this.itemList.Count >= 1) {
            for (int i = this.itemList.Count - 1; i >= 0; i--) {
                this.Storage(this.itemList[i]);
            }
        }
    }
}
