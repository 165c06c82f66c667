/*
 * Turns the global Gesture drag and tap events into per-object hooks for subclasses. While
 * enabled, it listens to Gesture and keeps only taps and drag starts whose ray hits this object
 * first. It then follows that one drag by its index until the drag ends. Each drag step is
 * reported as the offset from the start point, in world units divided by the lossy scale and the
 * source collider size, so the hooks receive a fraction of the object's size. Subclasses override
 * the Event methods, whose base versions do nothing.
 */
using UnityEngine;


//--------------------------------------------------
// コンポーネント.
//--------------------------------------------------
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class GestureComponent : MonoBehaviour
{
    /// <summary>
    /// ドラッグの方向.
    /// </summary>
    public enum MODE
    {
        /// <summary>
        /// NONE means no drag is tracked; SIDE and UPDOWN are fixed from the first move of a drag.
        /// </summary>
        NONE,
        UPDOWN,
        SIDE,
    }

    public Transform source;                  //!< 適用するトランスフォーム.
    public Camera    eventCamera;              //!< Rayで当たり判定を行うカメラ.

    Vector3 _sourceSize = Vector3.zero;

    /// <summary>
    /// ソーストランスフォームの大きさ.
    /// </summary>
    Vector3 sourceSize {
        get {
            // A zero size counts as unread, so the size is read from source's BoxCollider on first
            // use and kept; a collider of size zero is read again on every call.
            if( _sourceSize == Vector3.zero ) {
                _sourceSize = source.GetComponent<BoxCollider>().size;
            }
            return _sourceSize;
        }
    }

    Vector3 _lossyScale = Vector3.zero;

    /// <summary>
    /// 親込みのスケール.
    /// </summary>
    Vector3 lossyScale {
        get {
            // Cached on first use, so later changes to the scale of this object or its parents are
            // not seen.
            if( _lossyScale == Vector3.zero ) {
                _lossyScale = transform.lossyScale;
            }
            return _lossyScale;
        }
    }

    /// <summary>
    /// 計算に使用するカメラ.
    /// 未設定の場合は親のカメラを使用する.
    /// </summary>
    Camera targetCamera {
        get {
            // Without a set camera, the nearest Camera on this object or its parents is looked up
            // and stored in eventCamera, so later calls reuse it.
            if ( eventCamera != null ) return eventCamera;

            // 親のカメラを取得.
            eventCamera = GetComponentInParent<Camera>();
            return eventCamera;
        }
    }
    
    /// <summary>
    /// このゲームオブジェクトを押下した際のドラッグモード.
    /// </summary>
    protected MODE dragStartMode {
        get; private set;
    }

    /// <summary>
    /// ドラッグのスタート座標.
    /// </summary>
    private Vector2 dragStartPoint;

    /// <summary>
    /// ドラッグの番号.
    /// </summary>
    int currentDragIndex = -1;


    //--------------------------------------------------
    // OnEnable / OnDisable.
    //--------------------------------------------------
    void OnEnable()
    {
        // Enabling always starts with no drag tracked, so a drag cut off by disabling is not
        // resumed.
        dragStartMode = MODE.NONE;

        // 初期化.
        currentDragIndex = -1;

        // デリゲートと関数の関連付け.
        Gesture.onShortTapE += OnShortTap;

        Gesture.onDraggingStartE += OnDraggingStart;
        Gesture.onDraggingE += OnDragging;
        Gesture.onDraggingEndE += OnDraggingEnd;
    }

    void OnDisable()
    {
        // デリゲートと関数の関連付け解除.
        Gesture.onShortTapE -= OnShortTap;

        // Every handler added in OnEnable is removed here, so a disabled object gets no more
        // Gesture events.
        Gesture.onDraggingStartE -= OnDraggingStart;
        Gesture.onDraggingE -= OnDragging;
        Gesture.onDraggingEndE -= OnDraggingEnd;
    }

    //--------------------------------------------------
    // ジェスチャー.
    //--------------------------------------------------

    #region Gesture

    /// <summary>
    /// ドラッグスタート.
    /// </summary>
    /// <param name="dragInfo">Drag info.</param>
    protected virtual void OnDraggingStart(DragInfo dragInfo)
    {
        // 押されてるかどうか.
        if ( ! currentDragIndex.Equals( -1 ) ) return;

        // While currentDragIndex holds a tracked drag (-1 means none), other drag starts are
        // ignored, and a drag must start on this object to be tracked.
        if ( ! IsHit( dragInfo.pos ) ) return;

        // ドラッグスタート位置を記録.
        dragStartPoint = dragInfo.pos - dragInfo.delta;        // deltaはずらす前の値.

        // Subtracting delta gives the point before the first move. The mode comes from that first
        // delta, e.g. delta (3,-5) has |y| greater than |x| and gives UPDOWN.
        dragStartMode  = GetMode(dragInfo.delta);

        // ドラッグの方向を算出.
        Vector2 diff = DraggingDirection(dragInfo);

        // タッチ開始のイベントを送信.
        EventDraggingStart(dragInfo, diff);

        // ドラッグ中の情報を記録..
        currentDragIndex = dragInfo.index;
    }

    /// <summary>
    /// 現在のドラッグ方向から適切なMODEを取得する.
    /// </summary>
    /// <returns>ドラッグの方向と同じモード.</returns>
    /// <param name="diff">Diff.</param>
    private MODE GetMode( Vector2 diff )
    {
        // GetDirection picks horizontal when |x| >= |y|, so a zero delta gives RIGHT and therefore
        // SIDE.
        switch( GestureCusom.GetDirection( diff ) ) {
            case GestureCusom.DIRECTION.LEFT:
            case GestureCusom.DIRECTION.RIGHT:
                return MODE.SIDE;
            case GestureCusom.DIRECTION.UP:
            case GestureCusom.DIRECTION.DOWN:
                return MODE.UPDOWN;
        }

        return MODE.NONE;
    }

    /// <summary>
    /// ドラッグ中.
    /// </summary>
    /// <param name="dragInfo">Drag info.</param>
    void OnDragging(DragInfo dragInfo)
    {
        // ドラッグナンバーが異なる場合なにもしない.
        if ( dragInfo.index != currentDragIndex ) return;

        // ドラッグの方向を算出.
        Vector2 diff = DraggingDirection(dragInfo);

        // ドラッグ中.
        EventDragging(dragInfo, diff);
    }

    /// <summary>
    /// ドラッグ終了.
    /// </summary>
    /// <param name="dragInfo">Drag info.</param>
    protected virtual void OnDraggingEnd(DragInfo dragInfo)
    {
        // ドラッグナンバーが異なる場合なにもしない.
        if ( dragInfo.index != currentDragIndex ) return;

        // ドラッグの方向を算出.
        Vector2 diff = DraggingDirection(dragInfo);

        // ドラッグ終了のイベントを送信.
        EventDraggingEnd(dragInfo, diff);

        // ドラッグ中の情報を初期化..
        currentDragIndex = -1;

        // ドラッグモードを初期化.
        dragStartMode = MODE.NONE;
    }

    /// <summary>
    /// ドラッグ中の座標から方向を算出する.
    /// 描画領域をタッチした時の比率として返却.
    /// </summary>
    /// <returns>方向.</returns>
    /// <param name="dragInfo">ドラッグ情報.</param>
    Vector2 DraggingDirection(DragInfo dragInfo)
    {
        // ドラッグのスタート/エンドポイントをワールド座標に変換.
        UnityEngine.Vector3 sp = targetCamera.ScreenToWorldPoint(dragStartPoint);
        // Both points are converted with the same camera, so the result is the drag since its
        // start, not since the last frame.
        UnityEngine.Vector3 ep = targetCamera.ScreenToWorldPoint(dragInfo.pos);

        // 変換した2点から、変数に値を入力.
        Vector2 vec = new UnityEngine.Vector2((ep.x - sp.x) / lossyScale.x, (ep.y - sp.y) / lossyScale.y);
        // Example: a world offset of 0.5 on x with lossy scale 0.5 is 1.0 local unit; with a
        // collider size of 2 the result is 0.5, half the object's width.
        Vector2 ret = new UnityEngine.Vector2(vec.x / sourceSize.x, vec.y / sourceSize.y);

        return ret;
    }

    /// <summary>
    /// ショートタップ.
    /// </summary>
    /// <param name="pos">Position.</param>
    void OnShortTap(Vector2 pos)
    {
        // A tap is forwarded only when the ray from it hits this object first.
        if ( ! IsHit( pos ) ) return;

        EventTap(pos);
    }

    #endregion

    /// <summary>
    /// 当たり判定.
    /// タッチされた座標が、このゲームオブジェクトに対して当たっているかを判定.
    /// </summary>
    /// <returns><c>true</c>, if our was hit, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position.</param>
    protected bool IsHit( Vector2 pos )
    {
        // The nearest collider along the camera ray must belong to this transform, so any object
        // nearer the camera makes this false.
        return GestureCusom.IsHit(targetCamera, transform, pos);
    }

    /// <summary>
    /// ドラッグスタートイベント.
    /// </summary>
    protected virtual void EventDraggingStart(DragInfo dragInfo, Vector2 diff)
    {
    }

    /// <summary>
    /// ドラッグ中のイベント.
    /// </summary>
    protected virtual void EventDragging(DragInfo dragInfo, Vector2 diff)
    {
    }

    /// <summary>
    /// ドラッグエンドイベント.
    /// </summary>
    protected virtual void EventDraggingEnd(DragInfo dragInfo, Vector2 diff)
    {
    }

    /// <summary>
    /// ショートタップイベント.
    /// </summary>
    protected virtual void EventTap(Vector2 pos)
    {
    }
}
