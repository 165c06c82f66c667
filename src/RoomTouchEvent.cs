/*
 * Feeds Unity touches into the base class's pointer handling, using each touch's fingerId as the
 * slot id. Began, Moved and Ended map to tap, drag and release; Stationary and Canceled touches
 * are ignored.
 */
using UnityEngine;

public class RoomTouchEvent : RoomPointingDevice {
    /// <summary>
    /// 装置の初期化
    /// </summary>
    override public void Init() {
        // データじゃないので何もしない
    }

    /// <summary>
    /// 現在の状態を更新
    /// </summary>
    override public void UpdateStatus() {
        foreach (Touch touch in Input.touches) {
            int id = touch.fingerId;
            switch (touch.phase) {
                case TouchPhase.Began:
                    this.pointTap(id, touch.position.x, touch.position.y);
                    break;
                case TouchPhase.Moved:
                    this.pointDrag(id, touch.position.x, touch.position.y);
                    break;
                case TouchPhase.Ended:
                    this.pointRelease(id, touch.position.x, touch.position.y);
                    break;
            }
        }
    }
}
