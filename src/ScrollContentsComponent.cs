/*
 * Snaps a ScrollRect's grid content so that one item sits at the scroll rect's centre.
 * InitScrollCenter stores the items, a start index and an end callback, and the next Update shifts
 * the content to that item and fires the callback. On drag end, the finger travel becomes an item
 * count, and Update moves the content at a fixed speed until it passes the centre. It then snaps
 * the content and reports the new index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollContentsComponent : MonoBehaviour, IEndDragHandler, IDragHandler
{
	protected enum arrangementEnum
	{
		HORIZONTAL, //横
		VERTICAL, //縦
	}

	[SerializeField] protected bool isScrollCenter = true;	// 中心に合わせるかどうか
	[SerializeField] protected arrangementEnum arrangement;
	[SerializeField]protected ScrollRect scrollRect;
	[SerializeField]protected RectTransform content;
	private List<Transform> transformDataList = new List<Transform>();
	protected int centerDataIdx;
	protected Vector2 cellAndSpace;
	protected Vector2 contentDiff;
	[SerializeField]protected float moveTime = 0.5f;//何秒全行程行うか
	[SerializeField]protected int thresholdPixel;
	[SerializeField]protected GridLayoutGroup grid;
	protected Vector3 preContentPos = Vector3.zero;
	protected Transform centerTransform;
	protected Vector2 preCenterTransPos;
	protected float leftDistance;
	protected bool isMovingToCenter;
	protected float velocity;
	private System.Action<int> endDataViewAction;
	private bool isInit;

	protected virtual void Start()
	{
		// The step size of one item is cell plus gap; for example, a 200 cell and 20 spacing give
		// 220 pixels per index.
		cellAndSpace = grid.cellSize + grid.spacing;
	}

	protected virtual void Init(List<Transform> dataList, int centerDataIdx)
	{
		transformDataList = dataList;
		this.centerDataIdx = centerDataIdx;
	}

	protected virtual void Update()
	{
		if (!isInit && endDataViewAction != null) SetStartPostion();
		UpdateScrollCenter();
	}

	protected virtual void UpdateCenterDataId()
	{
		if (!isScrollCenter)
		{
			return;
		}
		contentDiff = GetDiff(preContentPos, content.transform.localPosition);

		int centerIdxDiff = 0;
		if (arrangement == arrangementEnum.HORIZONTAL)
		{
			// Content dragged left has a negative x, so a 440-pixel leftward move with a 220 step
			// gives +2. The int cast truncates toward zero, so less than a full step gives 0 and
			// preContentPos is not advanced.
			centerIdxDiff = (int)(-contentDiff.x / cellAndSpace.x);
		}
		else if (arrangement == arrangementEnum.VERTICAL)
		{
			centerIdxDiff = (int)(contentDiff.y / cellAndSpace.y);
		}
		if (centerIdxDiff == 0) return;

		preContentPos = content.transform.localPosition;

		if (isScrollCenter)
		{
			centerDataIdx = Mathf.Clamp(centerDataIdx + centerIdxDiff, 0, transformDataList.Count - 1);
		}
		else
		{
			centerDataIdx = (centerDataIdx + transformDataList.Count + (centerIdxDiff % transformDataList.Count)) % transformDataList.Count;
		}
	}

	protected Vector2 GetDiff(Vector2 startPos, Vector2 endPos)
	{
		return endPos - startPos;
	}

	protected Vector3 GetDataViewPosition(Vector3 content, Vector3 dataView)
	{
		return content + dataView;
	}

	//データ列のセンターからスタートできるようにコンテンツの位置を調整する
	private void SetStartPostion()
	{
		// Moves the content so that the chosen item sits at the content's origin. It runs on the
		// first Update after InitScrollCenter has set endDataViewAction.
		var centerPos = transformDataList[centerDataIdx].transform.localPosition+content.transform.localPosition;
		content.transform.localPosition -= centerPos;
		endDataViewAction(centerDataIdx);
		isInit = true;
	}

	//センターに寄せるためのスクロールの初期化
	public void InitScrollCenter(List<Transform> dataList, System.Action startAction, System.Action<int> endAction)
	{
		// Picks the middle item and leans to the lower index when the count is even: 5 items give
		// (6/2)-1 = 2 and 4 items give (5/2)-1 = 1, because the integer division happens before
		// FloorToInt.
		var defaultCenterDataIdx = Mathf.FloorToInt((dataList.Count+1) / 2) - 1;
		InitScrollCenter(dataList, startAction, endAction, defaultCenterDataIdx);
	}

	public void InitScrollCenter(List<Transform> dataList, System.Action startAction, System.Action<int> endAction, int centerDataIdx)
	{
		// With centering off, nothing is stored, so Update never positions the content and no
		// callback fires.
		if (!isScrollCenter)
		{
			return;
		}
		Init(dataList,centerDataIdx);
		endDataViewAction = endAction;

		if (arrangement == arrangementEnum.HORIZONTAL)
		{
			// Speed in pixels per second that covers one step in moveTime seconds, for example 220
			// / 0.5 = 440.
			velocity = (grid.cellSize.x + grid.spacing.x) / moveTime;
		}
		else if(arrangement == arrangementEnum.VERTICAL)
		{
			velocity = (grid.cellSize.y + grid.spacing.y) / moveTime;
		}
	}


	public void OnDrag(PointerEventData evetData) { }

	public virtual void OnEndDrag(PointerEventData eventData)
	{
		if (!isScrollCenter)
		{
			return;
		}
		AdjustScroll(eventData);
		
	}

	private void AdjustScroll(PointerEventData eventData)
	{
		int moveCount = GetMoveCount(eventData);
		centerDataIdx = Mathf.Clamp(centerDataIdx + moveCount, 0, transformDataList.Count - 1);
		SetToCenter(transformDataList[centerDataIdx]);
	}
	//最も中心に近いアイテム位置の計算
	protected int GetShiftIndex(Vector2 centerDataViewPos)
	{
		int centerIdxDiff = 0;
		if (arrangement == arrangementEnum.HORIZONTAL)
		{
			// Adds half a step in the direction of travel before truncating, which rounds to the
			// nearest index; with step 220, an x of -330 gives (330+110)/220 = 2.
			centerIdxDiff = (int)((-centerDataViewPos.x+Mathf.Sign(-centerDataViewPos.x)*(cellAndSpace.x/2))/cellAndSpace.x);
		}
		else if (arrangement == arrangementEnum.VERTICAL)
		{
			centerIdxDiff = (int)((centerDataViewPos.y + Mathf.Sign(centerDataViewPos.y) * (cellAndSpace.y / 2)) / cellAndSpace.y);
		}
		return centerIdxDiff;
	}

	//指移動量から移動アイテム数の計算してみる
	protected int GetMoveCount(PointerEventData eventData)
	{
		var moveDifference = GetDiff(eventData.pressPosition, eventData.position);

		int moveCount = 0;
		float cell_space_horizon = grid.cellSize.x + grid.spacing.x;
		float cell_space_vertical = grid.cellSize.y + grid.spacing.y;
		if (arrangement == arrangementEnum.HORIZONTAL)
		{
			// Moves under thresholdPixel count as zero. Moves past the threshold but under half a
			// step still shift one item, opposite to the finger's x sign.
			if (Mathf.Abs(moveDifference.x) < thresholdPixel) return moveCount;
			if (Mathf.Abs(moveDifference.x) < cell_space_horizon / 2)	return -(int)Mathf.Sign(moveDifference.x);
			// For a 500-pixel leftward swipe with step 220: (500-110)/220 = 1.77, the ceiling is
			// 2, and the sign makes it +2 items.
			moveCount = -(int)Mathf.Sign(moveDifference.x) * Mathf.CeilToInt(Mathf.Abs((-moveDifference.x+Mathf.Sign(moveDifference.x)*(cell_space_horizon/2)) / cell_space_horizon));
		}
		else if (arrangement == arrangementEnum.VERTICAL)
		{
			if (Mathf.Abs(moveDifference.y) < thresholdPixel) return moveCount;
			if (Mathf.Abs(moveDifference.y) < cell_space_vertical / 2)	return (int)Mathf.Sign(moveDifference.y);
			moveCount = (int)Mathf.Sign(moveDifference.y) * Mathf.CeilToInt(Mathf.Abs((moveDifference.y - Mathf.Sign(moveDifference.y) * (cell_space_vertical / 2)) / cell_space_vertical));
		}
		return moveCount;
	}

	protected virtual void SetToCenter(Transform nextCenterTransform)
	{
		centerTransform = nextCenterTransform;
		// The content position plus the item's local position gives the direction that every frame
		// of the move follows, after normalizing.
		preCenterTransPos = content.transform.localPosition + nextCenterTransform.localPosition;
		leftDistance = float.MaxValue;
		isMovingToCenter = true;
	}

	protected virtual void UpdateScrollCenter()
	{

		if (!isMovingToCenter) return;
		//距離の差を求める
		float distance = Vector3.Distance(scrollRect.transform.position, centerTransform.position);

		//差が離れていくようになったら止める
		if (distance > leftDistance)
		{
			content.transform.position += scrollRect.transform.position - centerTransform.position;
			isMovingToCenter = false;
			endDataViewAction(centerDataIdx);
			return;
		}

		//徐々に中心に持っていく
		content.transform.localPosition -= (Vector3)(preCenterTransPos.normalized * velocity * Time.deltaTime);
		leftDistance = distance;

	}

}
