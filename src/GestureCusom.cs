using UnityEngine;


//--------------------------------------------------
// コンポーネント.
//--------------------------------------------------
[RequireComponent(typeof(Gesture))]
public class GestureCusom : MonoBehaviour
{
    /// <summary>
    /// ドラッグの方向.
    /// </summary>
    public enum DIRECTION
    {
        /// <summary>
        /// The explicit numbers keep the stored values stable if entries are reordered.
        /// </summary>
        NONE  = 0,

        UP    = 1,
        DOWN  = 2,

        LEFT  = 3,
        RIGHT = 4,
    }

    // 各ディテクター.
    BasicDetector      _basicDetector      = null;
    DragDetector       _dragDetector       = null;
    TapDetector        _tapDetector        = null;
    SwipeDetector      _swipeDetector      = null;
    DualFingerDetector _dualFingerDetector = null;

    // 各ディテクターの設定値（ユニットサイズ倍率）.
    public int   dragMinDragDistance     = 15;
    /// <summary>
    /// These values, except swipeMaxDirectionChange, are multiplied by the screen unit size in Setting, which runs only in Awake.
    /// Changing them later has no effect until Setting is called again.
    /// </summary>
    public float tapMultiTapPosSpacing   = 20f;
    public float tapMaxFingerGroupDist   = 200f;
    public float swipeMinDistance        = 15f;
    public float swipeMaxDirectionChange = 35f;

    /// <summary>
    /// ディテクター（土台）.
    /// </summary>
    public BasicDetector basicDetector {
        get {
            if ( _basicDetector != null ) return _basicDetector;

            // GetComponent returns null if the detector is missing, and the lookup is then
            // repeated on each access.
            _basicDetector = GetComponent<BasicDetector>();
            return _basicDetector;
        }
    }

    /// <summary>
    /// ディテクター（ドラッグ）.
    /// </summary>
    public DragDetector dragDetector {
        get {
            if ( _dragDetector != null ) return _dragDetector;

            _dragDetector = GetComponent<DragDetector>();
            return _dragDetector;
        }
    }

    /// <summary>
    /// ディテクター（タッチ）.
    /// </summary>
    public TapDetector tapDetector {
        get {
            if ( _tapDetector != null ) return _tapDetector;

            _tapDetector = GetComponent<TapDetector>();
            return _tapDetector;
        }
    }

    /// <summary>
    /// ディテクター（スワイプ）.
    /// </summary>
    public SwipeDetector swipeDetector {
        get {
            if ( _swipeDetector != null ) return _swipeDetector;

            _swipeDetector = GetComponent<SwipeDetector>();
            return _swipeDetector;
        }
    }

    /// <summary>
    /// ディテクター（二本指）.
    /// </summary>
    public DualFingerDetector dualFingerDetector {
        get {
            if ( _dualFingerDetector != null ) return _dualFingerDetector;

            _dualFingerDetector = GetComponent<DualFingerDetector>();
            return _dualFingerDetector;
        }
    }

    private void Awake()
    {
        Setting();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Setting()
    {
        // pixel数.
        float pixel = AppMgrs.screen.screenUnitSize;

        // ドラッグと判定する最小距離.
        dragDetector.minDragDistance = (int)(pixel * dragMinDragDistance);


        // マルチタップと判定する位置の間隔.
        tapDetector.multiTapPosSpacing  = pixel * tapMultiTapPosSpacing;

        // １つのグループとして扱う差分.
        tapDetector.maxFingerGroupDist  = pixel * tapMaxFingerGroupDist;

        // スワイプと判定する最小距離.
        swipeDetector.minDistance = pixel * swipeMinDistance;

        // 有効な移動角度.
        swipeDetector.maxDirectionChange = swipeMaxDirectionChange;
    }

    /// <summary>
    /// 当たり判定.
    /// タッチされた座標が、このゲームオブジェクトに対して当たっているかを判定.
    /// </summary>
    /// <returns><c>true</c>, if our was hit, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position.</param>
    public static bool IsHit(Camera targetCamera, Transform targetTransForm, Vector2 pos)
    {
        // Only the nearest collider along the ray counts, so another collider in front of this
        // object blocks the hit.
        Ray ray = targetCamera.ScreenPointToRay(pos);

        RaycastHit hitInfo;
        if( Physics.Raycast( ray, out hitInfo, float.PositiveInfinity ) ) {
            if ( hitInfo.transform == targetTransForm ) return true;
        }

        return false;
    }

    /// <summary>
    /// スワイプの方向を返却する.
    /// </summary>
    /// <returns>The swipe direction.</returns>
    /// <param name="sw">Sw.</param>
    public static DIRECTION GetSwipeDirection(SwipeInfo sw)
    {
        return GetDirection( sw.direction );
    }

    /// <summary>
    /// 差分から方向を返却する.
    /// </summary>
    /// <returns>The direction.</returns>
    /// <param name="delta">Delta.</param>
    public static DIRECTION GetDirection(Vector2 delta)
    {
        float x = Mathf.Abs( delta.x );
        float y = Mathf.Abs( delta.y );

        DIRECTION ret = DIRECTION.NONE;
        // A tie of |x| == |y| goes horizontal. For example, (3, -3) gives RIGHT and (0, 0) also
        // gives RIGHT, so NONE is never returned.
        if ( x < y ) {
            ret = delta.y < 0 ? DIRECTION.DOWN : DIRECTION.UP;
        } else {
            ret = delta.x < 0 ? DIRECTION.LEFT : DIRECTION.RIGHT;
        }

        return ret;
    }
}
