/*
 * Places a floor-standing item and defers to a group parent when it has one. While groupParent is
 * set, activeGrid and entity resolve to the parent. PlacementImage therefore reads the group's
 * rect and height, and Loaded re-aligns the group rather than this item. Grouped items skip grid
 * placement in Prepare and skip the Prepared coroutine. Alignment sets the grid, switches the
 * image, updates and range-corrects the rect, clamps height and positions the item, and while
 * moving it propagates to related items and commits the floor height.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// ====================================================================================================
/// <summary>
/// 部屋内装飾品（床置き）
/// </summary>
// ====================================================================================================
public class RoomFurnitureFloor : RoomFurnitureFloorBase
{
	//----------------------------------------------------------------------------------------------------
	// 通常フィールド
	//----------------------------------------------------------------------------------------------------
	// グループ化された親コンポーネント
	protected RoomFurnitureGroup groupParent;

    //----------------------------------------------------------------------------------------------------
	// プロパティ
	//----------------------------------------------------------------------------------------------------
	public override RoomGridBase activeGrid
	{
		get
		{
			if (groupParent != null)
			{
				return groupParent.activeGrid;
			}
			else
			{
				return base.activeGrid;
			}
		}
	}

	public override RoomContentBase entity
	{
		get
		{
			if (groupParent != null)
			{
				return groupParent;
			}
			else
			{
				return this;
			}
		}
    }

    //----------------------------------------------------------------------------------------------------
    // 継承メソッド
    //----------------------------------------------------------------------------------------------------
    public override void Prepare(RoomContext context)
    {
		base.Prepare(context);

		// グループ化されている場合は自身では終了
		if (itemData.isGrouped)
		{
			// Grouped items get no grid or link here; their placement is read from the parent.
			return;
		}

        // 指定グリッド設定
        RoomGridBase grid = this.context.gridFloorManager.GetGrid(itemData.z, itemData.x);
        
        Alignment(grid);	// 位置調整
		LinkToGrid(true);   // 配置グリッドをリンク
	}

    public override void Loaded()
    {
		base.Loaded();

        // 「画像」参照名設定
        string roomItemId = itemData.room_item_id.ToString();
        // Grouped items name their sprites by subItemId within the room item's asset.
        string roomSubItemId = itemData.isGrouped ? itemData.subItemId.ToString() : itemData.room_item_id.ToString();

        RoomAssets asset = RoomResourcesCache.instance.Get<RoomAssets>(roomItemId, "reference");
        RoomAssets.SpriteData[] spriteData = new RoomAssets.SpriteData[rendererList.Count];
        // ROTATE fills four facing slots, INVERT fills two, and other types fill none, so every
        // renderer is then skipped.
        switch(itemData.mstItem.directionType)
        {
            case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
                spriteData[(int)DIRECTION.LEFT_FRONT] = asset.GetSpriteData("lf_" + roomSubItemId);
                spriteData[(int)DIRECTION.RIGHT_FRONT] = asset.GetSpriteData("rf_" + roomSubItemId);
                break;
            case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
                spriteData[(int)DIRECTION.LEFT_FRONT] = asset.GetSpriteData("lf_" + roomSubItemId);
                spriteData[(int)DIRECTION.RIGHT_FRONT] = asset.GetSpriteData("rf_" + roomSubItemId);
                spriteData[(int)DIRECTION.RIGHT_BACK] = asset.GetSpriteData("rb_" + roomSubItemId);
                spriteData[(int)DIRECTION.LEFT_BACK] = asset.GetSpriteData("lb_" + roomSubItemId);
                break;
        }

        for (int i = 0; i < rendererList.Count; i++)
		{
			if (rendererList[i] == null || spriteData[i] == null)
			{
				continue;
			}
			
			var collider = rendererList[i].gameObject.AddComponent<PolygonCollider2D>();

			// 当たり判定パスの生成
			for (int j = 0; j < spriteData[i].paths.Length; j++)
			{
				collider.pathCount = spriteData[i].paths.Length;
				collider.SetPath(spriteData[i].paths[j].index, spriteData[i].paths[j].path);
			}

			colliderList.Add(collider);
			rendererList[i].sprite = spriteData[i].sprite;
		}
		
        inputModule = gameObject.AddComponent<RoomFurnitureInputModule>();
        inputModule.Prepare(this.context, this);

		// 再度配置を更新する
		entity.Alignment(entity.activeGrid);

	    // For an ungrouped item, isPrepared is still false during the re-alignment above, so
	    // contentChaser is retargeted there only in entry state.
	    isPrepared = true;

		// グループ化されている場合は自身では終了
		if (!itemData.isGrouped)
		{
			StartCoroutine(Prepared());
		}
	}

	public override void SetGameObjectName()
	{
		if (itemData.isGrouped)
		{
			// Grouped names carry only the sub-item id.
			gameObject.name = "Floor_" + itemData.subItemId;
		}
		else
		{
			gameObject.name = "Floor_" + itemData.user_room_item_id + "_" + itemData.room_item_id;
		}
		if (!string.IsNullOrEmpty(itemData.mstItem.custom_name))
		{
			gameObject.name += " (" + itemData.mstItem.custom_name + ")";
		}
	}

	public void SetGroupParent(RoomFurnitureGroup groupParent)
	{
		// 親コンポーネント設定
		this.groupParent = groupParent;
		// The item's own grid is cleared; from now on the activeGrid getter returns the parent's
		// grid.
		SetActiveGrid(null);

		// 入力をすべて親コンポーネントに渡す
		SetInputListener(this.groupParent);
	}

	public override void SetDrawOrder(int baseOrder)
	{
		base.SetDrawOrder(baseOrder);

		// A change to a member's order can change the group's lowest index, so the parent
		// recalculates it.
		if (groupParent != null)
		{
			// グループ最初のインデックスに影響が出るため、親の位置を再設定
			groupParent.SetDrawOrderOfGroupMinimum();
		}
	}

    public override void Alignment(RoomGridBase grid)
    {
        if (grid == null)
		{
            return;
		}

		RoomGridFloorManager floorGridManager = context.gridFloorManager;

        SetActiveGrid(grid);
        // The image is switched before UpdateRect here, so the rect is computed for the current
        // direction.
        ChangeImage();  // 表示切り替え
		UpdateRect();   // 区画割り当て

		// 「円の下側」付近にグリッドがあると表示が不正になる問題対応
		if (IsGridOutRange(rect))
		{
			SetActiveGrid(floorGridManager.AdjustFloorByRect(activeGrid, rect));
			UpdateRect();
		}

		SetHeight();    // 高さ調整
		PlacementImage();   // 配置

		if (isPrepared || isStateEntry)
		{
			context.contentChaser.SetTarget(this);
		}

		if (isMoving)
		{
			if (relationTree != null)
			{
				relationTree.PostOrder((item) => { item.OnRelationAlignment(this); });
			}

			// 高さ変動予約調整
			context.gridFloorManager.Commit();
		}
	}

	public override void PlacementImage()
	{
		RoomRect rect = entity.rect;
		RoomGridFloor gridLeftFront = context.gridFloorManager.GetGrid(
			rect.top, rect.left);
		RoomGridFloor gridFrontBottom = context.gridFloorManager.GetGrid(
			rect.bottom, rect.left);				// 左前方、右前方
		RoomGridFloor gridRightBottom = context.gridFloorManager.GetGrid(
			rect.bottom, rect.right);				// 右後方、左後方

		// 中心位置である pivot の Y オフセット
		Vector2 pivotOffset = RoomUtility.GetPivotOffset(rendererList[0].sprite, context.pivot.bottom);

		// 左前方のグリッド対角線の長さの半分
		// NOTE: 端から端までの長さだと、半分がくり抜けて見えるため
		float halfLength = Mathf.Min(gridFrontBottom.GetBottom().y, gridRightBottom.GetBottom().y);

		// 座標設定
		var pos = transform.localPosition;
		pos.x =(gridLeftFront.GetLeft().x + gridRightBottom.GetRight().x) * 0.5f;
		pos.y = pivotOffset.y + halfLength + (entity.cell.y * context.gridUnit.height);

		// 持ち上げ位置補正
		bool isLift = true;
		// The lift applies only while moving or as a relation target, and only when cell.y is
		// above relation.y; for example 3 against 1 adds FURNITURE_RIDE_UP.
		isLift &= isMoving || isRelationTarget;
		isLift &= (cell.y - relation.y) > 0;
		if (isLift)
		{
			pos.y += DEFINE_APP.ROOM.FURNITURE_RIDE_UP;
		}

		transform.localPosition = pos;
    }

	protected override void CreateRelation()
	{
		// 重複処理回避
		if (!isEnabledRelation || isStartedRelation || isStateEntry)
        {
			return;
        }

		var root = new RoomFurnitureRelationNode(this);
		context.gridFloorManager.CreateRelationTree(ref root);

		relationTree = root;

		// 紐づき情報登録
		if (relationTree.isRelation)
		{
			isStartedRelation = true;

			size.height = RoomUtility.CalculateRelationHeight(relationTree);
		}
	}
}
