/*
 * One cell of the room grid. It tracks the content and action points linked to it and draws a
 * normal or highlighted tile. Callers set the desired look each time through SetActive, SetColor,
 * SetForeground and SetHighlight. Apply shows or hides the cell with that look and then clears all
 * of it, so a cell that is not marked again before the next Apply is hidden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoomGridBase : PrefabBehaviour
{
	protected enum DIRECTION : int
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		COUNT,
	}


	// ================================================================================
	// 変数
	// ----------------------------------------------------------------------------
	[SerializeField] SpriteRenderer[] rendererList;

	protected RoomContext context;

	/// <summary>
	/// A pending order that Apply resets to defaultDrawOrder once it has been used.
	/// </summary>
	protected int drawOrder;
	public RoomAxis cell;
	public RoomSize size;
	/// <summary>
	/// Pending visibility, consumed and cleared by Apply.
	/// </summary>
	bool isActive;
	Color color;
	SpriteRenderer activeRenderer;


	// ================================================================================
	// プロパティ
	// ----------------------------------------------------------------------------
	public List<RoomContentBase> linkContents { get; protected set; }
	public List<RoomActionPoint> actionPoints { get; protected set; }
	public int index { get; protected set; }
	public Vector2 imageSize { get; protected set; }
	public int defaultDrawOrder { get; protected set; }
	public bool isHighlight { get; protected set; }


	// ================================================================================
	// 抽象関数
	// ----------------------------------------------------------------------------
	public virtual void Prepare (RoomContext context)
	{
		this.context = context;
		this.linkContents = new List<RoomContentBase> ();
		this.actionPoints = new List<RoomActionPoint> ();
		this.isActive = false;
		this.isHighlight = false;
		color = this.context.gridColor.normal;

		activeRenderer = rendererList [0];
	}
	public Vector3 GetCenter ()
	{
		return this.transform.localPosition;
	}
	public void Apply ()
	{
		// When isActive is false the cell is only hidden. Its renderer is left as it was.
		this.gameObject.SetActive (this.isActive);
		if (this.isActive)
		{
			SetImage ();
			SetDrawOrder ();
			activeRenderer.color = color;
		}

		// The pending state is reset after drawing, so every update has to mark its cells again.
		this.drawOrder = this.defaultDrawOrder;
		isHighlight = false;
		color = context.gridColor.normal;

		this.isActive = false;
	}


	// ================================================================================
	// 個別関数
	// ----------------------------------------------------------------------------
	public void SetActive (bool isActive = true)
	{
		this.isActive = isActive;
	}
	public void SetColor (Color color)
	{
		SetActive ();
		this.color = color;
	}
	public void SetForeground (RoomContentBase content)
	{
		SetActive ();
		// One order below the content, so the tile sits directly behind the item it outlines.
		drawOrder = content.drawOrder - 1;
	}
	public void SetHighlight ()
	{
		SetActive ();
		isHighlight = true;
	}
	public void SetHighlight (RoomContentBase front, Color color)
	{
		SetColor (color);
		SetForeground (front);
		isHighlight = true;
	}
	public virtual bool IsEmpty ()
	{
		// The base cell is always empty. Subclasses override this to report occupancy.
		return true;
	}
	public virtual void AttachContent (RoomContentBase target)
	{
		if (!this.linkContents.Contains (target))
		{
			this.linkContents.Add (target);
		}
	}
	public virtual void DetachContent (RoomContentBase target)
	{
		if (this.linkContents.Contains (target))
		{
			this.linkContents.Remove (target);
		}
	}
	public void AddActionPoint (RoomActionPoint actionPoint)
	{
		if (!this.actionPoints.Contains(actionPoint))
		{
			this.actionPoints.Add (actionPoint);
		}
	}
	public void RemoveActionPoint(RoomActionPoint actionPoint)
	{
		if (this.actionPoints.Contains(actionPoint))
		{
			this.actionPoints.Remove (actionPoint);
		}
	}
	public RoomActionPoint GetActionPoint ()
	{
		RoomActionPoint result = null;
		int validCount = 0;

		// Free points are sorted to the front, so the first validCount entries are exactly the
		// free ones.
		actionPoints.Sort(delegate(RoomActionPoint a, RoomActionPoint b)
		{
			if (a.isUsing && !b.isUsing)
			{
				return 1;
			}
			else if (!a.isUsing && b.isUsing)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		});

		for (int i = 0; i < this.actionPoints.Count; i++)
		{
			if (!this.actionPoints[i].isUsing)
			{
				validCount++;
			}
		}

		if (validCount >= 1)
		{
			// Random.Range with ints excludes the maximum, so only free points can be picked. The
			// result is null when all are in use.
			result = this.actionPoints [UnityEngine.Random.Range (0, validCount)];
		}

		return result;
	}
	public bool IsValidActionPoint (RoomActionPoint actionPoint)
	{
		if (actionPoint == null)
		{
			return false;
		}

		bool isValid = true;
		// The point must belong to this cell and also report itself valid.
		isValid &= this.actionPoints.Contains (actionPoint);
		isValid &= actionPoint.isValid;

		return isValid;
	}
	public void SetDefaultDrawOrder ()
	{
		// Inactive cells are skipped. Apply resets their order the next time they are shown.
		if (this.gameObject.activeSelf)
		{
			this.drawOrder = this.defaultDrawOrder;
			SetDrawOrder();
		}
	}
	void SetDrawOrder ()
	{
		activeRenderer.sortingOrder = drawOrder;
		Vector3 localPos = transform.localPosition;
		// The z depth follows the sorting order, so depth-based rendering agrees with sprite
		// order.
		localPos.z = RoomUtility.DrawOrderToDepth(drawOrder);
		transform.localPosition = localPos;
	}
	void SetImage ()
	{
		rendererList [0].gameObject.SetActive (!isHighlight);
		rendererList [1].gameObject.SetActive (isHighlight);
		// Selecting the renderer here makes Apply's colour and SetDrawOrder affect the visible
		// tile.
		activeRenderer = rendererList [isHighlight ? 1 : 0];
	}
}
