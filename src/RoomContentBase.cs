/*
 * Shared base for objects placed on the room grid. It holds the grid cell, footprint size, rects,
 * draw order, direction and action points, and gives subclasses virtual hooks for naming,
 * alignment, rect updates and grid linking. Prepare stores the context, resets these values and
 * calls SetGameObjectName last, so overrides can read the context. Action points are rebuilt in
 * place: UpdateActionPoint invalidates all of them, AddActionPoint refills slots in order, and
 * SortActionPointByTarget orders them by distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomContentBase : PrefabBehaviour
{
	protected RoomContext context;

	/// <summary>
	/// Reused by GetGridsFromRect, which clears it on each call, so a returned list holds only
	/// until the next call.
	/// </summary>
	protected List<RoomGridBase> tempGridList;

	[Header("### Content Parameters")]
	public RoomAxis offset;

	public RoomAxis cell;

	public RoomSize size;

	public RoomRect rect;

	public RoomRect drawRect;

	/// <summary>
	/// Number of slots refilled since the last UpdateActionPoint.
	/// </summary>
	private int actionPointCounter;

	public bool isPrepared { get; protected set; }

	public DEFINE_APP.ROOM.CONTENT_TYPE contentType { get; protected set; }

	public DEFINE_APP.ROOM.RIDE_TYPE rideType { get; protected set; }

	public int drawOrder { get; protected set; }

	public Color color { get; protected set; }

	public List<RoomActionPoint> actionPoints { get; protected set; }

	public int direction { get; private set; }

	public int beforeDirection { get; protected set; }

	public int beforeCellY { get; protected set; }

	public virtual RoomGridBase activeGrid { get; private set; }

	public virtual RoomGridBase beforeGrid { get; protected set; }

	public virtual RoomContentBase entity
	{
		get
		{
			return this;
		}
	}

	public virtual int drawOrderRange
	{
		get
		{
			return 1;
		}
	}

	public virtual float displayHeight
	{
		get
		{
			return 1f;
		}
	}

	public virtual string contentName
	{
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Top of the content in cells: an avatar at cell.y 0 with height 6 gives 6.
	/// </summary>
	public int topHeight
	{
		get
		{
			return cell.y + size.height;
		}
	}

	public int area
	{
		get
		{
			return size.width * size.depth;
		}
	}

	public bool isExistActionPoint
	{
		get
		{
			if (actionPoints == null)
			{
				return false;
			}
			if (actionPoints.Count <= 0)
			{
				return false;
			}
			return true;
		}
	}

	public virtual void Prepare(RoomContext context)
	{
		this.context = context;
		isPrepared = false;
		contentType = DEFINE_APP.ROOM.CONTENT_TYPE.NONE;
		rideType = DEFINE_APP.ROOM.RIDE_TYPE.NONE;
		color = Color.white;
		beforeDirection = 0;
		direction = 0;
		beforeCellY = 0;
		tempGridList = new List<RoomGridBase>();
		SetGameObjectName();
	}

	public virtual void SetGameObjectName()
	{
	}

	public virtual void UpdateRect()
	{
	}

	public virtual void Alignment(Vector2 pos, bool isIgnoreOutside)
	{
	}

	public virtual void Alignment(RoomGridBase grid)
	{
	}

	public virtual void SetDrawOrder(int baseOrder)
	{
		drawOrder = baseOrder;
		// Depth is derived from the draw order, so z ordering follows sorting.
		float z = RoomUtility.DrawOrderToDepth(drawOrder);
		TransformExtension.SetLocalPositionZ(base.transform, z);
	}

	public virtual void ForceForeground()
	{
		context.drawOrder.Register(this, true);
	}

	public virtual void LinkToGrid(bool isAttach)
	{
	}

	public virtual List<RoomGridBase> GetGridsFromRect(bool isForDrawing)
	{
		tempGridList.Clear();
		RoomUtility.GetGridsFromRect(context, this, ref tempGridList, isForDrawing);
		return tempGridList;
	}

	public virtual IActionWithAvatar GetActionWithAvatar()
	{
		// Returns null when the subclass does not implement IActionWithAvatar.
		return this as IActionWithAvatar;
	}

	public virtual void SetDirection(int direction)
	{
		this.direction = direction;
	}

	/// <summary>
	/// Copies only x and z, so cell.y keeps its value; a null grid resets x and z to 0.
	/// </summary>
	public void SetActiveGrid(RoomGridBase grid)
	{
		activeGrid = grid;
		if (activeGrid != null)
		{
			cell.z = activeGrid.cell.z;
			cell.x = activeGrid.cell.x;
		}
		else
		{
			cell.z = (cell.x = 0);
		}
	}

	public void SaveCurrentState()
	{
		beforeCellY = cell.y;
		beforeDirection = direction;
		beforeGrid = activeGrid;
	}

	/// <summary>
	/// First order in front of this content's band: drawOrder 100 with the avatar's range of 40
	/// gives 141.
	/// </summary>
	public int GetFrontDrawOrder()
	{
		return drawOrder + drawOrderRange + 1;
	}

	/// <summary>
	/// Starts a rebuild: every point is moved to int.MinValue cells and marked invalid, and the
	/// counter returns to 0. actionPoints must be non-null here.
	/// </summary>
	protected virtual void UpdateActionPoint()
	{
		actionPointCounter = 0;
		foreach (RoomActionPoint actionPoint in actionPoints)
		{
			actionPoint.cell.x = (actionPoint.cell.y = (actionPoint.cell.z = int.MinValue));
			actionPoint.SetVaild(false);
		}
	}

	/// <summary>
	/// True when no point in the list, including ones not yet refilled, has the same x, y and z.
	/// </summary>
	protected virtual bool IsAddActionPoint(RoomAxis point)
	{
		bool flag = true;
		foreach (RoomActionPoint actionPoint in actionPoints)
		{
			flag &= actionPoint.cell.x != point.x || actionPoint.cell.y != point.y || actionPoint.cell.z != point.z;
		}
		return flag;
	}

	protected void AddActionPoint(RoomAxis point, bool isValid)
	{
		if (IsAddActionPoint(point))
		{
			RoomActionPoint roomActionPoint = null;
			// Existing slots are reused in order, and a new point is appended only once the
			// counter passes the end of the list, so points beyond the counter stay invalid.
			if (actionPointCounter < actionPoints.Count)
			{
				roomActionPoint = actionPoints[actionPointCounter];
			}
			if (roomActionPoint == null)
			{
				roomActionPoint = new RoomActionPoint(this);
				actionPoints.Add(roomActionPoint);
			}
			roomActionPoint.cell = point;
			roomActionPoint.SetVaild(isValid);
			actionPointCounter++;
		}
	}

	protected void SortActionPointByTarget(RoomAxis target)
	{
		actionPoints.Sort(delegate(RoomActionPoint a, RoomActionPoint b)
		{
			// Distance uses only x and z: against a target at (0,0), a point at (1,1) is 1.41 away
			// and sorts ahead of (3,4) at 5.
			Vector2 targetPos = new Vector2(target.x, target.z);
			Vector2 posA = new Vector2(a.cell.x, a.cell.z);
			Vector2 posB = new Vector2(b.cell.x, b.cell.z);
			float distA = Vector2.Distance(targetPos, posA);
			float distB = Vector2.Distance(targetPos, posB);
			// List.Sort is not stable, so the order of points at equal distance depends on how
			// List.Sort proceeds.
			return distA.CompareTo(distB);
		});
	}
}
