/*
 * Base class for room input devices. A subclass's UpdateStatus feeds pointer events into pointTap,
 * pointDrag and pointRelease, which track each pointer in a slot indexed by its id and forward
 * taps, drags and releases to the listener. When getVector reports a vector, the events instead
 * drive a gesture, reported as rotation and zoom against the previous gesture vector.
 * CreateInstance always builds the touch implementation. The listener is invoked directly, so
 * SetListener must be called before input arrives.
 */
using UnityEngine;

public abstract partial class RoomPointingDevice {
    private const int MAX_TOUCH = 5;

    public interface IRoomPointingDeviceListener {
        //タップ
        void onTap(int id, float x, float y);
        //ドラッグ
        void onDrag(int id, float x, float y, ref Vector2 vec);
        //ドラッグ（1フレームだけの移動量）
        void onDragFrame(int id, float x, float y, ref Vector2 vec);
        //リリース
        void onRelease(int id, float x, float y, ref Vector2 vec);
        //ズーム率
        void onZoom(bool is_release, float rate);
        //回転
        void onRotate(bool is_release, float sin_t, float cos_t);
    }

    private class TouchInfo {
        public int touchId;
        public Vector2 posTap;
        public Vector2 posNow;
        public Vector2 posPre;

        public bool isGesture;

        public TouchInfo(int id, float x, float y) {
            this.touchId = id;
            this.posTap = new Vector2(x, y);
            this.posNow = this.posTap;
            this.posPre = this.posTap;

            this.isGesture = false;
        }

        public void SetPos(float x, float y) {
            this.posPre = this.posNow;
            this.posNow = new Vector2(x, y);
        }

        public void GetVec(out Vector2 vec) {
            vec = this.posNow - this.posTap;
        }
        public void GetVecFrame(out Vector2 vec) {
            vec = this.posNow - this.posPre;
        }
    }

    /// <summary>
    /// Ids index this array directly, so only ids 0 to 4 fit.
    /// </summary>
    private TouchInfo[] touchInfo = new TouchInfo[MAX_TOUCH];

    /// <summary>
    /// Shared across all pointers; holds the vector from the previous gesture step.
    /// </summary>
    private Vector2 gestureVector = new Vector2();

    public abstract void Init();
    public abstract void UpdateStatus();

    private IRoomPointingDeviceListener listener;

    /// <summary>
    /// 生成
    /// </summary>
    public static RoomPointingDevice CreateInstance() {
        return new RoomTouchEvent();
    }


    public void SetListener(IRoomPointingDeviceListener listener) {
        this.listener = listener;
    }

    #region 共通入力処理
    /// <summary>
    /// タップ
    /// </summary>
    protected void pointTap(int id, float x, float y) {
        // A new tap replaces whatever was stored for this id.
        this.touchInfo[id] = new TouchInfo(id, x, y);

        Vector2 vec = new Vector2();
        if (this.getVector(id, out vec)) {
            this.gestureVector = vec;
        }
        else {
            this.listener.onTap(id, x, y);
        }
    }
    /// <summary>
    /// ドラッグ
    /// </summary>
    protected void pointDrag(int id, float x, float y) {
        if (this.touchInfo[id] == null) return;

        this.touchInfo[id].SetPos(x, y);

        if (this.checkGesture(false, id, x, y)) return;
        if (!this.touchInfo[id].isGesture) {
            Vector2 vec = new Vector2();
            // Example: tapped at (10,10), previous (14,10), now (15,12). onDrag gets (5,2) since
            // the tap, and onDragFrame gets (1,2) since the last position.
            this.touchInfo[id].GetVec(out vec);
            this.listener.onDrag(id, x, y, ref vec);
            this.touchInfo[id].GetVecFrame(out vec);
            this.listener.onDragFrame(id, x, y, ref vec);
        }
    }
    /// <summary>
    /// リリース
    /// </summary>
    protected void pointRelease(int id, float x, float y) {
        if (this.checkGesture(true, id, x, y)) {
            this.touchInfo[id] = null;
            return;
        }
        if (!this.touchInfo[id].isGesture) {
            Vector2 vec = new Vector2();
            this.touchInfo[id].GetVec(out vec);
            this.listener.onRelease(id, x, y, ref vec);
        }
        this.touchInfo[id] = null;
    }
    #endregion

    #region ジェスチャーころがし入力処理
    private bool checkGesture(bool is_release, int id, float x, float y) {
        Vector2 vec = new Vector2();
        if (!this.getVector(id, out vec)) {
            return false;
        }

        Vector3 gv = new Vector3(this.gestureVector.x, this.gestureVector.y, 0);
        Vector3 vv = new Vector3(vec.x, vec.y, 0);

        // Neither vector is normalized, so these values are |g||v|cos θ and |g||v|sin θ. For g
        // (1,0) and v (0,2) they are 0 and 2.
        float cost = Vector3.Dot(gv, vv);
        float sint = Vector3.Cross(gv, vv).z;

        this.listener.onRotate(is_release, sint, cost);

        // The zoom rate is the length ratio of the new vector to the previous one: (0,2) after
        // (1,0) gives 2.
        float len = Vector2.Distance(vec, Vector2.zero) / Vector2.Distance(this.gestureVector, Vector2.zero);
        this.listener.onZoom(is_release, len);

        // Storing the new vector makes the next step measure change from this frame, not from the
        // gesture's start.
        this.gestureVector = vec;

        return true;
    }
    #endregion
}
