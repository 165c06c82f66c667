/*
 * Places a wall decoration that takes up both a floor footprint and a strip of wall grids, and
 * keeps the two in step. Prepare picks a starting floor grid, and Alignment then runs UpdateRect,
 * CheckDirection, an out-of-range correction, the image switch, height clamping and positioning.
 * UpdateRect derives wallRect from the floor rect, and LinkToGrid, GetGridsFromRect and
 * OnUpdateGrid use wallRect to reach the wall grids. Loaded builds sprites and colliders for two
 * facings, index 0 for left-front and index 1 for the other, and once isPrepared is set
 * ChangeCollider enables only the current facing's collider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// ====================================================================================================
/// <summary>
/// 部屋内装飾品（壁飾り）
/// </summary>
// ====================================================================================================
public class RoomFurnitureBorder : RoomFurnitureFloorBase
{
	//----------------------------------------------------------------------------------------------------
	// 通常フィールド
	//----------------------------------------------------------------------------------------------------
	// 壁の割り当て範囲
	private RoomRect wallRect;

	//----------------------------------------------------------------------------------------------------
    // プロパティ
	//----------------------------------------------------------------------------------------------------
	public override bool isEnabledRelation
	{
		get
		{
			// Reports no relation support for wall decorations, though this class's CreateRelation
			// does not read this flag.
			return false;
		}
	}

    //----------------------------------------------------------------------------------------------------
    // 継承メソッド
    //----------------------------------------------------------------------------------------------------
    public override void Prepare(RoomContext context)
    {
        base.Prepare(context);

		var z = itemData.z;
        var x = itemData.x;

		RoomGridBase grid;
        // The fallback is taken only when both values are zero or below; z=0 with x=5 still reads
        // floor grid (0,5).
        if (z <= 0 && x <= 0)
        {
			// バグ対応： 壁枠がセーブデータに存在しない時、深度と間口が「0」になってしまっているため、その場合は備付時の基準位置を渡す
            grid = GetEntryGrid();
        }
        else
        {
            grid = this.context.gridFloorManager.GetGrid(z, x);
		}

        // Alignment must come before LinkToGrid, because linking reads wallRect, which Alignment
        // fills through UpdateRect.
        Alignment(grid);
        LinkToGrid(true);
    }

    public override void Loaded()
    {
		base.Loaded();

		string roomItemId = itemData.room_item_id.ToString();
		RoomAssets asset = RoomResourcesCache.instance.Get<RoomAssets>(roomItemId, "reference");
		
		// The array is sized to the renderer count, but only slots 0 (left-front) and 1
		// (right-front) get sprites; a third renderer would have no data and be skipped below.
		RoomAssets.SpriteData[] spriteData = new RoomAssets.SpriteData[rendererList.Count];
		spriteData[0] = asset.GetSpriteData("lf_" + roomItemId);
		spriteData[1] = asset.GetSpriteData("rf_" + roomItemId);

		for (int i = 0; i < rendererList.Count; i++)
		{
			if (rendererList[i] == null || spriteData[i] == null)
			{
				continue;
			}
			
			// Each renderer that has sprite data gets its own PolygonCollider2D built from the
			// asset's paths. When both renderers have data, colliderList index 0 and 1 line up
			// with the facings that ChangeCollider toggles.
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

		// The item is re-aligned after the sprites are assigned, because PlacementImage reads
		// renderer 0's sprite pivot.
		Alignment(activeGrid);

		// isPrepared has to be true before ChangeCollider runs, because ChangeCollider returns
		// early without it; the call at the end is what disables the collider of the hidden
		// facing.
		isPrepared = true;
		StartCoroutine(Prepared());

		ChangeCollider();
	}

	public override void SetGameObjectName()
	{
		gameObject.name = "Border_" + itemData.user_room_item_id + "_" + itemData.room_item_id;
		if (!string.IsNullOrEmpty(itemData.mstItem.custom_name))
		{
			gameObject.name += " (" + itemData.mstItem.custom_name + ")";
		}
	}

	public override void UpdateRect()
	{
		base.UpdateRect();

		// The wall range depends on the rect and direction just updated, so it must run after
		// base.UpdateRect.
		UpdateWallRect();
    }

	public override void LinkToGrid(bool isAttach)
	{
		// Attach and detach both look up wall grids from the current wallRect, so a detach only
		// reaches the walls that were attached if wallRect has not changed in between.
		List<RoomGridWall> walls = context.gridWallManager.Deployment(wallRect);

		// 割り当て
		if (isAttach)
		{
			// 床（微調整用）を割り当て
			context.gridFloorManager.Attach(this);

			// 壁を割り当てる
			for (int i = 0; i < walls.Count; i++)
			{
				walls[i].AttachContent(this);
			}
		}
		// 割り当て解除
		else
		{
			// 床（微調整用）を割り当て解除
			context.gridFloorManager.Detach(this);
			// 壁を割り当て解除
			for (int i = 0; i < walls.Count; i++)
			{
				walls[i].DetachContent(this);
			}
		}
	}

	public override List<RoomGridBase> GetGridsFromRect(bool isForDrawing)
	{
		// tempGridList is shared and cleared on every call, so a returned list is only valid until
		// the next call. Floor grids come first, then wall grids; isForDrawing switches only the
		// floor part to drawRect.
		tempGridList.Clear();

		// 床グリッド取得
		List<RoomGridFloor> floorGrids = context.gridFloorManager.Deployment(isForDrawing ? drawRect : rect);
		for (int i = 0; i < floorGrids.Count; i++)
		{
			tempGridList.Add(floorGrids[i]);
		}

		// 壁グリッド取得
		List<RoomGridWall> wallGrids = context.gridWallManager.Deployment(wallRect);
		for (int i = 0; i < wallGrids.Count; i++)
		{
			tempGridList.Add(wallGrids[i]);
		}

		return tempGridList;
	}

    public override void Alignment(Vector2 pos, bool isIgnoreOutside)
    {
        // The item moves only when both lookups succeed, and only if the nearest floor grid
        // differs from the active one or the nearest wall grid is on another height row. In that
        // case cell.y takes the wall grid's row before the floor grid is aligned.
        RoomGridFloor floorGrid = context.gridFloorManager.GetNearGridOfBorder(pos, isIgnoreOutside);
        RoomGridWall wallGrid = context.gridWallManager.GetNearGrid(pos, isIgnoreOutside);
        if (floorGrid == null || wallGrid == null)
        {
            return;
        }

		if (!ReferenceEquals(floorGrid, activeGrid) ||
            cell.y != wallGrid.cell.y)
        {
            cell.y = wallGrid.cell.y;
            Alignment(floorGrid);
        }
    }

	public override void Alignment(RoomGridBase grid)
	{
        if (grid == null)
		{
            return;
		}

		var floorGridManager = context.gridFloorManager;

        SetActiveGrid(grid);
		UpdateRect();   // 区画割り当て
		// CheckDirection may flip the facing, snap cell z or x to the room edge and recompute
		// rect, so the range check below sees the final footprint.
		CheckDirection();   // 逆向き
        // 「円の下側」付近にグリッドがあると表示が不正になる問題対応
        if (IsGridOutRange(rect))
        {
            SetActiveGrid(floorGridManager.AdjustFloorByRect(activeGrid, rect));
            UpdateRect();
        }
		ChangeImage();  // 表示切り替え
		// SetHeight clamps cell.y before PlacementImage turns it into a vertical offset.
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
            context.gridWallManager.Commit();
		}
    }

	public override void ChangeImage()
	{
		// Renderer 0 is shown only for left-front; every other direction uses renderer 1.
		rendererList[0].enabled = direction == (int)DIRECTION.LEFT_FRONT;
		rendererList[1].enabled = direction != (int)DIRECTION.LEFT_FRONT;
	}
	public override void PlacementImage()
	{
		RoomRect rect = entity.rect;
		RoomGridFloor gridLeftFront = context.gridFloorManager.GetGrid(rect.top, rect.left);
		RoomGridFloor gridFrontBottom = context.gridFloorManager.GetGrid(rect.bottom, rect.left); // 左前方、右前方
		RoomGridFloor gridRightBottom = context.gridFloorManager.GetGrid(rect.bottom, rect.right); // 右後方、左後方

		// 中心位置である pivot の Y オフセット
		Vector2 pivotOffset = RoomUtility.GetPivotOffset(rendererList[0].sprite, context.pivot.bottom);

		// 左前方のグリッド対角線の長さの半分
		// NOTE: 端から端までの長さだと、半分がくり抜けて見えるため
		float halfLength = Mathf.Min(gridFrontBottom.GetBottom().y, gridRightBottom.GetBottom().y);

		// 座標設定
		var prevPos = transform.localPosition;
		// x is the midpoint between the left edge of the (top, left) grid and the right edge of
		// the (bottom, right) grid.
		prevPos.x = (gridLeftFront.GetLeft().x + gridRightBottom.GetRight().x) * 0.5f;
		// y adds the pivot offset, the lower of the two bottom grid y values, and the height rows;
		// for example cell.y = 2 with a grid unit height of 10 adds 20.
		prevPos.y = pivotOffset.y + halfLength + ((entity.cell.y) * context.gridUnit.height);
		transform.localPosition = prevPos;
	}
	
	/// <summary>
	/// Keeps the item's top inside the room: with a room height of 10 and an item height of 3,
	/// cell.y is clamped to 0..7 and then handed to the floor manager as a pending height.
	/// </summary>
	protected override void SetHeight()
	{
		// 高さ補正
		cell.y = Mathf.Clamp(cell.y, 0, context.roomSize.height - size.height);
		// 高さ変動予約
        context.gridFloorManager.SetHeight(cell.y);
    }

	public override void SetRaycastTarget(bool isEnabled)
    {
		// Enabling goes through ChangeCollider, so only the current facing's collider is turned
		// back on; disabling is left to the base.
		if (isEnabled)
        {
			ChangeCollider();
        }
		else
        {
			base.SetRaycastTarget(isEnabled);
        }
    }

	protected override List<RoomContentMenuItem> GetMoveMenuItems()
	{
		List<RoomContentMenuItem> menuItems = new List<RoomContentMenuItem>();
		
		menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 10, OnMoveMenuCancel));
		menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, 20, OnMoveMenuConfirm));

		return menuItems;
	}

	protected override List<RoomContentMenuItem> GetEntryMenuItems()
	{
		List<RoomContentMenuItem> menuItems = new List<RoomContentMenuItem>();

		menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 10, OnEntryCancel));
		menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, 30, OnEntryConfirm));

		// From SHOP, a STORAGE item with value 20 is added between cancel (10) and confirm (30).
		// From STORAGE, a SERIAL_CONFIRM item with value 40 is added. Any other select type, or a
		// null selecter, adds nothing.
		if (modalSelecter != null)
		{
			switch (modalSelecter.selectType)
			{
				case RoomModalSelecterBase.SELECT_TYPE.SHOP:
					menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, 20, OnEntryStorage));
					break;
				case RoomModalSelecterBase.SELECT_TYPE.STORAGE:
					menuItems.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM, 40, OnEntrySerialConfirm));
					break;
			}
		}

        return menuItems;
	}

	/// <summary>
	/// 備付時の基準となるグリッドを取得する
	/// </summary>
    protected override RoomGridBase GetEntryGrid()
    {
        // 画面中央地点の付近のグリッドを検索する
		Vector2 screenCenterLocalPos = context.roomViewOffset.InverseTransformPoint(Vector2.zero);	// 座標変換
		// The screen origin is converted into room-local space, and a border-capable floor grid
		// near it is looked up.
		RoomGridBase grid = context.gridFloorManager.GetNearGridOfBorder(screenCenterLocalPos, false);
		// 検索対象が存在しない場合、「画面中央地点から最も近いグリッド」を取得する
		// ※ 完全に家具が被った状態から部屋変更、大型イベント準備、アバタールーム追加が行われたときの対策
		if (grid == null)
		{
			// 「左前方隅」の床グリッド
			grid = context.gridFloorManager.GetGrid(context.roomSize.depth - 1, context.roomSize.width - 1);
		}

		return grid;
    }

	//----------------------------------------------------------------------------------------------------
	// 内部メソッド
	//----------------------------------------------------------------------------------------------------
	// 床面の配置区画から壁の割り当て位置を更新する
	// 大型壁時計 左端 X=16 Y=0 深度3 間口16
	// 大型壁時計 右端 X=0 Y=16 深度16 間口3
	private void UpdateWallRect()
    {
        // Worked example with a room width and depth of 17, so both ranges are 16.
        int roomDepthRange = context.roomSize.depth - 1;
        int roomWidthRange = context.roomSize.width - 1;
        int wallWidthRange = context.wallWidth - 1;

        this.wallRect = this.rect;
		// Non-left-front facing: right is clamped to 16 and left = right - size.depth + 1, so a
		// depth of 3 gives 14..16. When the floor rect reaches the far edge, right grows by
		// size.width.
		if (direction != (int)DIRECTION.LEFT_FRONT)
        {
            this.wallRect.right = Mathf.Min(this.wallRect.right, roomWidthRange);
            this.wallRect.left = this.wallRect.right - this.size.depth + 1;
            if (this.rect.right >= roomWidthRange)
            {
                this.wallRect.right += this.size.width;
            }
        }
        else
        {
            // Left-front facing: indices start past the width range. With top 16 this gives
            // max(17, 17) = 17, and with top 10 it gives max(23, 17) = 23. right is capped at
            // wallWidth - 1, and at the depth edge left shifts back by size.width.
            this.wallRect.left = Mathf.Max(roomWidthRange + roomDepthRange - this.rect.top + 1, roomWidthRange + 1);
            this.wallRect.right = Mathf.Min(this.wallRect.left + this.size.depth - 1, wallWidthRange);
            if (this.rect.top >= roomDepthRange)
            {
                this.wallRect.left -= this.size.width;
            }
        }

        int roomHeightRange = context.roomSize.height - 1;
        // The rows run downward from topHeight - 1, clamped to the room height; topHeight 5 with a
        // height of 3 gives top 4 and bottom 2.
        this.wallRect.top = Mathf.Clamp(this.topHeight - 1, 0, roomHeightRange);
        this.wallRect.bottom = this.wallRect.top - this.size.height + 1;
    }

	private void ChangeCollider()
    {
        // 配置済みでない時(備付モーダルのプレビューなど)は、
        // 当たり判定を切り替えない
        if (!isPrepared)
        {
            return;
        }

		// The count checks allow for renderers that were skipped in Loaded and got no collider.
		if (colliderList.Count > 0)
		{
			colliderList[0].enabled = direction == (int)DIRECTION.LEFT_FRONT;    
		}
		if (colliderList.Count > 1)
		{
			colliderList[1].enabled = direction != (int)DIRECTION.LEFT_FRONT;
		}
    }

	/// <summary>
	/// 表示向きの確認処理
	/// </summary>
	private void CheckDirection()
	{
		// 表示向きを反転するかどうか
		bool isToggleDirection = false;

		int roomDepthEdge = context.roomSize.depth	- 1;
		int roomWidthEdge = context.roomSize.width - 1;
		// A right-facing item that does not reach the depth edge, or a left-front item that does
		// not reach the width edge, gets flipped.
		if (direction != (int)DIRECTION.LEFT_FRONT)
		{
			// 奥行き方向の端の壁に接していなければ反転
			isToggleDirection |= rect.top < roomDepthEdge;
		}
		else
		{
			// 間口方向の端の壁に接していなければ反転
			isToggleDirection |= rect.right < roomWidthEdge;
		}

		if (isToggleDirection)
		{
			// After the flip, the item is pinned to the wall of its new facing. A new right-front
			// facing sets cell.z to the depth edge, and a new left-front facing sets cell.x to the
			// width edge, before rect is recomputed.
			SetDirection(direction != (int)DIRECTION.LEFT_FRONT
				? (int)DIRECTION.LEFT_FRONT
				: (int)DIRECTION.RIGHT_FRONT);
		
			if (direction != (int)DIRECTION.LEFT_FRONT)
			{
				cell.z = roomDepthEdge;
			}
			else
			{
				cell.x = roomWidthEdge;
			}

			UpdateRect();
		}
	}

	protected override void CreateRelation()
	{
		// 重複処理回避
		if (isStartedRelation || isStateEntry)
		{
			return;
		}

		// relationTree is stored even when the tree has no relation. size.height is replaced by
		// the relation height only when it does, and only then is isStartedRelation set.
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

	//----------------------------------------------------------------------------------------------------
	// コールバック
	//----------------------------------------------------------------------------------------------------
	private void OnUpdateGrid(out bool ref_isStay, out List<RoomGridBase> ref_gridList)
	{
		// A negative proper height, or a cell.y below it, makes the spot unacceptable.
		int proper = context.gridFloorManager.GetProperHeight(this);

		// 適切な高さで、他の家具と重なっていないか
		bool isStay = proper >= 0 && !(cell.y < proper);

		// 壁グリッドが空いているか確認する
		List<RoomGridBase> gridList = GetGridsFromRect(true);
		// Every wall grid the item covers must be empty; floor grids count only through the
		// proper-height check.
		for (int i = 0; i < gridList.Count; i++)
		{
			if (gridList[i] is RoomGridWall)
			{
				isStay &= gridList[i].IsEmpty();
			}
		}

		if (isMoving && menu != null)
		{
			// The confirm items reflect only the grid checks. The placement limit below is applied
			// afterwards, so it affects the NG icon and tint but not these menu items.
			menu.SetEnabledItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, isStay);

			if (isEnabledSerialConfirm)
			{
				menu.SetEnabledItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM, isStay);
			}
			else
			{
				menu.SetEnabledItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM, false);
			}

            isStay &= !context.furnitureManager.IsItemPlacementLimit(this);
		}

        context.furnitureManager.ngIcon.SetActive(!isStay);

		// Tints are reject when not acceptable, ride when raised (cell.y ≥ 1), and permit at floor
		// level.
		if (!isStay)
		{
			SetColor(context.gridColor.reject);
		}
		else if (cell.y >= 1)
		{
			SetColor(context.gridColor.ride);
		}
		else
		{
			SetColor(context.gridColor.permit);
		}

		ref_isStay = isStay;
		ref_gridList = gridList;
	}

	public override void OnUpdateFloorGrid()
	{
		// Nothing is highlighted for non-owners or while waiting. Each callback runs OnUpdateGrid
		// itself, so the floor and wall passes evaluate the spot separately.
		if (!context.isOwner || isStateWait)
		{
			return;
		}

		bool isStay;
		List<RoomGridBase> gridList;
		OnUpdateGrid(out isStay, out gridList);

		Color color = context.gridColor.GetProper(this, isStay);

		for (int i = 0; i < gridList.Count; i++)
		{
			if (gridList[i] is RoomGridFloor)
			{
				// Only floor grids are highlighted here; wall grids are handled in
				// OnUpdateWallGrid.
				gridList[i].SetHighlight(this, color);
			}
		}
    }

	public override void OnUpdateWallGrid()
	{
		if (!context.isOwner || isStateWait)
		{
			return;
		}

		bool isStay;
		List<RoomGridBase> gridList;
		OnUpdateGrid(out isStay, out gridList);

		Color color = context.gridColor.GetProper(this, isStay);

		for (int i = 0; i < gridList.Count; i++)
		{
			if (gridList[i] is RoomGridWall)
			{
				// Only wall grids are highlighted here.
				gridList[i].SetHighlight(this, color);
			}
		}
	}

	/// <summary>
	/// タッチ終了時のコールバック
	/// </summary>
	public override void OnTouchEnd()
	{
		base.OnTouchEnd();
		
		// The collider for the current facing is re-applied after the base touch handling.
		ChangeCollider();
	}
}
