/*
 * Places a wall-mounted item on the wall grid and shows it from whichever wall face its grid cell
 * belongs to. Prepare links the item to its saved grid at once. Loaded builds the two face sprites
 * and their polygon colliders, then aligns the item and marks it prepared. Alignment snaps the
 * item onto one wall side, pulls it back inside range, works out its image position and draw
 * order, and commits the grid manager. The face chosen by isLeft also decides which renderer and
 * which collider are switched on.
 */
using UnityEngine;
using DG.Tweening;


public class RoomFurnitureWall : RoomFurnitureWallBase
{
	// ================================================================================
	// 抽象関数
	// ----------------------------------------------------------------------------
	public override void Prepare (RoomContext context)
	{
		base.Prepare (context);

		// 最初から見えているものなので登録はここで行う
		RoomGridBase grid = this.context.gridWallManager.GetGrid (itemData.x, itemData.y);
		this.Alignment (grid);
		this.LinkToGrid (true);
	}
	public override void Loaded ()
	{
		base.Loaded ();

		string path = itemData.room_item_id.ToString ();
		RoomAssets assets = RoomResourcesCache.instance.Get<RoomAssets>(path, "reference");
		RoomAssets.SpriteData[] spriteData = new RoomAssets.SpriteData[rendererList.Count];

		// Slot 0 holds the front-left face and slot 1 the front-right face. Both are keyed by
		// room_item_id, with no group sub-id.
		spriteData [0] = assets.GetSpriteData ("lf_" + path);
		spriteData [1] = assets.GetSpriteData ("rf_" + path);

		for (int i = 0; i < rendererList.Count; i++)
		{
			if (rendererList[i] == null || spriteData[i] == null)
			{
				continue;
			}
			// Collider shapes come from path data stored with each sprite. This runs once per
			// face, so calling Loaded a second time would add more colliders.
			var collider = rendererList[i].gameObject.AddComponent<PolygonCollider2D>();
			for (int j = 0; j < spriteData[i].paths.Length; j++)
			{
				collider.pathCount = spriteData[i].paths.Length;
				collider.SetPath (spriteData[i].paths[j].index, spriteData[i].paths[j].path);
			}
			colliderList.Add(collider);
			rendererList[i].sprite = spriteData[i].sprite;
		}

		inputModule = this.gameObject.AddComponent<RoomFurnitureInputModule>();
		inputModule.Prepare(context, this);

		this.Alignment (activeGrid);

		isPrepared = true;
		StartCoroutine (Prepared ());
		// ChangeCollider returns early until isPrepared is set, so it has to come after the flag
		// is set.
		ChangeCollider ();
	}
	public override void SetGameObjectName ()
	{
		gameObject.name = "Wall_" + itemData.user_room_item_id + "_" + itemData.room_item_id;
		if (!string.IsNullOrEmpty (itemData.mstItem.custom_name))
		{
			gameObject.name += " (" + itemData.mstItem.custom_name + ")";
		}
	}
	Sprite GetCurrentSprite ()
	{
		RoomGridWall grid = (activeGrid as RoomGridWall);
		// On a left-wall grid the right-front sprite (slot 1) is shown, and the left-front sprite
		// otherwise, the same as in ChangeImage.
		return (grid.isLeft ? this.rendererList [1].sprite : this.rendererList [0].sprite);
	}
	public override void ChangeImage ()
	{
		RoomGridWall grid = (activeGrid as RoomGridWall);
		this.rendererList [0].enabled = !grid.isLeft;
		this.rendererList [1].enabled = grid.isLeft;
	}
	public override void Alignment (RoomGridBase grid)
	{
		if (grid == null)
		{
			return;
		}

		var gridWallManager = context.gridWallManager;

		SetActiveGrid(grid);
		UpdateRect();

		// An item that spans the corner is moved fully onto one side before the range check.
		AlignmentOneSide();

		if (IsGridOutRange (rect))
		{
			SetActiveGrid (gridWallManager.AdjustWallByRect (activeGrid, rect));
			UpdateRect ();
		}

		// cell.y takes the vertical wall row from cell.z, and the draw-order sum below relies on
		// that.
		this.cell.y = this.cell.z;

		ChangeImage ();
		PlacementImage ();

		if (isPrepared || isStateEntry)
		{
			context.contentChaser.SetTarget (this);
		}

		if (isStateWait)
		{
			// Columns past the first wall are counted back from the far end. With roomSize.width
			// 6, wallWidth 12 and cell (8, y 3): order = 9, which is greater than 6, so it becomes
			// 12−1−9 = 2. Adding 3+1 gives 6, and the draw order is 7.
			int order = cell.x + 1;
			if (order > context.roomSize.width)
			{
				order = context.wallWidth - 1 - order;
			}
			order += cell.y + 1;

			SetDrawOrder(order + 1);
		}

		context.gridWallManager.Commit ();
	}
	public override void PlacementImage ()
	{
		RoomGridWall grid = (activeGrid as RoomGridWall);
		RoomGridWallManager wallManager = context.gridWallManager;

		RoomGridWall leftTopGrid = wallManager.GetGrid(this.rect.left, this.rect.top);
		RoomGridWall rightTopGrid = wallManager.GetGrid(this.rect.right, this.rect.top);
		RoomGridWall leftBottomGrid = wallManager.GetGrid(this.rect.left, this.rect.bottom);
		RoomGridWall rightBottomGrid = wallManager.GetGrid(this.rect.right, this.rect.bottom);
		// The item rests on the bottom corner on the side of the wall it is attached to.
		RoomGridWall shortestGrid = (grid.isLeft ? leftBottomGrid : rightBottomGrid);

		Sprite sprite = GetCurrentSprite ();

		Vector2 offset = RoomUtility.GetPivotOffset (sprite, context.pivot.bottom);
		// The lower of the two bottom corners is used, because wall cells are drawn slanted.
		float bottom = Mathf.Min (shortestGrid.GetLeftBottom ().y, shortestGrid.GetRightBottom ().y);
		Vector3 localPos = transform.localPosition;
		// The horizontal position is the midpoint between the outer top corners of the item's
		// leftmost and rightmost cells.
		localPos.x = (leftTopGrid.GetLeftTop().x + rightTopGrid.GetRightTop().x) * 0.5f;
		localPos.y = offset.y + bottom;

		transform.localPosition = localPos;
	}
	protected override void ChangeCollider ()
	{
		if (!isPrepared)
		{
			return;
		}

		RoomGridWall grid = (activeGrid as RoomGridWall);

		if (colliderList.Count > 0)
		{
			colliderList[0].enabled = !grid.isLeft;
		}
		if (colliderList.Count > 1)
		{
			colliderList[1].enabled = grid.isLeft;
		}
	}
}
