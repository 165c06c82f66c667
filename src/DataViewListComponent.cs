/*
 * Builds a virtual grid for a scroll view. InitSetting must run first: it turns the preloadArea
 * rectangle into two corner markers and stores the prefab name and init action. InitData then
 * computes a cell-center position for each data item and sizes the content. Whenever the trigger
 * moves far enough, or a forced refresh is pending, each item's world position is tested against
 * the markers. Items inside get a prefab instance, taking pooled ones before loading new ones, and
 * items outside return theirs to an inactive pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataViewListComponent : ContentsBehaviour {
	/// <summary>
	/// Holds one item: its data, its index, its cell-center position, the instance showing it (null
	/// when none), and whether that instance is hidden in place rather than pooled.
	/// </summary>
	private class ContentsInfo {
		public PrefabBehaviour prefabComponent;
		public bool isPoolParent;

		public ContentsInfo ( object data, int idx, Vector2 pos ) {
			this.data = data;
			this.idx = idx;
			this.pos = pos;
		}
		public Vector2 pos { get; private set; }
		public object data { get; private set; }
		public int idx { get; private set; }
	}

	enum axis {
		HORIZONTAL,
		VERTICAL
	}
	private delegate Vector2 CalculatePositionFunc ( int idx );
	[SerializeField] private RectTransform preloadArea;
	private RectTransform limitBottomLeft;
	private RectTransform limitTopRight;
	public Transform checkTrigger;
	/// <summary>
	/// Holds the trigger's local position at the last refresh; Update measures movement from here.
	/// </summary>
	private Vector3 prePosition = Vector3.zero;
	private Vector2 checkDiffSize = Vector2.one;
	private string prefabName;
	private List<ContentsInfo> contentsInfoList = new List<ContentsInfo>();
	private Action<PrefabBehaviour, object> dataViewInitAction;
	private CalculatePositionFunc calculatePositionFunc;
	Transform parentPool;
	Transform culcPosition;
	[SerializeField] Transform parentList;
	private LinkedList<PrefabBehaviour> poolList;
	private bool isReuseObj = true;
	private bool isForceUpdate = false;
	[SerializeField] private Vector2 cellSize;
	[SerializeField] private Vector2 spacing;
	[SerializeField] private axis arrangement;
	[SerializeField] private int limitCount;
	private int freeCount = 0;
	[SerializeField] private RectOffset padding;

	void Update () {
		if ( checkTrigger == null ) {
			return;
		}
		var diff = checkTrigger.localPosition - prePosition;
		// A refresh runs when UtilComponent.CheckDiffSize reports enough movement since
		// prePosition, or once more after InitData sets isForceUpdate.
		if ( UtilComponent.CheckDiffSize( diff, checkDiffSize ) || isForceUpdate ) {
			UpdateActivate();
			isForceUpdate = false;
		}
	}
	
	void Init () {
		if ( preloadArea == null ) {
			return;
		}
		// The preload area's bounds, in its own space, become two marker transforms under the
		// trigger's parent, so the world-space checks follow that parent; the area object itself
		// is then destroyed.
		limitBottomLeft = UtilComponent.MakeRectTransform( "limit_bottom_left", checkTrigger.transform.parent );
		limitTopRight = UtilComponent.MakeRectTransform( "limit_top_right", checkTrigger.transform.parent );
		Bounds area = RectTransformUtility.CalculateRelativeRectTransformBounds( preloadArea.transform, preloadArea.transform );
		limitBottomLeft.anchoredPosition3D = area.min;
		limitTopRight.anchoredPosition3D = area.max;
		UtilComponent.DestroyObj( preloadArea.gameObject );

		// NOTIFY コピーしたTransformはPrefabが付加されているため、Poolに付加しているので注意
		//       ScrollViewでContentの子以外にあえて待機用オブジェクトを作成
		poolList = new LinkedList<PrefabBehaviour>();
		// The pool parent sits beside the trigger, not under parentList, and stays inactive so
		// pooled instances are hidden.
		parentPool = UtilComponent.MakeTransform( "pool_objects", checkTrigger.parent );
		UtilComponent.SetActive( parentPool, false );
	}

	/// <summary>
	/// 使用するPrefabNameを設定します(初期化処理)
	/// </summary>
	/// <param name="prefabName">Prefab name.</param>
	public void InitSetting ( string prefabName, Action<PrefabBehaviour, object> dataViewInitAction ) {
		Init ();
		this.prefabName = prefabName;
		this.dataViewInitAction = dataViewInitAction;
		checkDiffSize = (arrangement == axis.HORIZONTAL) ? (cellSize + spacing) : (checkDiffSize = cellSize + spacing);

		if ( culcPosition == null ) {
			// This single helper under parentList converts each item's local cell position into a
			// world position for the display check.
			culcPosition = UtilComponent.MakeTransform( "calc_position", parentList );
		}

		calculatePositionFunc = CalculatePositionOnLayoutGroup;
	}

	private void SetScrollView ( int listCount ) {
		float width = 0;
		float height = 0;
		switch ( arrangement ) {
		case axis.HORIZONTAL:
			// Width spans limitCount cells per row and height spans freeCount rows; limitCount 3,
			// cell width 100, spacing 10 and no padding give width 320.
			width = padding.left + padding.right + cellSize.x * limitCount + spacing.x * (limitCount - 1);
			height = padding.top + padding.bottom + cellSize.y * freeCount + spacing.y * (freeCount - 1);
			break;
		case axis.VERTICAL:
			width = padding.left + padding.right + cellSize.x * freeCount + spacing.x * (freeCount - 1);
			height = padding.top + padding.bottom + cellSize.y * limitCount + spacing.y * (limitCount - 1);
			break;
		}
		var rectTransform = this.transform as RectTransform;
		rectTransform.sizeDelta = new Vector2( width, height );
	}

	/// <summary>
	/// 表示位置を計算します。
	/// LayoutGroupの縦に並べるソースコードを参考に作成。
	/// </summary>
	/// <returns>The position on layout group.</returns>
	/// <param name="idx">Index.</param>
	private Vector2 CalculatePositionOnLayoutGroup ( int idx ) {
		Vector2 pos = Vector2.zero;
		// With limitCount 3 and idx 7, limitIdx is 1 and freeIdx is 2, so in HORIZONTAL the item
		// sits at the center of the second cell of the third row.
		int limitIdx = idx % limitCount;
		int freeIdx = idx / limitCount;
		switch ( arrangement ) {
		case axis.HORIZONTAL:
			pos.x = padding.left + limitIdx * cellSize.x + limitIdx * spacing.x + cellSize.x * 0.5f;
			pos.y = -padding.top - freeIdx * cellSize.y - freeIdx * spacing.y - cellSize.y * 0.5f;
			break;
		case axis.VERTICAL:
			pos.x = padding.left + freeIdx * cellSize.x + freeIdx * spacing.x + cellSize.x * 0.5f;
			// As in the horizontal case, y grows downward (negative) here.
			pos.y = -padding.top - limitIdx * cellSize.y - limitIdx * spacing.y - cellSize.y * 0.5f;
			break;
		}
		return pos;
	}

	public void InitData<T>( List<T> dataList ) {
		PoolPrefabAll();
		contentsInfoList.Clear();
		// This rounds the row count up: 7 items at limitCount 3 give 6/3+1 = 3, and an empty list
		// gives 1. limitCount must be nonzero.
		freeCount = ( dataList.Count - 1 ) / limitCount + 1;
		SetScrollView( dataList.Count );
		foreach ( var data in dataList ) {
			int idx = contentsInfoList.Count;
			Vector2 pos = calculatePositionFunc( contentsInfoList.Count  );
			var contentsInfo = new ContentsInfo( data, idx, pos );
			contentsInfoList.Add( contentsInfo );
		}
		UpdateActivate();
		// Forces one more refresh on the next Update after this immediate one.
		isForceUpdate = true;
	}

	private void UpdateActivate () {
		prePosition = checkTrigger.localPosition;

		if ( contentsInfoList.Count.Equals( 0 ) ) {
			return;
		}
		var firstInfo = contentsInfoList[ 0 ];
		var endInfo = contentsInfoList[ contentsInfoList.Count - 1 ];
		var updateList = new List<ContentsInfo>();

		foreach ( var contentsInfo in contentsInfoList ) {
			culcPosition.localPosition = contentsInfo.pos;
			bool isDisplay = CheckDisplay( culcPosition.position );
			// The first and last items are shown even when they lie outside the limits.
			isDisplay |= contentsInfo.Equals( firstInfo );
			isDisplay |= contentsInfo.Equals( endInfo );
			if ( isDisplay ) {
				if ( isReuseObj ) {
					updateList.Add( contentsInfo );
				} else {
					ShowPrefabComponent( contentsInfo );
				}
			} else {
				PoolPrefab( contentsInfo, isReuseObj );
			}
		}

		// Showing waits until the whole pass is done, so instances pooled by items that left the
		// area are already free for reuse.
		foreach ( var contentsInfo in updateList ) {
			ShowPrefabComponent( contentsInfo );
		}
	}

	/// <summary>
	/// 全てのオブジェクトを一時的に非表示にし、待機オブジェクトに戻します
	/// </summary>
	private void PoolPrefabAll () {
		foreach ( var contentsInfo in contentsInfoList ) {
			PoolPrefab( contentsInfo, true );
		}
	}

	/// <summary>
	/// Prefabをキャッシュします
	/// </summary>
	/// <param name="info">Prefabの情報</param>
	/// <param name="isReuseObj">再利用のフラグ</param>
	private void PoolPrefab ( ContentsInfo info, bool isReuseObj ) {
		if ( info.prefabComponent == null ) {
			return;
		}
		UtilComponent.SetActive( info.prefabComponent, false );
		if ( isReuseObj ) {
			info.prefabComponent.transform.SetParent( parentPool );
			poolList.AddLast( info.prefabComponent );
			info.prefabComponent = null;
		} else {
			// Without reuse the instance stays attached to its item, hidden, and is later
			// reactivated without calling the init action again.
			info.isPoolParent = true;
		}
	}

	private void ShowPrefabComponent ( ContentsInfo info ) {
		bool isNotExists = info.prefabComponent == null;
		// Returns when the item already has an instance that is not hidden in place.
		if ( !isNotExists && !info.isPoolParent ) {
			return;
		}

		PrefabBehaviour contentsObject = info.prefabComponent;
		if ( contentsObject == null && poolList.Count > 0 ) {
			contentsObject = poolList.First.Value;
			poolList.RemoveFirst();
		}
		if ( contentsObject == null ) {
			// A new instance is named from the zero-padded index, so index 42 gives 0000000042.
			contentsObject = PrefabBehaviour.Load<PrefabBehaviour>( prefabName, parentList, false, string.Format( "{0:D10}", info.idx ) );
		}

		contentsObject.transform.SetParent( parentList );
		contentsObject.transform.localScale = Vector3.one;
		contentsObject.transform.localPosition = info.pos;
		info.prefabComponent = contentsObject;
		info.isPoolParent = false;

		// 初期化のアクションを呼出
		if ( isNotExists ) {
			// Only instances new to this item, whether pooled or loaded, get the data bound; an
			// instance hidden in place already shows this data and is just reactivated.
			dataViewInitAction( contentsObject, info.data );
		} else {
			UtilComponent.SetActive( contentsObject, true );
		}
	}

	/// <summary>
	/// Bounds are inclusive, and a missing marker disables its two checks.
	/// </summary>
	private bool CheckDisplay ( Vector2 targetPos ) {
		if ( limitTopRight != null ) {
			if ( limitTopRight.position.y < targetPos.y ) {
				return false;
			}
			if ( limitTopRight.position.x < targetPos.x ) {
				return false;
			}
		}
		if ( limitBottomLeft != null ) {
			if ( limitBottomLeft.position.y > targetPos.y ) {
				return false;
			}
			if ( limitBottomLeft.position.x > targetPos.x ) {
				return false;
			}
		}
		return true;
	}
}
