/*
 * Handles floor furniture: it snaps an item to the floor grid, builds its footprint rect for its
 * direction type, supplies context menus, spreads selection to items linked through a relation
 * tree, and plays the avatar and item animations of an interaction. Placement flows from Alignment
 * to an active grid, then to UpdateRect, which also rebuilds action points when the master has an
 * action range for the item. OnUpdateFloorGrid then checks the height against the grid and turns
 * the result into highlight colours, the NG icon and whether the confirm items are enabled. For an
 * interaction, OnActionWithAvatar sends the avatar to a free action point. PlayActionWithAvatar
 * then picks clips and stores the item clip in itemAnimationClip, which PlayItemAnimation starts
 * when the avatar animation begins and OnActionEnded rewinds.
 */
using UnityEngine;
using System.Collections.Generic;
using static DEFINE_APP.ROOM;
using static DEFINE_PREFAB;

/// <summary>
/// Floor-grid behaviour shared by single floor furniture and groups, and also the handler for
/// avatar interactions with the item.
/// </summary>
public class RoomFurnitureFloorBase : RoomFurnitureBase, IActionWithAvatar {
    //============================================================
    //■ 変数
    //============================================================
    private AnimationClip itemAnimationClip;

    //============================================================
    //■ public 関数
    //============================================================
    //============================================================
    //● Setter/Getter
    //============================================================
    public override bool isEnabledRelation {
        get {
            // Only items whose master height is 1 or more can take part in relations; height 0
            // returns false.
            return this.itemData.mstItem.height >= 1;
        }
    }

    //============================================================
    //● are
    //============================================================
    //------------------------------------------------------------
    //  初期化処理（Prepareの中から呼び出し）
    //------------------------------------------------------------
    protected override void InitializeItem() {
        base.InitializeItem();

        // Grouped sub-items take width and depth straight from their sub-item master and skip
        // direction setup, because the group sets their direction in its layout.
        if (!this.itemData.isGrouped) {
            base.SetDirection(this.itemData.item_direction);

            // The list is created only when the action-range master has an entry for this item;
            // UpdateRect tests it for null, so UpdateActionPoint, which indexes that dictionary
            // directly, only runs for items that have one.
            if (Cache.mst.room.actionRange.ContainsKey(this.itemData.room_item_id)) {
                this.actionPoints = new List<RoomActionPoint>();
            }

        } else {
            this.size.depth = this.itemData.mstSubItem.depth;
            this.size.width = this.itemData.mstSubItem.width;
        }
    }

    //------------------------------------------------------------
    //  位置更新
    //------------------------------------------------------------
    public override void UpdateRect() {
        this.UpdateRect(ref this.rect);
        // The draw rect is the placement rect for floor items; both hold inclusive cell bounds.
        this.drawRect = this.rect;

        if (this.actionPoints != null) {
            // Action points depend on cell, offset and direction, so they are rebuilt every time
            // the rect changes.
            this.UpdateActionPoint();
        }
    }
    protected void UpdateRect(ref RoomRect ref_rect) {
        // The rect is built unrotated from the cell first, then mirrored or rotated around the
        // same cell; direction types other than INVERT and ROTATE keep the unrotated rect.
        RoomUtility.CreateRect(this, ref ref_rect, this.cell);

        switch (this.itemData.mstItem.directionType) {
        case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
            RoomUtility.InvertRect(this, ref ref_rect, this.cell);
            break;
        case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
            RoomUtility.RotateRect(this, ref ref_rect, this.cell, false);
            break;
        }
    }

    //------------------------------------------------------------
    //  配置インタラクション処理
    //------------------------------------------------------------
    public override void Alignment(Vector2 pos, bool isIgnoreOutside) {
        // adjustMovePos shifts the pointer position before the nearest-grid lookup, and
        // isIgnoreOutside is passed on to that lookup.
        var grid = this.context.gridFloorManager.GetNearGrid(pos + this.adjustMovePos, isIgnoreOutside);

        // Realigning only when the grid object changes avoids relayout on every pointer move while
        // the pointer stays inside one cell.
        if (!System.Object.ReferenceEquals(grid, this.activeGrid)) {
            this.Alignment(grid);
        }
    }

    //------------------------------------------------------------
    //  グリッドに紐付け
    //------------------------------------------------------------
    /// <summary>
    /// グリッドに紐付けます
    /// </summary>
    /// <param name='isAttach'>Is attach.</param>
    public override void LinkToGrid(bool isAttach) {
        // Attach claims the item's cells in the floor grid manager and Detach releases them, so a
        // selected item does not collide with itself.
        if (isAttach) {
            this.context.gridFloorManager.Attach(this);
        } else {
            this.context.gridFloorManager.Detach(this);
        }
    }

    //------------------------------------------------------------
    //  選択状態変更
    //------------------------------------------------------------
    public override void ForceForeground() {
        base.ForceForeground();

        if (relationTree != null) {
            // Relation items are pushed to the foreground in post-order after the item itself.
            relationTree.PostOrder(delegate (RoomFurnitureBase item) {
                this.context.drawOrder.Register(item, true);
            });
        }
    }

    //------------------------------------------------------------
    //  設置高さの変更
    //------------------------------------------------------------
    protected virtual void SetHeight() {
        // An item that is not riding on another is clamped down to floor level and never raised. A
        // riding item is only re-evaluated while it is moving.
        if (!RoomUtility.IsRideSelf(this)) {
            if (this.cell.y > 0) {
                this.cell.y = 0;
            }

        } else if (this.isMoving) {
            var properHeight = this.context.gridFloorManager.GetProperHeight(this);

            // Height is reset to 0 and raised only when GetProperHeight returns 0 or more; a
            // negative result means no valid height, so the item stays on the floor.
            this.cell.y = 0;

            if (properHeight >= 0) {
                this.cell.y = properHeight;
            }

            // If the item would then poke above the room's height, it is dropped back to 0. For
            // example, with room height 5, a topHeight of 6 forces cell.y to 0.
            if (this.topHeight > this.context.roomSize.height) {
                this.cell.y = 0;
            }

            // The height decided here is passed back to the floor grid manager.
            this.context.gridFloorManager.SetHeight(this.cell.y);
        }
    }

    protected override void SelectSettings(bool isSelect) {
        base.SelectSettings(isSelect);
        // Non-owners only get the base behaviour; they never detach from the grid or build
        // relations.
        if (!this.context.isOwner) {
            return;
        }

        if (isSelect) {
            // The order matters: save state for undo, free the item's own cells, collect the items
            // linked to it from the grid, then bring them all forward.
            this.SaveCurrentState();
            this.LinkToGrid(false);
            this.CreateRelation();
            this.ForceForeground();
        }

        if (relationTree != null) {
            // Relation items are told about both select and deselect, with the current state id,
            // so they can follow the parent or re-attach themselves.
            relationTree.PostOrder(delegate (RoomFurnitureBase item) {
                item.OnRelationSelect(this, isSelect, (int)this.currentState);
            });
        }
    }

    /// <summary>
    /// Rect bounds are inclusive cell indices, so the right edge is compared with width - 1; in a
    /// room 10 cells wide, right 9 is inside and right 10 is out.
    /// </summary>
    protected override bool IsGridOutRange(RoomRect rect) {
        bool isOut = false;
        isOut |= rect.left < 0;
        isOut |= rect.right > this.context.roomSize.width - 1;
        isOut |= rect.top > this.context.roomSize.depth - 1;
        isOut |= rect.bottom < 0;
        return isOut;
    }

    protected override List<RoomContentMenuItem> GetSelectMenuItems() {
        var itemList = new List<RoomContentMenuItem>();

        // Owners get move and information, plus single and multiple storage unless the master
        // marks the item as not storageable; other users only get information.
        if (this.context.isOwner) {
            itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.MOVE, 10, this.OnSelectMenuMove));
            itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.INFORMATION, 20, this.OnSelectMenuInformation));
            if (!this.itemData.mstItem.is_not_storageable) {
                itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.STORAGE, 30, this.OnSelectMenuStorage));
                itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.MULTIPLE_STORAGE, 40, this.OnSelectMenuMultipleStorage));
            }
        } else {
            itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.INFORMATION, 10, this.OnSelectMenuInformation));
        }

        // COMP
        for (int i = 0; i < this.components.Count; ++i) {
            // Each component receives the list built so far and returns the list to use, so
            // components can add, remove or replace entries in turn.
            itemList = this.components[i].OnGetSelectMenuItems(itemList);
        }

        return itemList;
    }

    protected override List<RoomContentMenuItem> GetMoveMenuItems() {
        var itemList = new List<RoomContentMenuItem>();

        // Menu shown while an already placed item is being moved.
        itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.CANCEL, 10, this.OnMoveMenuCancel));
        itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.ROTATION, 20, this.OnMoveMenuRotation));
        itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.CONFIRM, 30, this.OnMoveMenuConfirm));

        // COMP
        for (int i = 0; i < this.components.Count; ++i) {
            itemList = this.components[i].OnGetMoveMenuItems(itemList);
        }

        return itemList;
    }

    /// <summary>
    /// Menu shown while a new item from the shop or from storage is being placed.
    /// </summary>
    protected override List<RoomContentMenuItem> GetEntryMenuItems() {
        var itemList = new List<RoomContentMenuItem>();

        itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.CANCEL, 10, this.OnEntryCancel));
        itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.ROTATION, 30, this.OnMoveMenuRotation));
        itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.CONFIRM, 40, this.OnEntryConfirm));

        // Items coming from the shop get a storage entry, and items coming from storage get a
        // serial-confirm entry; without a modal selecter neither is added.
        if (this.modalSelecter != null) {
            switch (this.modalSelecter.selectType) {
            case RoomModalSelecterBase.SELECT_TYPE.SHOP:
                itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.STORAGE, 20, this.OnEntryStorage));
                break;
            case RoomModalSelecterBase.SELECT_TYPE.STORAGE:
                itemList.Add(new RoomContentMenuItem(CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM, 50, this.OnEntrySerialConfirm));
                break;
            }
        }

        // COMP
        for (int i = 0; i < this.components.Count; ++i) {
            itemList = this.components[i].OnGetEntryMenuItems(itemList);
        }

        return itemList;
    }

    protected override void StartEntry() {
        base.StartEntry();
        // The item is placed at the entry grid first, and that grid is kept as beforeGrid.
        this.Alignment(this.GetEntryGrid());
        this.beforeGrid = this.activeGrid;
    }

    protected virtual RoomGridBase GetEntryGrid() {
        // The point Vector2.zero is converted into the room view's local space and the nearest
        // grid there is looked up, without ignoring positions outside.
        Vector2 chudanPos = this.context.roomViewOffset.InverseTransformPoint(Vector2.zero);
        RoomGridBase grid = this.context.gridFloorManager.GetNearGrid(chudanPos, false);
        if (grid == null) {
            // If no grid is near that point, GetGrid is called with the room width and depth
            // halved by integer division; for example, 9 and 6 give 4 and 3.
            grid = this.context.gridFloorManager.GetGrid(this.context.roomSize.width / 2, this.context.roomSize.depth / 2);
        }
        return grid;
    }

    /// <summary>
    /// マルチプルストレージ
    /// </summary>
    public override void MultipleSelect() {
        base.MultipleSelect();
        // The relation tree is built first, so the loop below reaches every item linked to this
        // one.
        this.CreateRelation();

        if (relationTree != null) {
            relationTree.PostOrder(delegate (RoomFurnitureBase item) {
                // Each linked item drops its own multiple selection, sends its input to this item,
                // and is tinted red if it cannot be stored or green if it can.
                item.MultipleDeselect();
                item.SetInputListener(this);
                item.SetColor(item.itemData.mstItem.is_not_storageable ? Color.red : Color.green);
            });
        }
    }

    /// <summary>
    /// マルチプルストレージ
    /// </summary>
    public override void MultipleDeselect() {
        base.MultipleDeselect();

        if (relationTree != null) {
            relationTree.PostOrder(delegate (RoomFurnitureBase item) {
                // Linked items take their own input back and return to white; dropping the tree
                // makes the next selection rebuild it.
                item.SetInputListener(item);
                item.SetColor(Color.white);
            });
        }

        this.relationTree = null;
    }

    protected override void UpdateActionPoint() {
        base.UpdateActionPoint();

        // Action points are only enabled while the item's height lies within the master's
        // inclusive action height range.
        var actionArray = Cache.mst.room.actionRange[this.itemData.room_item_id];
        bool isEnabledAction = true;
        isEnabledAction &= this.cell.y >= this.itemData.mstItem.action_min_height;
        isEnabledAction &= this.cell.y <= this.itemData.mstItem.action_max_height;

        for (int i = 0; i < actionArray.Count; ++i) {
            var item = actionArray[i];
            // Start and end may be given in either order, so they are normalised to min and max;
            // start_x 2 and end_x 0 cover x = 0, 1, 2.
            var x_min = Mathf.Min(item.start_x, item.end_x);
            var x_max = Mathf.Max(item.start_x, item.end_x);
            var z_min = Mathf.Min(item.start_z, item.end_z);
            var z_max = Mathf.Max(item.start_z, item.end_z);

            for (int x = x_min; x <= x_max; ++x) {
                for (int z = z_min; z <= z_max; ++z) {
                    RoomAxis point;
                    // Range coordinates are relative to the item's origin cell, that is, its cell
                    // minus its offset.
                    point.x = this.cell.x - this.offset.x + x;
                    point.y = 0;
                    point.z = this.cell.z - this.offset.z + z;

                    // Direction 0 uses the range as stored; other directions mirror or rotate the
                    // point around the item's cell according to the master direction type.
                    if (this.direction != 0) {
                        switch (this.itemData.mstItem.directionType) {
                        case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
                            point = RoomUtility.OffsetInvert(this.cell, point);
                            break;
                        case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
                            // The rotation angle is the direction index times GRID_ROTATE_UNIT,
                            // converted to radians.
                            var directionAngle = (float)direction * DEFINE_APP.ROOM.GRID_ROTATE_UNIT;
                            point = RoomUtility.OffsetRotate(this.cell, point, RoomUtility.ToRadian(directionAngle));
                            break;
                        }
                    }

                    // Points are still added for directions above 1, but disabled, so only
                    // directions 0 and 1 can ever give usable action points.
                    this.AddActionPoint(point, isEnabledAction && !(direction > 1));
                }
            }
        }
    }

    protected override bool IsAddActionPoint(RoomAxis point) {
        var isEnabled = base.IsAddActionPoint(point);
        // On top of the base checks, a point counts only if it lies on the room floor.
        isEnabled &= this.context.gridFloorManager.IsInsideOfRoomFloor(point);
        return isEnabled;
    }

    /// <summary>
    /// 関係の生成
    /// </summary>
    protected virtual void CreateRelation() {
    }

    public override void OnRelationAlignment(RoomFurnitureBase parent) {
        // 関係の整列
        var parentPosition = parent.cell;

        RoomAxis relationPosition;
        relationPosition.z = parentPosition.z + this.relation.z;
        relationPosition.x = parentPosition.x + this.relation.x;
        relationPosition.y = 0;

        // When an INVERT parent changes direction, the child is mirrored around the parent's cell
        // and its direction toggles between 0 and 1 from beforeDirection. With other direction
        // types a change is not applied here, and with no change the saved direction is restored.
        if (parent.direction != parent.beforeDirection) {
            switch (parent.itemData.mstItem.directionType) {
            case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
                relationPosition = RoomUtility.OffsetInvert(parentPosition, relationPosition);
                base.SetDirection(this.beforeDirection == 0 ? 1 : 0);
                break;
            }

        } else {
            base.SetDirection(this.beforeDirection);
        }

        // GetGrid takes z before x; the child's height follows the parent's height plus its stored
        // vertical offset.
        this.SetActiveGrid(this.context.gridFloorManager.GetGrid(relationPosition.z, relationPosition.x));
        this.cell.y = parent.cell.y + this.relation.y;
        base.ChangeImage();
        this.UpdateRect();
        this.PlacementImage();
    }

    /// <summary>
    /// 親家具が選択された
    /// </summary>
    public override void OnRelationSelect(RoomFurnitureBase parent, bool isEnabled, int stateId) {
        base.OnRelationSelect(parent, isEnabled, stateId);
        // Selection of a relation item follows its parent: raycasts are on only while selected,
        // and the colour copies the parent's.
        base.SetRaycastTarget(isEnabled);
        this.SetColor(parent.color);

        // In the multiple state, input to a relation item goes to its parent, so tapping any part
        // of the stack acts on the parent.
        if (stateId == (int)STATE_TYPE.MULTIPLE) {
            this.SetInputListener(parent);
        }

        if (isEnabled) {
            this.SaveCurrentState();
            this.LinkToGrid(false);
        } else {
            // On deselect the item takes back its input, re-attaches to the grid, realigns on its
            // current grid and records the move in history.
            this.SetInputListener(this);
            this.beforeGrid = null;
            this.LinkToGrid(true);
            this.Alignment(activeGrid);
            this.context.history.Move(itemData.user_room_item_id, this);
        }
    }

    public override void OnUpdateFloorGrid() {
        // Only the owner gets this feedback, and not while the item is in the wait state.
        if (!this.context.isOwner || this.isStateWait) {
            return;
        }

        var properHeight = this.context.gridFloorManager.GetProperHeight(this);
        // The height is acceptable only when a valid proper height exists and the item is not
        // below it; with proper height 2, cell.y 1 is rejected and cell.y 2 is accepted.
        var isAdjustHeight = properHeight >= 0 && !(this.cell.y < properHeight);

        if (this.isMoving && this.menu != null) {
            // Confirm and serial confirm are enabled from the height check alone. The placement
            // limit is applied afterwards, so it affects only the NG icon and the colours.
            this.menu.SetEnabledItem(CONTENT_MENU_ITEM_TYPE.CONFIRM, isAdjustHeight);
            this.menu.SetEnabledItem(CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM, isAdjustHeight && this.isEnabledSerialConfirm);
            isAdjustHeight &= !this.context.furnitureManager.IsItemPlacementLimit(this);
        }

        this.context.furnitureManager.ngIcon.SetActive(!isAdjustHeight);

        var grids = this.GetGridsFromRect(true);
        // Every occupied grid is highlighted with the colour chosen for this item and the check
        // result.
        var color = this.context.gridColor.GetProper(this, isAdjustHeight);
        for (int i = 0; i < grids.Count; ++i) {
            grids[i].SetHighlight(this, color);
        }

        // Item colour: reject when the check fails, ride when accepted above the floor, permit
        // when accepted on the floor.
        if (!isAdjustHeight) {
            this.SetColor(this.context.gridColor.reject);
        } else if (this.cell.y >= 1) {
            this.SetColor(this.context.gridColor.ride);
        } else {
            this.SetColor(this.context.gridColor.permit);
        }
    }

    //============================================================
    //● アバターからのアクション
    //============================================================
    public override void OnActionWithAvatar() {
        base.OnActionWithAvatar();

        // ターゲットアバターの決定
        var targetAvatar = this.context.avatarManager.GetNavigationTarget();

        // Nothing happens without a navigation target, or when the item has no action-range entry
        // and so no point list.
        if (targetAvatar == null || this.actionPoints == null) {
            return;
        }

        // Points are ordered by the target avatar's cell, then the first one whose grid exists and
        // is empty is taken.
        this.SortActionPointByTarget(targetAvatar.cell);

        RoomActionPoint actionPoint = null;
        for (int i = 0; i < this.actionPoints.Count; ++i) {
            actionPoint = this.actionPoints[i];
            var grid = this.context.gridFloorManager.GetGrid(actionPoint.cell.z, actionPoint.cell.x);

            if (grid != null && grid.IsEmpty()) {
                break;
            }
            // The point is cleared after each rejected candidate, so when the loop ends without a
            // hit, no point is used.
            actionPoint = null;
        }

        if (actionPoint != null) {
            this.context.avatarManager.Navigation(actionPoint);
        } else {
            // Fallback when every point is blocked: the avatar is sent to the centre of the item's
            // active grid.
            this.context.avatarManager.Navigation((Vector2)this.activeGrid.GetCenter());
        }
    }

    /// <summary>
    /// アクションを実行できるかどうかの問い合わせ
    /// </summary>
    public virtual bool IsExecuteWithAvatar(AvatarModelRoot avatarModelRoot) {
        // By default the avatar may always act; subclasses can restrict this.
        return true;
    }

    /// <summary>
    /// アクションを実行
    /// </summary>
    public virtual void PlayActionWithAvatar(AvatarModelRoot avatarModelRoot, System.Action onAnimationEnded) {
        // The clip from the previous action is cleared, so a missing clip in this action leaves no
        // item animation.
        this.itemAnimationClip = null;
        // Avatar facing has only two values: LEFT_FRONT for direction 0 and RIGHT_FRONT otherwise.
        var realDirection = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
        if (direction != 0) {
            realDirection = DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT;
        }

        // AnimationClipの取得
        AnimationClip avatarAnimationClip = null;
        AnimationClip tempAnimationClip;
        string code;
        string itemActionPath;
        var directionCode = DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[realDirection];

        // The item's special character gets its own avatar and furniture actions; any other
        // character gets the actions that GetMstAction finds for the item's action id and that
        // character.
        if (this.itemData.mstItem.special_chara_id == avatarModelRoot.charaId) {
            // スペシャルキャラクターのアクション
            itemActionPath = this.itemData.mstItem.special_chara_action;
            if (!string.IsNullOrEmpty(itemActionPath)) {
                // Clips are looked up under the direction code, an underscore and the action path,
                // inside the resource given by that path.
                code = directionCode + "_" + itemActionPath;
                tempAnimationClip = RoomResourcesCache.instance.Get<AnimationClip>(itemActionPath, code);

                if (tempAnimationClip != null) {
                    // The cached clip is copied with Instantiate and only the copy is renamed, so
                    // the cached asset stays unchanged.
                    avatarAnimationClip = Object.Instantiate(tempAnimationClip) as AnimationClip;
                    avatarAnimationClip.name = code;
                }
            }

            // スペシャル家具のアクション
            itemActionPath = this.itemData.mstItem.spetial_furniture_action;
            if (!string.IsNullOrEmpty(itemActionPath)) {
                code = directionCode + "_" + itemActionPath;
                tempAnimationClip = RoomResourcesCache.instance.Get<AnimationClip>(itemActionPath, code);

                if (tempAnimationClip != null) {
                    // The item clip copy keeps the name Instantiate gives it; PlayItemAnimation
                    // registers it under that name, and OnActionEnded looks it up by the same
                    // name.
                    this.itemAnimationClip = Object.Instantiate<AnimationClip>(tempAnimationClip);
                }
            }

        } else {
            // 家具に登録されているアクション
            var actionId = this.itemData.mstItem.action_id;
            // If no master action matches, both clips stay null and the avatar unit below is built
            // with a null clip.
            var mstAction = RoomUtility.GetMstAction(actionId, avatarModelRoot.charaId);
            if (mstAction != null) {
                itemActionPath = mstAction.avatar_action;
                code = directionCode + "_" + itemActionPath;
                tempAnimationClip = RoomResourcesCache.instance.Get<AnimationClip>(itemActionPath, code);

                if (tempAnimationClip != null) {
                    avatarAnimationClip = Object.Instantiate(tempAnimationClip) as AnimationClip;
                    avatarAnimationClip.name = code;
                }

                itemActionPath = mstAction.item_action;
                code = directionCode + "_" + itemActionPath;
                tempAnimationClip = RoomResourcesCache.instance.Get<AnimationClip>(itemActionPath, code);

                if (tempAnimationClip != null) {
                    this.itemAnimationClip = Object.Instantiate<AnimationClip>(tempAnimationClip);
                }
            }
        }

        // COMP
        for (int i = 0; i < this.components.Count; ++i) {
            // Components are told whether an item animation will play.
            this.components[i].OnPlayActionWithAvatar(this.itemAnimationClip != null);
        }

        // アバターのアニメーション
        var avatarAnimationUnit = new AvatarAnimationUnit(avatarAnimationClip);
        avatarAnimationUnit.withAvatar = this;
        avatarAnimationUnit.isLoop = false;
        avatarAnimationUnit.isPlayImmediate = true;
        avatarAnimationUnit.onAnimationEnded = onAnimationEnded;
        // The item clip is started from the avatar animation's begin callback, so the two start
        // together; onAnimationEnded is passed through to the caller.
        avatarAnimationUnit.onAnimationBegin = this.PlayItemAnimation;

        // アニメーション実行
        avatarModelRoot.SetDirection(realDirection, avatarAnimationUnit);
    }

    /// <summary>
    /// 処理続行の問い合わせ
    /// </summary>
    public virtual bool IsActionContinue() {
        // The action continues while the item is in the wait state.
        return this.isStateWait;
    }

    /// <summary>
    /// サブアクションによるコマンド実行
    /// </summary>
    public virtual void PlayActionCommand(string command, object option) {
        // The option of each command is read as a float and negative values are clamped to 0;
        // unknown commands are ignored.
        switch (command) {
        case "scale":
            this.selectReaction.Play();
            break;

        case "appear":
            this.ChangeImage(true, Mathf.Max(0, RoomUtility.ToFloat(option)));
            break;

        case "hide":
            this.ChangeImage(false, Mathf.Max(0, RoomUtility.ToFloat(option)));
            break;

        case "overlay_on":
            // Overlay commands do nothing when the item has no overlay component.
            if (overlayComponent != null) {
                overlayComponent.SetDisplay(true, Mathf.Max(0, RoomUtility.ToFloat(option)));
            }
            break;

        case "overlay_off":
            if (overlayComponent != null) {
                overlayComponent.SetDisplay(false, Mathf.Max(0, RoomUtility.ToFloat(option)));
            }
            break;
        }
    }

    /// <summary>
    /// アクション終了を受け取る
    /// </summary>
    public virtual void OnActionEnded() {
        // A playing item clip is rewound to time 0 and sampled before stopping, so the item is
        // left in its first-frame pose rather than mid-motion.
        if (this.animationPlayer != null && this.animationPlayer.isPlaying) {
            if (this.itemAnimationClip != null) {
                var animationClip = this.itemAnimationClip.name;
                if (!string.IsNullOrEmpty(animationClip)) {
                    this.animationPlayer[animationClip].time = 0;
                    this.animationPlayer.Sample();
                }
            }
            this.animationPlayer.Stop();
        }

        // Afterwards the image is shown, the overlay hidden and the event handler reset at once,
        // with zero duration, and every component is notified.
        this.ChangeImage(true, 0);

        if (this.overlayComponent != null) {
            this.overlayComponent.SetDisplay(false, 0);
        }

        if (this.animationEventHandler != null) {
            this.animationEventHandler.Reset();
        }

        // COMP
        for (int i = 0; i < this.components.Count; ++i) {
            this.components[i].OnActionEnded();
        }
    }

    /// <summary>
    /// アニメーション更新状態の変更
    /// </summary>
    /// <param name='isPlay'>Is play.</param>
    public virtual void OnPlayOrStopAnimation(bool isPlay) {
        // Pauses or resumes the item animation player when there is one; without a player this
        // does nothing.
        if (this.animationPlayer != null) {
            if (isPlay) {
                this.animationPlayer.Play();
            } else {
                this.animationPlayer.Stop();
            }
        }
    }

    public virtual void OnBreakAnimation(float interval) {
        if (this.animationPlayer != null && this.animationPlayer.isPlaying) {
            var clip = this.animationPlayer.clip;
            // The time is wrapped into one clip length, and the threshold is the length minus the
            // interval, never below 0.
            var time = this.animationPlayer[clip.name].time % clip.length;
            var thresholdTime = Mathf.Max(0, clip.length - interval);
            // If the time is before the threshold, it jumps there, so only the last interval
            // seconds remain; length 3 and interval 1 move time 0.5 to 2, while 2.5 is left alone.
            // An interval of at least the clip length gives threshold 0 and changes nothing.
            if (time < thresholdTime) {
                this.animationPlayer[clip.name].time = thresholdTime;
            }
        }
    }

    //============================================================
    //■　protected 関数
    //============================================================
    protected void PlayItemAnimation() {
        if (this.itemAnimationClip != null) {
            var itemAnimationClip = this.itemAnimationClip;
            // The clip plays once and animates even when culled; it becomes the player's default
            // clip, which OnBreakAnimation reads, and is added under its own name before playing.
            itemAnimationClip.wrapMode = WrapMode.Once;

            this.animationPlayer.cullingType = AnimationCullingType.AlwaysAnimate;
            this.animationPlayer.clip = itemAnimationClip;
            this.animationPlayer.AddClip(itemAnimationClip, itemAnimationClip.name);
            this.animationPlayer.Play(itemAnimationClip.name);
        }
    }
}
