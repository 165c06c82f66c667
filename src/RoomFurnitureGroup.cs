/*
 * Treats a set of sub-items as one placeable floor item. Prepare creates one floor furniture child
 * per sub-item in the master map, detaches each child from the grid, sets the group size to the
 * bounding box of the children's offsets, and attaches the children again at the saved grid.
 * Loaded then finishes each child, links it to the group and realigns the group. On every
 * Alignment, SetGroupLayout positions and orients each child relative to the group's cell. Colour,
 * raycast, grid linking and debug lines are forwarded to the children, and the group's relation
 * tree is built from what rides on each child.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static DEFINE_APP.ROOM;

/// <summary>
/// 家具グループ
/// </summary>
public class RoomFurnitureGroup : RoomFurnitureFloorBase {
    //============================================================
    //■ 変数
    //============================================================
    List<RoomFurnitureFloor> groupFurnitureList;
    //============================================================
    //■ 関数
    //============================================================
    //============================================================
    //● Setter/Getter
    //============================================================
    public override bool isEnabledRelation {
        get {
            // Groups always take part in relations, whatever their master height.
            return true;
        }
    }

    List<RoomContentBase> _groupContentList = null;
    public List<RoomContentBase> groupContentList {
        get {
            int listLength = 0;
            if (_groupContentList != null) {
                listLength = _groupContentList.Count;
            }

            // The upcast list is rebuilt when it is missing or its count differs from the
            // children's count; otherwise the cached list is returned.
            if (_groupContentList == null || listLength != this.groupFurnitureList.Count) {
                _groupContentList = this.groupFurnitureList.ConvertAll(x => (RoomContentBase)x);
            }

            return _groupContentList;
        }
    }

    //============================================================
    //● Prepare
    //============================================================
    /// <summary>
    /// 生成　Behaviour制御下で実行される
    /// </summary>
    public override void Prepare(RoomContext context) {
        // 一旦呼び出しておく
        base.Prepare(context);
        this.groupFurnitureList = new List<RoomFurnitureFloor>();
        // The stored position is read before the children are made, because the group is aligned
        // to it after its size is known.
        var savedGrid = this.context.gridFloorManager.GetGrid(this.itemData.z, this.itemData.x);
        var subItemMap = Cache.mst.room.subItem[this.itemData.room_item_id];
        var prefabName = DEFINE_PREFAB.PARTS.ROOM.PREFAB_CONTENT_TYPE[CONTENT_TYPE.FURNITURE_FLOOR];
        foreach (var subItem in subItemMap.Values) {
            // Each child is loaded under this transform, shown, and prepared with the parent item
            // id and sub-item id.
            var item = PrefabBehaviour.Load<RoomFurnitureFloor>(prefabName, transform, true, null);
            item.Show(null);
            item.Prepare(this.context, new UserRoomItemData(subItem.parent_item_id, subItem.room_sub_item_id));
            this.groupFurnitureList.Add(item);
            // Each child is detached right after its Prepare; the whole set is attached once the
            // group is aligned.
            this.context.gridFloorManager.Detach(item);
        }

        // Size must be known before alignment, because the rect and the out-of-range check depend
        // on it.
        this.CalculateSize();
        this.Alignment(savedGrid);
        this.LinkToGrid(true);
    }
    public override void Loaded() {
        // Children are finished, linked to this group and realigned before isPrepared is set, so
        // the content chaser only follows the group from the final alignment on.
        base.Loaded();
        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            this.groupFurnitureList[i].Loaded();
            this.groupFurnitureList[i].SetGroupParent(this);
        }

        this.Alignment(this.activeGrid);
        this.isPrepared = true;
        this.StartCoroutine(this.Prepared());
    }

    private void CalculateSize() {
        var firstValue = 0;
        // All bounds start at 0, so the box always contains the group's own cell even when every
        // offset is positive.
        int top, right, bottom, left = top = right = bottom = firstValue;
        RoomFurnitureFloor item = null;
        MstRoomSubItemData subItem = null;
        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            item = this.groupFurnitureList[i];
            subItem = item.itemData.mstSubItem;
            var leftCell = subItem.offset_x;
            // For example, a child with offset_x -1 and width 3 covers columns -1 to 1, so left is
            // -1, right is 1 and width is 3.
            var rightCell = subItem.offset_x + item.size.width - 1;
            var bottomCell = subItem.offset_z + item.size.depth - 1;
            var topCell = subItem.offset_z;

            left = Mathf.Min(left, leftCell);
            right = Mathf.Max(right, rightCell);
            bottom = Mathf.Max(bottom, bottomCell);
            top = Mathf.Min(top, topCell);
        }

        // Bounds are inclusive, so depth is bottom - top + 1; one child with offset_z 0 and depth
        // 2 gives bottom 1 and depth 2.
        this.size.depth = Mathf.Abs(bottom - top) + 1;
        this.size.width = Mathf.Abs(left - right) + 1;
    }

    /// <summary>
    /// GameObjectの名前を設定
    /// </summary>
    public override void SetGameObjectName() {
        // The name is built from the user item id and item id, with the master's custom name added
        // in brackets when it is set.
        this.gameObject.name = "Groop_" + this.itemData.user_room_item_id + "_" + this.itemData.room_item_id;
        if (!string.IsNullOrEmpty(this.itemData.mstItem.custom_name)) {
            this.gameObject.name += " (" + this.itemData.mstItem.custom_name + ")";
        }
    }

    //============================================================
    //● データ更新
    //============================================================
    protected override void UpdateItemData(long userItemId) {
        base.UpdateItemData(userItemId);
        // New item data can change the children's offsets, so the size is recomputed.
        this.CalculateSize();
    }

    //============================================================
    //● update and align
    //============================================================
    /// <summary>
    /// 配置インタラクション処理
    /// </summary>
    public override void Alignment(RoomGridBase grid) {
        // A null grid is ignored and the current placement is kept.
        if (grid == null) {
            return;
        }

        var gridFloorManager = this.context.gridFloorManager;
        this.SetActiveGrid(grid);
        this.UpdateRect();

        // If the rect leaves the room, the grid manager supplies a grid at which the rect fits,
        // and the rect is rebuilt there.
        if (this.IsGridOutRange(rect)) {
            var extendGrid = gridFloorManager.AdjustFloorByRect(this.activeGrid, rect);
            this.SetActiveGrid(extendGrid);
            this.UpdateRect();
        }

        var localPosition = this.activeGrid.GetCenter();
        // Depth is zeroed so that only the planar position of the grid centre moves the group.
        localPosition.z = 0;
        this.transform.localPosition = localPosition;
        SetGroupLayout();

        if (this.isPrepared || this.isStateEntry) {
            this.context.contentChaser.SetTarget(this);
        }

        if (this.isMoving) {
            if (relationTree != null) {
                relationTree.PostOrder(delegate (RoomFurnitureBase item) {
                    item.OnRelationAlignment(this);
                });
            }

            // While moving, related items follow the group first, then the grid changes are
            // committed.
            gridFloorManager.Commit();
        }
    }

    /// <summary>
    /// グリッドに紐付けます
    /// </summary>
    /// <param name='isAttach'>Is attach.</param>
    public override void LinkToGrid(bool isAttach) {
        if (isAttach) {
            for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
                this.context.gridFloorManager.Attach(this.groupFurnitureList[i]);
            }
        } else {
            for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
                this.context.gridFloorManager.Detach(this.groupFurnitureList[i]);
            }
        }
    }

    /// <summary>
    /// レイキャストターゲットの変更
    /// </summary>
    /// <param name='isEnabled'>Is enabled.</param>
    public override void SetRaycastTarget(bool isEnabled) {
        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            this.groupFurnitureList[i].SetRaycastTarget(isEnabled);
        }
    }

    public override void SetColor(Color color) {

        this.color = color;

        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            this.groupFurnitureList[i].SetColor(this.color);
        }
        if (relationTree != null) {
            relationTree.PostOrder(delegate (RoomFurnitureBase item) {
                item.SetColor(this.color);
            });
        }
    }

    //============================================================
    //● 選択状態変更
    //============================================================
    public override void ForceForeground() {
        // Unlike the base version, this registers the children rather than the group itself,
        // because the children carry the images.
        this.context.drawOrder.Register(this.groupContentList, true);

        if (relationTree != null) {
            relationTree.PostOrder(delegate (RoomFurnitureBase item) {
                this.context.drawOrder.Register(item, true);
            });
        }
    }

    public void SetDrawOrderOfGroupMinimum() {
        // Takes the smallest draw order among the children; with no children it stays at
        // int.MaxValue.
        this.drawOrder = int.MaxValue;
        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            if (this.drawOrder > this.groupFurnitureList[i].drawOrder) {
                this.drawOrder = this.groupFurnitureList[i].drawOrder;
            }
        }
    }

    private void SetGroupLayout() {
        RoomAxis itemPosition;
        RoomFurnitureFloor item;
        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            item = this.groupFurnitureList[i];
            // Each child's cell is the group's cell plus its sub-item offset.
            itemPosition.z = this.cell.z;
            itemPosition.x = this.cell.x;
            itemPosition.y = 0;
            itemPosition.z += item.itemData.mstSubItem.offset_z;
            itemPosition.x += item.itemData.mstSubItem.offset_x;

            // 中央のグリッド情報を整形（開始点として利用）
            RoomUtility.CreateRect(item, ref item.rect, itemPosition);
            // Children take the group's direction and are mirrored or rotated around the group's
            // cell, not their own, so the layout turns as one piece.
            item.SetDirection(this.direction);

            switch (this.itemData.mstItem.directionType) {
            case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
                RoomUtility.InvertRect(item, ref item.rect, this.cell);
                break;
            case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
                RoomUtility.RotateRect(item, ref item.rect, this.cell, false);
                break;
            }

            item.drawRect = item.rect;
            item.ChangeImage();
            item.PlacementImage();

            // 中央に移動
            var pos = this.activeGrid.GetCenter();
            pos.z = 0;
            item.transform.localPosition -= pos;
        }
        // Height is set once, after every child has been laid out.
        SetHeight();
    }


    /// <summary>
    /// 占有しているグリッド一覧を取得
    /// </summary>
    public override List<RoomGridBase> GetGridsFromRect(bool isForDrawing) {
        this.tempGridList.Clear();
        // Occupied grids are gathered from the children's rects.
        RoomUtility.GetGridsFromRect(this.context, this.groupContentList, ref this.tempGridList, isForDrawing);
        return this.tempGridList;
    }

    //============================================================
    //● モード切り替え
    //============================================================

    protected override void EntryFailed() {
        base.EntryFailed();

        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            // Children are also removed from the draw order when entry fails, not only the group.
            this.context.drawOrder.Remove(this.groupFurnitureList[i]);
        }
    }

    protected override void CreateRelation() {
        // A tree is built only once per relation and never during entry.
        if (this.isStartedRelation || this.isStateEntry) {
            return;
        }

        var rootItem = new RoomFurnitureRelationNode(this);

        for (int i = 0; i < this.groupFurnitureList.Count; ++i) {
            // The group is the root, and each child adds what rides on it from the floor grid.
            context.gridFloorManager.CreateRelationTree(ref rootItem, this.groupFurnitureList[i]);
        }

        this.relationTree = rootItem;

        // Only a tree with actual relations marks the relation as started and raises the group's
        // height to the stack's height.
        if (this.relationTree.isRelation) {
            this.isStartedRelation = true;
            this.size.height = RoomUtility.CalculateRelationHeight(this.relationTree);
        }
    }

    public override void OnStorage() {
        base.OnStorage();

        for (var i = 0; i < this.groupFurnitureList.Count; ++i) {
            // When the group is stored, its children leave the draw order too.
            context.drawOrder.Remove(this.groupFurnitureList[i]);
        }
    }

    //============================================================
    //● デバッグ
    //============================================================
    public override void ShowColliderLine(bool isEnabled) {
        // Collider lines come from the children, since the group draws none itself.
        for (var i = 0; i < this.groupFurnitureList.Count; ++i) {
            this.groupFurnitureList[i].ShowColliderLine(isEnabled);
        }
    }
}
