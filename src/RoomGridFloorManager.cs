/*
 * Builds and owns the room's depth-by-width grid of floor cells. It turns cells on and off for
 * furniture placement and answers placement, stacking and path-finding questions over them.
 * Prepare creates every cell and then links neighbours. After that, Attach and Detach register
 * content on the cells its rect covers, and the placement checks read each cell's stacking data.
 * Visibility is driven by a per-frame state machine in LateUpdate, triggered through SetActive,
 * Commit and SetHeight. Several queries share one scratch list, and Deployment returns that same
 * list, so its contents are only valid until the next such call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomGridFloorManager : ContentsBehaviour
{
	private RoomContext context;

	private RoomGridFloor[,] gridMap;

	/// <summary>
	/// Requested visibility. A true value is applied at once, while false is carried out by
	/// LateUpdate.
	/// </summary>
	private bool isActive;

	/// <summary>
	/// Set on the frame after a Commit; the grid is refreshed on the frame after that.
	/// </summary>
	private bool isApplyGrid;

	/// <summary>
	/// Shared scratch buffer that the search methods and Deployment clear and refill.
	/// </summary>
	private List<RoomGridFloor> tempGridList;

	/// <summary>
	/// Height level whose surfaces are being shown; SetHeight lifts the grid transform to it.
	/// </summary>
	public int focusHeight
	{
		get;
		private set;
	}

	public bool isCommit
	{
		get;
		private set;
	}

	/// <summary>
	/// Number of non-empty cells, recounted after every Attach or Detach.
	/// </summary>
	public int useGridCount
	{
		get;
		private set;
	}

	/// <summary>
	/// Example: 36 floor cells with a limit factor of 0.5 give 18.
	/// </summary>
	public int useGridLimit
	{
		get
		{
			return Mathf.RoundToInt(this.context.floorCount * this.context.itemPlacementLimit);
		}
	}

	public void Prepare(RoomContext context)
	{
		this.context = context;
		this.focusHeight = 0;
		this.useGridCount = 0;
		this.isCommit = false;
		this.tempGridList = new List<RoomGridFloor>();
		RoomSize roomSize = this.context.roomSize;
		// Indexed [z, x]: the first index runs over depth, the second over width.
		this.gridMap = new RoomGridFloor[roomSize.depth, roomSize.width];
		for (int i = 0; i < roomSize.depth; i++)
		{
			for (int j = 0; j < roomSize.width; j++)
			{
				RoomGridFloor roomGridFloor = PrefabBehaviour.Load<RoomGridFloor>("Prefabs/Parts/Room/RoomGridFloor", base.transform, true, null);
				roomGridFloor.Prepare(this.context, i, j);
				roomGridFloor.Show(null);
				this.gridMap[i, j] = roomGridFloor;
			}
		}
		// Neighbours are linked in a second pass because each cell looks its neighbours up through
		// GetGrid, so all cells must exist first.
		for (int k = 0; k < roomSize.depth; k++)
		{
			for (int l = 0; l < roomSize.width; l++)
			{
				this.gridMap[k, l].SetAdjacency();
			}
		}
		this.isApplyGrid = false;
		this.SetActive(false);
	}

	/// <summary>
	/// Switching on activates the object and commits immediately. Switching off only records the
	/// flag, and LateUpdate does the hiding.
	/// </summary>
	public void SetActive(bool isActive)
	{
		this.isActive = isActive;
		if (this.isActive && !base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
			this.Commit();
		}
	}

	public void Commit()
	{
		this.isCommit = true;
	}

	/// <summary>
	/// Runs a three-step cycle. With isActive false, it hides everything and resets height and
	/// flags. After a Commit, the first frame only sets isApplyGrid, and the next frame clears both
	/// flags and refreshes the cells, so a commit shows one frame late.
	/// </summary>
	private void LateUpdate()
	{
		if (!this.isActive)
		{
			base.gameObject.SetActive(false);
			this.SetHeight(0);
			this.isApplyGrid = (this.isCommit = false);
			this.SetActiveGridAll(false);
		}
		else if (this.isCommit && !this.isApplyGrid)
		{
			this.isApplyGrid = true;
		}
		else if (this.isApplyGrid)
		{
			this.isCommit = (this.isApplyGrid = false);
			RoomFurnitureBase selectItem = this.context.furnitureManager.selectItem;
			// In clipping mode, unless a floor item is being moved, the cells are only refreshed,
			// without changing which ones are active.
			if (this.context.sideMenu.isClippingMode && (!RoomUtility.IsFurnitureFloor(selectItem) || !selectItem.isMoving))
			{
				this.ApplyGrid();
			}
			else
			{
				// At floor level, or for a border item, every cell is shown. At a raised focus
				// height, only the surfaces the item can land on are shown.
				if (this.focusHeight == 0 || RoomUtility.IsFurnitureBorder(selectItem))
				{
					this.SetActiveGridAll(true);
				}
				else
				{
					if (this.focusHeight >= 1)
					{
						this.ShowGridUpside(selectItem);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets every cell's active flag and then refreshes, so the selected item and border
	/// restrictions are reapplied.
	/// </summary>
	private void SetActiveGridAll(bool isActive)
	{
		for (int i = 0; i < this.context.roomSize.depth; i++)
		{
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				this.gridMap[i, j].SetActive(isActive);
			}
		}
		this.ApplyGrid();
	}

	/// <summary>
	/// For each cell stacked at least up to focusHeight, brings the selected item to the foreground
	/// there when it would land exactly at focusHeight on a ride partner. GetProperHeight resets
	/// under for each cell.
	/// </summary>
	private void ShowGridUpside(RoomContentBase selectItem)
	{
		if (selectItem != null)
		{
			RoomContentBase under = null;
			for (int i = 0; i < this.context.roomSize.depth; i++)
			{
				for (int j = 0; j < this.context.roomSize.width; j++)
				{
					RoomGridFloor roomGridFloor = this.gridMap[i, j];
					if (roomGridFloor.size.height >= this.focusHeight)
					{
						int properHeight = roomGridFloor.GetProperHeight(this.focusHeight, selectItem.size.height, ref under);
						if (RoomUtility.IsRidePartner(under) && properHeight == this.focusHeight)
						{
							roomGridFloor.SetForeground(selectItem);
						}
					}
				}
			}
			this.ApplyGrid();
		}
	}

	/// <summary>
	/// Order matters: the selected floor item updates first, then border items narrow the active
	/// cells, then each cell applies its state.
	/// </summary>
	private void ApplyGrid()
	{
		RoomFurnitureBase selectItem = this.context.furnitureManager.selectItem;
		if (RoomUtility.IsFurnitureFloor(selectItem))
		{
			selectItem.OnUpdateFloorGrid();
		}
		this.IgnoreGridAtBorderItem();
		for (int i = 0; i < this.context.roomSize.depth; i++)
		{
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				this.gridMap[i, j].Apply();
			}
		}
	}

	/// <summary>
	/// For a border item of width w, cells with z below depth - w and x below width - w stay active
	/// only if highlighted. Example: in an 8 by 8 room with w 2, z and x 0 to 5 are restricted, and
	/// the last two rows and columns are left as they were.
	/// </summary>
	private void IgnoreGridAtBorderItem()
	{
		RoomContentBase selectItem = this.context.furnitureManager.selectItem;
		if (RoomUtility.IsFurnitureBorder(selectItem))
		{
			int width = selectItem.size.width;
			for (int i = 0; i < this.context.roomSize.depth - width; i++)
			{
				for (int j = 0; j < this.context.roomSize.width - width; j++)
				{
					RoomGridFloor roomGridFloor = this.gridMap[i, j];
					roomGridFloor.SetActive(roomGridFloor.isHighlight);
				}
			}
		}
	}

	/// <summary>
	/// Only a change of height does any work. It hides all cells and lifts the grid by focusHeight
	/// grid units; for example, height 2 with a unit height of 16 gives y 32.
	/// </summary>
	public void SetHeight(int height)
	{
		if (this.focusHeight != height)
		{
			this.focusHeight = height;
			this.SetActiveGridAll(false);
			base.transform.SetLocalPositionY(this.focusHeight * this.context.gridUnit.height);
		}
	}

	/// <summary>
	/// Inverse of the cell index: index 15 in a room 6 wide gives z 2, x 3.
	/// </summary>
	public RoomGridFloor GetGrid(int index)
	{
		int z = index / this.context.roomSize.width;
		int x = index % this.context.roomSize.width;
		return this.GetGrid(z, x);
	}

	/// <summary>
	/// Returns null for coordinates outside the room, which is how edge cells get null neighbours.
	/// </summary>
	public RoomGridFloor GetGrid(int z, int x)
	{
		RoomGridFloor result;
		if (!this.IsInsideOfRoomFloor(z, x))
		{
			result = null;
		}
		else
		{
			result = this.gridMap[z, x];
		}
		return result;
	}

	/// <summary>
	/// Picks a random empty cell, or returns null when no cell is empty.
	/// </summary>
	public RoomGridFloor GetEmptyGrid()
	{
		RoomGridFloor result = null;
		this.tempGridList.Clear();
		for (int i = 0; i < this.context.roomSize.depth; i++)
		{
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				if (this.gridMap[i, j].IsEmpty())
				{
					this.tempGridList.Add(this.gridMap[i, j]);
				}
			}
		}
		if (this.tempGridList.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, this.tempGridList.Count);
			result = this.tempGridList[index];
		}
		return result;
	}

	/// <summary>
	/// Same random pick, but skipping the given cells; a null or empty ignore list falls back to
	/// the plain version.
	/// </summary>
	public RoomGridFloor GetEmptyGrid(List<RoomGridFloor> ignoreGrids)
	{
		RoomGridFloor result;
		if (ignoreGrids == null || ignoreGrids.Count <= 0)
		{
			result = this.GetEmptyGrid();
		}
		else
		{
			RoomGridFloor picked = null;
			this.tempGridList.Clear();
			for (int i = 0; i < this.context.roomSize.depth; i++)
			{
				for (int j = 0; j < this.context.roomSize.width; j++)
				{
					if (this.gridMap[i, j].IsEmpty() && !ignoreGrids.Contains(this.gridMap[i, j]))
					{
						this.tempGridList.Add(this.gridMap[i, j]);
					}
				}
			}
			if (this.tempGridList.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, this.tempGridList.Count);
				picked = this.tempGridList[index];
			}
			result = picked;
		}
		return result;
	}

	/// <summary>
	/// Restricts the random pick to a centred window whose size is clamped between 2 and the room
	/// size. Example: depth 10 and range 4 give rows 3 to 6. Depth 9 gives rows 2 to 6, because an
	/// odd remainder widens the window by one.
	/// </summary>
	public RoomGridFloor GetEmptyGrid(int rangeFromCenter)
	{
		RoomGridFloor result = null;
		int rows = Mathf.Clamp(rangeFromCenter, 2, this.context.roomSize.depth);
		int cols = Mathf.Clamp(rangeFromCenter, 2, this.context.roomSize.width);
		int rowFirst = (this.context.roomSize.depth - rows) / 2;
		int rowLast = this.context.roomSize.depth - rowFirst - 1;
		int colFirst = (this.context.roomSize.width - cols) / 2;
		int colLast = this.context.roomSize.width - colFirst - 1;
		this.tempGridList.Clear();
		for (int i = 0; i < this.context.roomSize.depth; i++)
		{
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				if (this.gridMap[i, j].IsEmpty() && i >= rowFirst && i <= rowLast && j >= colFirst && j <= colLast)
				{
					this.tempGridList.Add(this.gridMap[i, j]);
				}
			}
		}
		if (this.tempGridList.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, this.tempGridList.Count);
			result = this.tempGridList[index];
		}
		return result;
	}

	/// <summary>
	/// Finds the nearest cell centre by straight-line distance. The result is null only when
	/// isIgnoreOutside is set and pos lies outside the floor diamond.
	/// </summary>
	public RoomGridFloor GetNearGrid(Vector2 pos, bool isIgnoreOutside)
	{
		RoomGridFloor result;
		if (isIgnoreOutside && !this.IsInsideOfRoomFloor(pos))
		{
			result = null;
		}
		else
		{
			RoomGridFloor nearest = null;
			float minDistance = 3.40282347E+38f;
			for (int i = 0; i < this.context.roomSize.depth; i++)
			{
				for (int j = 0; j < this.context.roomSize.width; j++)
				{
					RoomGridFloor roomGridFloor = this.gridMap[i, j];
					float distance = Vector2.Distance(pos, roomGridFloor.GetCenter());
					if (distance < minDistance)
					{
						minDistance = distance;
						nearest = roomGridFloor;
					}
				}
			}
			result = nearest;
		}
		return result;
	}

	/// <summary>
	/// Candidates are the last column and the last row, with the shared corner listed twice. Both
	/// pos.y and the compared y are zero, so only horizontal distance decides.
	/// </summary>
	public RoomGridFloor GetNearGridOfBorder(Vector2 pos, bool isIgnoreOutside)
	{
		RoomGridFloor result;
		if (isIgnoreOutside && !this.IsInsideOfRoomFloor(pos))
		{
			result = null;
		}
		else
		{
			RoomGridFloor nearest = null;
			float minDistance = 3.40282347E+38f;
			int lastZ = this.context.roomSize.depth - 1;
			int lastX = this.context.roomSize.width - 1;
			this.tempGridList.Clear();
			for (int i = 0; i < this.context.roomSize.depth; i++)
			{
				this.tempGridList.Add(this.gridMap[i, lastX]);
			}
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				this.tempGridList.Add(this.gridMap[lastZ, j]);
			}
			Vector2 center = Vector2.zero;
			pos.y = 0f;
			for (int k = 0; k < this.tempGridList.Count; k++)
			{
				center.x = this.tempGridList[k].GetCenter().x;
				float distance = Vector2.Distance(pos, center);
				if (distance < minDistance)
				{
					minDistance = distance;
					nearest = this.tempGridList[k];
				}
			}
			result = nearest;
		}
		return result;
	}

	/// <summary>
	/// Like GetNearGrid, but only empty cells qualify, so the result is also null when no cell is
	/// empty.
	/// </summary>
	public RoomGridFloor GetNearEmptyGrid(Vector2 pos, bool isIgnoreOutside)
	{
		RoomGridFloor result;
		if (isIgnoreOutside && !this.IsInsideOfRoomFloor(pos))
		{
			result = null;
		}
		else
		{
			RoomGridFloor nearest = null;
			float minDistance = 3.40282347E+38f;
			this.tempGridList.Clear();
			for (int i = 0; i < this.context.roomSize.depth; i++)
			{
				for (int j = 0; j < this.context.roomSize.width; j++)
				{
					if (this.gridMap[i, j].IsEmpty())
					{
						this.tempGridList.Add(this.gridMap[i, j]);
					}
				}
			}
			for (int k = 0; k < this.tempGridList.Count; k++)
			{
				float distance = Vector2.Distance(pos, this.tempGridList[k].GetCenter());
				if (distance < minDistance)
				{
					minDistance = distance;
					nearest = this.tempGridList[k];
				}
			}
			result = nearest;
		}
		return result;
	}

	/// <summary>
	/// These four methods return the corner cells of the diamond as RoomGridFloor.Prepare lays them
	/// out: left is max z with x 0, right is z 0 with max x, top is both maxima, and bottom is (0,
	/// 0).
	/// </summary>
	public RoomGridFloor GetLeft()
	{
		return this.gridMap[this.context.roomSize.depth - 1, 0];
	}

	public RoomGridFloor GetRight()
	{
		return this.gridMap[0, this.context.roomSize.width - 1];
	}

	public RoomGridFloor GetTop()
	{
		return this.gridMap[this.context.roomSize.depth - 1, this.context.roomSize.width - 1];
	}

	public RoomGridFloor GetBottom()
	{
		return this.gridMap[0, 0];
	}

	/// <summary>
	/// Clamps the rect to the grid and returns the cells row by row from bottom to top, left to
	/// right, inside the shared tempGridList. A rect lying wholly outside yields an empty list.
	/// </summary>
	public List<RoomGridFloor> Deployment(RoomRect rect)
	{
		this.tempGridList.Clear();
		int lastZ = this.context.roomSize.depth - 1;
		int lastX = this.context.roomSize.width - 1;
		int left = (rect.left >= 0) ? rect.left : 0;
		int right = (rect.right <= lastX) ? rect.right : lastX;
		int top = (rect.top <= lastZ) ? rect.top : lastZ;
		int bottom = (rect.bottom >= 0) ? rect.bottom : 0;
		for (int i = bottom; i <= top; i++)
		{
			for (int j = left; j <= right; j++)
			{
				this.tempGridList.Add(this.gridMap[i, j]);
			}
		}
		return this.tempGridList;
	}

	/// <summary>
	/// Moves the center cell back by however far the rect sticks out of the room on each axis, then
	/// clamps the result to the grid.
	/// </summary>
	public RoomGridFloor AdjustFloorByRect(RoomGridBase center, RoomRect rect)
	{
		int outRangeDepth = this.GetOutRangeDepth(rect);
		int outRangeWidth = this.GetOutRangeWidth(rect);
		int lastZ = this.context.roomSize.depth - 1;
		int lastX = this.context.roomSize.width - 1;
		int z = Mathf.Clamp(center.cell.z - outRangeDepth, 0, lastZ);
		int x = Mathf.Clamp(center.cell.x - outRangeWidth, 0, lastX);
		return this.gridMap[z, x];
	}

	/// <summary>
	/// Returns the overflow past the far edge; for example, top 9 in a depth of 8 gives 2. A
	/// negative bottom is returned as it is, so subtracting it shifts the center the other way.
	/// </summary>
	private int GetOutRangeDepth(RoomRect rect)
	{
		int result;
		if (rect.top >= this.context.roomSize.depth)
		{
			result = rect.top - this.context.roomSize.depth + 1;
		}
		else
		{
			if (rect.bottom < 0)
			{
				result = rect.bottom;
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}

	private int GetOutRangeWidth(RoomRect rect)
	{
		int result;
		if (rect.left < 0)
		{
			result = rect.left;
		}
		else
		{
			if (rect.right >= this.context.roomSize.width)
			{
				result = rect.right - this.context.roomSize.width + 1;
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}

	public bool IsInsideOfRoomFloor(RoomAxis cell)
	{
		return this.IsInsideOfRoomFloor(cell.z, cell.x);
	}

	/// <summary>
	/// True only when z lies in 0 to depth - 1 and x lies in 0 to width - 1.
	/// </summary>
	public bool IsInsideOfRoomFloor(int z, int x)
	{
		bool isInside = true;
		isInside &= (z >= 0 && z < this.context.roomSize.depth);
		return isInside & x >= 0 && x < this.context.roomSize.width;
	}

	/// <summary>
	/// Tests pos against the diamond formed by the outer vertices of the four corner cells.
	/// </summary>
	public bool IsInsideOfRoomFloor(Vector2 pos)
	{
		Vector2 vector = this.GetTop().GetTop();
		Vector2 vector2 = this.GetRight().GetRight();
		Vector2 vector3 = this.GetBottom().GetBottom();
		Vector2 vector4 = this.GetLeft().GetLeft();
		return RoomUtility.IsInsideRect(vector, vector2, vector3, vector4, pos);
	}

	public void CreateRelationTree(ref RoomFurnitureRelationNode ref_relationNode)
	{
		this.CreateRelationTree(ref ref_relationNode, ref_relationNode.node);
	}

	/// <summary>
	/// On every cell the node covers, relation-enabled furniture whose base sits exactly at the
	/// node's top height becomes a branch. It then recurses into every branch to build the stack
	/// resting above it.
	/// </summary>
	public void CreateRelationTree(ref RoomFurnitureRelationNode ref_relationNode, RoomFurnitureBase node)
	{
		List<RoomGridFloor> list = this.Deployment(node.rect);
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				RoomFurnitureBase roomFurnitureBase = list[i].GetContent(node.topHeight) as RoomFurnitureBase;
				if (roomFurnitureBase != null && roomFurnitureBase.isEnabledRelation)
				{
					ref_relationNode.AddBranch(roomFurnitureBase);
				}
			}
		}
		for (int j = 0; j < ref_relationNode.branches.Count; j++)
		{
			RoomFurnitureRelationNode roomFurnitureRelationNode = ref_relationNode.branches[j];
			this.CreateRelationTree(ref roomFurnitureRelationNode);
		}
	}

	/// <summary>
	/// For content that rides on others, returns the highest landing height over its cells, or -1
	/// as soon as any cell refuses. Content that does not ride returns 0 if it can stand on the
	/// floor everywhere it covers, and -1 otherwise.
	/// </summary>
	public int GetProperHeight(RoomContentBase content)
	{
		List<RoomGridBase> gridsFromRect = content.GetGridsFromRect(false);
		int result = 0;
		RoomContentBase under = null;
		if (RoomUtility.IsRideSelf(content))
		{
			for (int i = 0; i < gridsFromRect.Count; i++)
			{
				RoomGridFloor roomGridFloor = gridsFromRect[i] as RoomGridFloor;
				if (roomGridFloor != null)
				{
					int properHeight = roomGridFloor.GetProperHeight(0, content.size.height, ref under);
					bool canRest = true;
					// Resting above the floor needs a ride partner whose rect contains the
					// content's rect; border content is allowed regardless.
					if (properHeight >= 1 && under != null)
					{
						canRest &= RoomUtility.IsRidePartner(under);
						canRest &= RoomUtility.IsContainRect(content.rect, under.rect);
						canRest |= RoomUtility.IsFurnitureBorder(content);
					}
					if (!canRest)
					{
						properHeight = -1;
					}
					if (properHeight > result)
					{
						result = properHeight;
					}
					if (properHeight < 0)
					{
						result = properHeight;
						break;
					}
				}
			}
		}
		else
		{
			bool canSitOnFloor = true;
			for (int j = 0; j < gridsFromRect.Count; j++)
			{
				RoomGridFloor roomGridFloor = gridsFromRect[j] as RoomGridFloor;
				if (roomGridFloor != null)
				{
					RoomContentBase lowContent = roomGridFloor.lowContent;
					if (lowContent != null)
					{
						// Flat content may only use a cell where the lowest furniture's top is
						// above 0. Taller content must fit on the floor beneath everything already
						// there.
						if (content.size.height == 0)
						{
							canSitOnFloor &= (lowContent.topHeight >= 1);
						}
						else
						{
							canSitOnFloor &= (roomGridFloor.GetProperHeight(0, content.size.height, ref under) == 0);
						}
					}
				}
			}
			result = (canSitOnFloor ? 0 : -1);
		}
		return result;
	}

	/// <summary>
	/// Each covered cell re-sorts its contents and updates its height. The content's action points
	/// and draw order are then registered, and the used-cell count is refreshed.
	/// </summary>
	public void Attach(RoomContentBase content)
	{
		List<RoomGridFloor> list = this.Deployment(content.rect);
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				list[i].AttachContent(content);
				list[i].SetDefaultDrawOrder();
			}
			this.AddActionPoint(content);
			this.context.drawOrder.Register(content, false);
			this.UpdateUseGridCount();
		}
	}

	public void Detach(RoomContentBase content)
	{
		List<RoomGridFloor> list = this.Deployment(content.rect);
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				list[i].DetachContent(content);
			}
			this.RemoveActionPoint(content);
			this.context.drawOrder.Remove(content);
			this.UpdateUseGridCount();
		}
	}

	/// <summary>
	/// Action points whose cell lies outside the grid are skipped; RemoveActionPoint mirrors this.
	/// </summary>
	private void AddActionPoint(RoomContentBase content)
	{
		if (content.entity.isExistActionPoint)
		{
			RoomActionPoint roomActionPoint = null;
			for (int i = 0; i < content.entity.actionPoints.Count; i++)
			{
				roomActionPoint = content.entity.actionPoints[i];
				if (this.IsInsideOfRoomFloor(roomActionPoint.cell))
				{
					this.gridMap[roomActionPoint.cell.z, roomActionPoint.cell.x].AddActionPoint(roomActionPoint);
				}
			}
		}
	}

	private void RemoveActionPoint(RoomContentBase content)
	{
		if (content.entity.isExistActionPoint)
		{
			RoomActionPoint roomActionPoint = null;
			for (int i = 0; i < content.entity.actionPoints.Count; i++)
			{
				roomActionPoint = content.entity.actionPoints[i];
				if (this.IsInsideOfRoomFloor(roomActionPoint.cell))
				{
					this.gridMap[roomActionPoint.cell.z, roomActionPoint.cell.x].RemoveActionPoint(roomActionPoint);
				}
			}
		}
	}

	private void UpdateUseGridCount()
	{
		this.useGridCount = 0;
		for (int i = 0; i < this.context.roomSize.depth; i++)
		{
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				if (!this.gridMap[i, j].IsEmpty())
				{
					this.useGridCount++;
				}
			}
		}
	}

	/// <summary>
	/// With isIgnoreObstacle, returns a straight two-leg path. Otherwise it finds the cell closest
	/// to end that is reachable through empty cells and routes to it, returning null when that cell
	/// is start itself. Popping the stack gives the cells in walking order.
	/// </summary>
	public Stack<RoomGridFloor> GetRoute(RoomGridFloor start, RoomGridFloor end, bool isIgnoreObstacle)
	{
		Stack<RoomGridFloor> result = null;
		if (isIgnoreObstacle)
		{
			result = this.SearchRoute(start, end);
		}
		else
		{
			RoomGridFloor roomGridFloor = this.SearchNearestFloor(start, end);
			if (roomGridFloor.index != start.index)
			{
				// The nearest-cell search leaves minStep values behind that would prune the route
				// search, so the nodes are reset again.
				this.InitializeFloorNode();
				result = this.SearchRoute(start, start, roomGridFloor, 0);
			}
		}
		return result;
	}

	private void InitializeFloorNode()
	{
		for (int i = 0; i < this.context.roomSize.depth; i++)
		{
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				this.gridMap[i, j].node.Initialize();
			}
		}
	}

	private RoomGridFloor SearchNearestFloor(RoomGridFloor start, RoomGridFloor end)
	{
		this.InitializeFloorNode();
		start.node.distance = Vector2.Distance(end.GetCenter(), start.GetCenter());
		return this.SearchNearestFloor(start, end, start, 0);
	}

	/// <summary>
	/// Depth-first search over empty cells that tracks which reached cell is closest to end. A cell
	/// is entered again only when reached in fewer steps than before. Branches stop once they can
	/// no longer beat a step count already recorded for end. isPass is cleared on return so other
	/// paths may cross this cell.
	/// </summary>
	private RoomGridFloor SearchNearestFloor(RoomGridFloor floor, RoomGridFloor end, RoomGridFloor nearest, int step)
	{
		floor.node.minStep = step;
		floor.node.isPass = true;
		step++;
		if (floor.node.distance < 0f)
		{
			floor.node.distance = Vector2.Distance(end.GetCenter(), floor.GetCenter());
		}
		if (floor.node.distance < nearest.node.distance)
		{
			nearest = floor;
		}
		if (floor.index == end.index)
		{
			nearest = floor;
		}
		else
		{
			if (step < end.node.minStep)
			{
				for (int i = 0; i < floor.nextFloor.Length; i++)
				{
					RoomGridFloor roomGridFloor = floor.nextFloor[i];
					if (roomGridFloor != null)
					{
						if (!roomGridFloor.node.isPass && step < roomGridFloor.node.minStep && roomGridFloor.IsEmpty())
						{
							RoomGridFloor branchNearest = this.SearchNearestFloor(roomGridFloor, end, nearest, step);
							if (branchNearest.node.distance < nearest.node.distance)
							{
								nearest = branchNearest;
							}
						}
					}
				}
			}
		}
		floor.node.isPass = false;
		return nearest;
	}

	/// <summary>
	/// Same pruned depth-first walk. On reaching end, a new stack holding end is returned. Each
	/// cell pushes itself while unwinding, except start, so the top is the first step. A later
	/// branch only runs while it can beat the best count to end, so any route it returns is shorter
	/// and replaces the earlier one.
	/// </summary>
	private Stack<RoomGridFloor> SearchRoute(RoomGridFloor floor, RoomGridFloor start, RoomGridFloor end, int step)
	{
		Stack<RoomGridFloor> stack = null;
		floor.node.minStep = step;
		floor.node.isPass = true;
		step++;
		if (floor.index == end.index)
		{
			stack = new Stack<RoomGridFloor>();
			stack.Push(floor);
		}
		else
		{
			if (step < end.node.minStep)
			{
				for (int i = 0; i < floor.nextFloor.Length; i++)
				{
					RoomGridFloor roomGridFloor = floor.nextFloor[i];
					if (roomGridFloor != null)
					{
						if (!roomGridFloor.node.isPass && step < roomGridFloor.node.minStep && roomGridFloor.IsEmpty())
						{
							Stack<RoomGridFloor> subRoute = this.SearchRoute(roomGridFloor, start, end, step);
							if (subRoute != null)
							{
								stack = subRoute;
								if (floor.index != start.index)
								{
									stack.Push(floor);
								}
							}
						}
					}
				}
			}
		}
		floor.node.isPass = false;
		return stack;
	}

	/// <summary>
	/// Builds an obstacle-blind path: from end it walks along x toward start's column, then along z
	/// toward start. Example: start (z 0, x 0) and end (2, 3) push (2,3), (2,2), (2,1), (2,0),
	/// (1,0), and popping gives (1,0), (2,0), (2,1), (2,2), (2,3). Start itself is only in the
	/// stack when it equals end.
	/// </summary>
	private Stack<RoomGridFloor> SearchRoute(RoomGridFloor start, RoomGridFloor end)
	{
		Stack<RoomGridFloor> stack = null;
		RoomGridFloor roomGridFloor = null;
		Stack<RoomGridFloor> result;
		if (start == null || end == null)
		{
			result = stack;
		}
		else
		{
			stack = new Stack<RoomGridFloor>();
			stack.Push(end);
			if (end.cell.x > start.cell.x)
			{
				roomGridFloor = end.left;
				while (roomGridFloor.cell.x > start.cell.x)
				{
					stack.Push(roomGridFloor);
					roomGridFloor = roomGridFloor.left;
				}
			}
			else
			{
				if (end.cell.x < start.cell.x)
				{
					roomGridFloor = end.right;
					while (roomGridFloor.cell.x < start.cell.x)
					{
						stack.Push(roomGridFloor);
						roomGridFloor = roomGridFloor.right;
					}
				}
			}
			// The cell where the x walk stopped lies in start's column. It is pushed unless it is
			// start, which happens when end shares start's z.
			if (roomGridFloor != null && roomGridFloor.index != start.index)
			{
				stack.Push(roomGridFloor);
			}
			if (end.cell.z > start.cell.z)
			{
				roomGridFloor = ((roomGridFloor != null) ? roomGridFloor.down : end.down);
				while (roomGridFloor.cell.z > start.cell.z)
				{
					stack.Push(roomGridFloor);
					roomGridFloor = roomGridFloor.down;
				}
			}
			else
			{
				if (end.cell.z < start.cell.z)
				{
					roomGridFloor = ((roomGridFloor != null) ? roomGridFloor.up : end.up);
					while (roomGridFloor.cell.z < start.cell.z)
					{
						stack.Push(roomGridFloor);
						roomGridFloor = roomGridFloor.up;
					}
				}
			}
			result = stack;
		}
		return result;
	}

	/// <summary>
	/// Builds a text height map with rows from the highest z down. Each cell shows its stacked
	/// height, 'a' for a flat cell with action points, or 0.
	/// </summary>
	public string DumpHeightMap()
	{
		string text = string.Empty;
		// A line of 127 dashes separates the rows.
		string value = "-".PadLeft(127, '-');
		text = text + value + "\n";
		for (int i = this.context.roomSize.depth - 1; i >= 0; i--)
		{
			value = "|";
			text = text + value;
			for (int j = 0; j < this.context.roomSize.width; j++)
			{
				int height = this.gridMap[i, j].size.height;
				if (height > 0)
				{
					text = text + " " + height.ToString() + " |";
				}
				else
				{
					if (this.gridMap[i, j].actionPoints.Count > 0)
					{
						text += " a |";
					}
					else
					{
						text += " 0 |";
					}
				}
			}
			value = "\n" + "-".PadLeft(127, '-') + "\n";
			text = text + value;
		}
		return text;
	}
}
