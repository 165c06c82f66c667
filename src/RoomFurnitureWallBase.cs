/*
 * Shared behaviour for furniture hung on walls: grid linking, dragging between wall cells, range
 * checks, menus, and placement feedback while the item is moved. Dragging calls
 * Alignment(Vector2), which only realigns when the nearest wall grid changes and records how far
 * the pointer moved, so AlignmentOneSide can push an item that crosses the corner to the side it
 * is heading for. OnUpdateWallGrid reads the cells under the item to enable or disable
 * confirmation and to tint the item and its cells. The input tracking is cleared at touch end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class RoomFurnitureWallBase : RoomFurnitureBase
{
	Vector2 inputPosition;
	/// <summary>
	/// Pointer movement between the last two grid changes. Its x sign picks the side in
	/// AlignmentOneSide.
	/// </summary>
	Vector2 moveVelocity;

	// ================================================================================
	// 抽象関数
	// ----------------------------------------------------------------------------
	protected override void InitializeItem ()
	{
		base.InitializeItem ();
		// A wall item's depth is set equal to its height because it extends up the wall and not
		// into the room.
		size.depth = size.height;
	}
	public override void UpdateRect()
	{
		RoomUtility.CreateRect(this, ref rect, cell);
		this.drawRect = rect;
	}
	public override void ForceForeground ()
	{
		// A fixed order of 450 keeps the item being moved above the other content.
		SetDrawOrder (450);
	}
	public override void LinkToGrid (bool isAttach)
	{
		if (isAttach)
		{
			context.gridWallManager.AttachToWall (this);
		}
		else
		{
			context.gridWallManager.DetachToWall (this);
		}
	}
	public override void Alignment (Vector2 pos, bool isIgnoreOutside)
	{
		// The pointer offset captured for the drag is applied first, so the item does not jump to
		// sit under the finger.
		pos += adjustMovePos;

		RoomGridWall grid = context.gridWallManager.GetNearGrid (pos, isIgnoreOutside);
		// Nothing happens while the pointer stays over the same cell, which also keeps
		// moveVelocity from resetting to zero.
		if ( !object.ReferenceEquals (grid, this.activeGrid) )
		{
			moveVelocity = pos - inputPosition;
			inputPosition = pos;

			Alignment(grid);
		}
	}
	public override void SetRaycastTarget (bool isEnabled)
	{
		if (isEnabled)
		{
			// Enabling raycasts is handed to ChangeCollider so that only the collider of the
			// visible face becomes active.
			ChangeCollider ();
		}
		else
		{
			base.SetRaycastTarget (isEnabled);
		}
	}
	protected virtual void ChangeCollider ()
	{
	}
	protected override void SelectSettings (bool isSelect)
	{
		base.SelectSettings (isSelect);

		if (!context.isOwner)
		{
			return;
		}

		if (isSelect)
		{
			// The owner's selected item remembers its grid, so a cancel can return it there, and
			// then leaves the grid so it can be moved.
			beforeGrid = activeGrid;
			LinkToGrid (false);

			ForceForeground();
		}
	}
	protected override bool IsGridOutRange (RoomRect rect)
	{
		bool isOut = false;

		// The left wall and the right wall share one column range from 0 to wallWidth−1, while
		// rows are limited by room height.
		isOut |= (rect.left < 0);
		isOut |= (rect.right > context.wallWidth - 1);
		isOut |= (rect.top > context.roomSize.height - 1);
		isOut |= (rect.bottom < 0);

		return isOut;
	}
	protected override List<RoomContentMenuItem> GetSelectMenuItems ()
	{
		var result = new List<RoomContentMenuItem> ();

		if (context.isOwner)
		{
			result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.MOVE, 10, OnSelectMenuMove));
			result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.INFORMATION, 20, OnSelectMenuInformation));
			if (!itemData.mstItem.is_not_storageable)
			{
				// Storage entries are left out for items marked as not storageable. The numbers
				// set menu order.
				result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, 30, OnSelectMenuStorage));
				result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.MULTIPLE_STORAGE, 40, OnSelectMenuMultipleStorage));
			}
		}
		else
		{
			result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.INFORMATION, 10, OnSelectMenuInformation));
		}

		for (int i = 0; i < components.Count; i++)
		{
			// Each component can append to the list or replace it, in component order.
			result = components[i].OnGetSelectMenuItems (result);
		}

		return result;
	}
	protected override List<RoomContentMenuItem> GetMoveMenuItems ()
	{
		var result = new List<RoomContentMenuItem> ();

		result.Add (new RoomContentMenuItem (DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 10, OnMoveMenuCancel));
		result.Add (new RoomContentMenuItem (DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, 20, OnMoveMenuConfirm));

		for (int i = 0; i < components.Count; i++)
		{
			result = components[i].OnGetMoveMenuItems (result);
		}

		return result;
	}
	protected override List<RoomContentMenuItem> GetEntryMenuItems ()
	{
		var result = new List<RoomContentMenuItem>();
		result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 10, OnEntryCancel));
		result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, 30, OnEntryConfirm));

		if (modalSelecter != null)
		{
			// Items from the shop menu can go straight to storage. Items taken from storage get a
			// serial confirm.
			switch (modalSelecter.selectType)
			{
				case RoomModalSelecterBase.SELECT_TYPE.SHOP:
				{
					result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, 20, OnEntryStorage));
				}
				break;
				case RoomModalSelecterBase.SELECT_TYPE.STORAGE:
				{
					result.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM, 40, OnEntrySerialConfirm));
				}
				break;
			}
		}

		for (int i = 0; i < components.Count; i++)
		{
			result = components[i].OnGetEntryMenuItems (result);
		}

		return result;
	}
	protected override void StartEntry ()
	{
		base.StartEntry ();

		// The screen origin is mapped into room space to find a wall cell near the view.
		Vector2 zero = context.roomViewOffset.InverseTransformPoint(Vector2.zero);
		RoomGridBase near = context.gridWallManager.GetNearGrid (zero, false);
		if (near == null)
		{
			// When no cell is near, the item starts at the middle column of the top row.
			near = context.gridWallManager.GetGrid (context.wallWidth / 2, context.roomSize.height - 1);
		}
		Alignment (near);

		beforeGrid = activeGrid;
	}
	protected void AlignmentOneSide()
	{
		RoomGridWallManager wallManager = context.gridWallManager;
		RoomSize roomSize = context.roomSize;
		// This runs only when the rect crosses the corner column roomSize.width. Moving right
		// anchors the item at that column. Otherwise its right edge is placed just before the
		// corner: with width 6 and span 3 the anchor column is 6−3−1 = 2.
		if (rect.left < roomSize.width && rect.right >= roomSize.width)
		{
			if (moveVelocity.x > 0.0f)
			{
				SetActiveGrid (wallManager.GetGrid (roomSize.width, cell.z));
				UpdateRect ();
			}
			else
			{
				int width = context.roomSize.width - (rect.right - rect.left) - 1;
				SetActiveGrid (wallManager.GetGrid (width, cell.z));
				UpdateRect ();
			}
		}
	}


	// ================================================================================
	// 状態に応じた処理
	// ----------------------------------------------------------------------------
	public override void OnUpdateWallGrid ()
	{
		// Placement feedback applies only to the owner's item while it is being moved or entered.
		if (!context.isOwner || isStateWait)
		{
			return;
		}

		List<RoomGridBase> grids = GetGridsFromRect (true);
		bool isEmpty = true;
		for (int i = 0; i < grids.Count; i++)
		{
			// The item counts as placeable only if every cell it covers is empty. An empty list
			// also counts as placeable.
			isEmpty &= grids[i].IsEmpty();
		}

		if (isMoving && menu != null)
		{
			menu.SetEnabledItem (DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, isEmpty);
			// Serial confirm also needs isEnabledSerialConfirm to be true.
			menu.SetEnabledItem (DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM, isEmpty && isEnabledSerialConfirm);
		}
		context.furnitureManager.ngIcon.SetActive (!isEmpty);

		Color gridColor = context.gridColor.GetProper (this, isEmpty);
		for (int i = 0; i < grids.Count; i++)
		{
			grids[i].SetHighlight (this, gridColor);
		}

		if (isEmpty)
		{
			SetColor (context.gridColor.permit);
		}
		else
		{
			SetColor (context.gridColor.reject);
		}
	}
	public override void OnTouchEnd ()
	{
		base.OnTouchEnd ();
		ChangeCollider ();

		// Clearing both values means the next drag records movement from the origin.
		inputPosition = moveVelocity = Vector2.zero;
	}
}
