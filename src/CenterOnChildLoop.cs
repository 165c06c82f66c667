/*
 * Turns a center-on-child scroll list into an endless loop that also advances on its own. Whenever
 * a child other than the middle one becomes centered, children move from one end of the content to
 * the other, and the content shifts back by their sizes. The centered child is then in the middle
 * slot again without a visible jump. direction tracks the total rotation so currentIdx can map the
 * middle child back to a base index. Update calls MoveNext after each interval without dragging,
 * and InitLoopInfo must run first to set the counts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Lanbeno.Component;

/// <summary>
/// CenterChildのループリスト
/// </summary>
public class CenterOnChildLoop : CenterOnChild {

    // 基本オブジェクトの数
    public int baseCount { get; private set; }    

    // 基本回数
    public int replicationCount { get; private set; }

    // 方向
    private int    direction    = 0;

    // 切り替わるまでの時間
    private float interval       = 3.0f;

    /// <summary>
    /// The number of children visible at once. InitLoopInfo adds two to it for the children showing
    /// at the edges.
    /// </summary>
    private int    showMaxCount  = 1;


	/// <summary>
	/// 現在のオブジェクト番号を得る。
	/// </summary>
	public int currentIdx { get { return this.baseCount == 0 ? -1 : ( this.centerIdx + this.direction ) % this.baseCount; } }

	/// <summary>
	/// Timed under the runtime type name. Update and CenterChanged reset it, so auto-advance waits
	/// a full interval after the last drag or center change.
	/// </summary>
	protected TimeMeasurement timeMeasurement = new TimeMeasurement();

	private void Update() {
		// The timer restarts at the moment a drag begins, that is, while the scroll rect drags but
		// this component is not yet marked as dragging.
		if ( !isDragging && scrollRect.isDrag ) {
			timeMeasurement.Reset( this.GetType().FullName );
		}

		if ( scrollRect.isDrag ) {
			return;
		}

		// An interval of zero or less turns auto-advance off.
		if ( interval > 0f && timeMeasurement.CheckTime( this.GetType().FullName ) > this.interval ) {

			MoveNext();
			timeMeasurement.Reset( this.GetType().FullName );
		}
	}
        
	/// <summary>
	/// 横スワイプの初期化
	///  - 真ん中のオブジェクトが変更になった時の処理
	/// </summary>
	/// <param name="centerChangedAction">真ん中のオブジェクトが変更になった時の処理</param>
	public void InitLoopInfo( int baseCount, Action<GameObject> centerChangedAction = null ) {
		this.centerChangedAction    = centerChangedAction;

		this.baseCount = baseCount;	// オブジェクトの数
		this.direction = 0;

		this.replicationCount = 1;

		// With one item or none there is nothing to loop, so scrolling is turned off and one copy
		// is enough.
		if ( this.baseCount <= 1 ) {
			this.scrollRect.enabled = false;
			return;
		} else {
			this.scrollRect.enabled = true;
		}

		// 表示サムネイル数＋端に表示する数２個
		int basicContents = showMaxCount + 2;
        
		if ( this.baseCount >= basicContents ) {
			return;
		}

		// Otherwise enough copies are made to reach basicContents. With showMaxCount 1 that is 3,
		// so 2 items give Ceiling(3/2.0) = 2 copies.
		this.replicationCount = ( int )Math.Ceiling( basicContents / ( float )this.baseCount );
	}

	/// <summary>
	/// 子が真ん中に来た時の制御を上書き
	/// </summary>
	/// <param name="closest">centerChilde</param>
	protected override void CenterChanged( int index, RectTransform closest ) {
		if ( baseCount <= 1 ) {
			base.CenterChanged( index, closest );
			return;
		}

		// difference is how far the new centered child sits from the middle slot. For example,
		// with 5 children and centered index 4, difference is 4 - 2 = 2, so the first two children
		// move to the end.
		var difference	= index - content.childCount / 2;
		var absolute	= Math.Abs( difference );

		var position		= Vector3.zero;

		//	childの位置を変更
		if ( difference > 0 ) {

			for ( int i = 0; i < absolute; ++i ) {
				Transform child = content.GetChild(0);

				child.SetAsLastSibling();
				// Each moved child's size plus spacing is added up so the content can be shifted
				// back by the same distance after the reorder.
				position += GetSize( child);


			}
		}
		else if ( difference < 0 ) {

			for ( int i = 0; i < absolute; ++i ) {
				var child = content.GetChild( content.childCount -1);

				child.SetAsFirstSibling();
				position -= GetSize( child);
			}
		}


		// After the rotation the centered child is back at the middle index, and direction
		// accumulates the total rotation for currentIdx.
		index -= difference;
		this.direction += difference;

		// This keeps direction non-negative so the modulo in currentIdx cannot give a negative
		// index.
		if ( this.direction < 0 ) {
			this.direction += content.childCount;
		}

		closest = content.GetChild( index ).GetComponent<RectTransform>();

		// Layout is rebuilt so the spring target is taken from the moved child's new position.
		Canvas.ForceUpdateCanvases();

		if ( this.spring != null ) {
			this.spring.target = GetCenterPos( closest );
		}

		// Shifting the content by the moved sizes keeps the visible children where they were. Both
		// stored previous positions are set to the shifted position so they match it.
		content.anchoredPosition = ( Vector2 )UtilEngine.AddVector( content.anchoredPosition, position );
		this.prePosition             = content.anchoredPosition;
		this.prePositionForCheckCenter = content.anchoredPosition;

		SetEdgeObject( true );

		base.CenterChanged( index, closest );
		timeMeasurement.Reset( this.GetType().FullName );
	}

	/// <summary>
	/// オブジェクトのサイズを取得
	/// サイズではなくサイズ+Spacingを取得
	/// </summary>
	/// <param name="tr"></param>
	/// <returns></returns>
	private Vector3 GetSize( Transform tr ) {

		Vector3 pos = Vector3.zero;

		LayoutElement ren = tr.GetComponent<LayoutElement>();

		if ( ren != null ) {
			if ( scrollRect.horizontal ) {
				HorizontalLayoutGroup hlg = content.GetComponent<HorizontalLayoutGroup>();
				// Horizontal lists step by width plus spacing in +x, and vertical ones by height
				// plus spacing in -y. A child without a LayoutElement gives zero.
				pos.x += ren.minWidth + (hlg != null ? hlg.spacing : 0.0f);
			}
			if ( scrollRect.vertical ) {
				VerticalLayoutGroup vlg = content.GetComponent<VerticalLayoutGroup>();
				pos.y -= ren.minHeight + (vlg != null ? vlg.spacing : 0.0f);
			}
		}

		return pos;
	}
}
