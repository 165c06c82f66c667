/*
 * Turns mouse state into the base class's tap, drag and release calls, treating mouse button 0 as
 * pointer 0. UpdateStatus is meant to run once per frame: it compares this call's button state
 * with the previous one to find press and release edges.
 */
using UnityEngine;

public class RoomMouseEvent : RoomPointingDevice {
    private bool[] preButtonStat = new bool[2];
    private bool[] nowButtonStat = new bool[2];
    private bool[] nowButtonTrig = new bool[2];
    private bool[] nowButtonRelease = new bool[2];

    private Vector2 nowPosition = new Vector2();

    /// <summary>
    /// 装置の初期化
    /// </summary>
    override public void Init() {
        for (int i = 0; i < 2; i++) {
            this.preButtonStat[i] = false;
            this.nowButtonStat[i] = false;
            this.nowButtonTrig[i] = false;
            this.nowButtonRelease[i] = false;
        }
    }

    /// <summary>
    /// 現在の状態を更新
    /// </summary>
    override public void UpdateStatus() {
        Vector2 newPosition = (Vector2)Input.mousePosition;
        bool isPositionChanged = (newPosition != this.nowPosition);
        this.nowPosition = newPosition;

        for (int i = 0; i < 1; i++) {
            this.preButtonStat[i] = this.nowButtonStat[i];
            this.nowButtonStat[i] = Input.GetMouseButton(0);
            // Edge detection: (now XOR previous) AND now is true only on the frame the button goes
            // down. The next line is true only on the frame it comes up.
            this.nowButtonTrig[i] = this.nowButtonStat[i] ^ this.preButtonStat[i] && this.nowButtonStat[i];
            this.nowButtonRelease[i] = this.nowButtonStat[i] ^ this.preButtonStat[i] && !this.nowButtonStat[i];
            if (nowButtonTrig[i]) {
                pointTap(i, newPosition.x, newPosition.y);
            } else if (nowButtonRelease[i]) {
                pointRelease(i, newPosition.x, newPosition.y);
            } else if (isPositionChanged && nowButtonStat[i]) {
                pointDrag(i, newPosition.x, newPosition.y);
            }
        }
    }
}
