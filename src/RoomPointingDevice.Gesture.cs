/*
 * Derives the vector between two active touch slots for two-finger handling, and marks both
 * touches as part of a gesture.
 */
using UnityEngine;

public abstract partial class RoomPointingDevice {
    /// <summary>
    /// 2本指の間のベクトル. id のタッチの他にもう1つタッチがあるときだけ true を返し、
    /// 両方のタッチをジェスチャー中にする (以後、離すまでドラッグとしては扱わない).
    /// ベクトルは番号の小さいタッチから大きいタッチへ向かうので、どちらの指が動いても向きは変わらない.
    /// </summary>
    private bool getVector(int id, out Vector2 vec) {
        vec = Vector2.zero;
        TouchInfo self = this.touchInfo[id];
        if (self == null) return false;
        // Only the first other occupied slot, scanning from 0 up to MAX_TOUCH-1, is used; any
        // further fingers are ignored. Example: with id 2 and the other touch in slot 0, vec =
        // self - other.
        for (int i = 0; i < MAX_TOUCH; i++) {
            TouchInfo other = this.touchInfo[i];
            if (i == id || other == null) continue;
            self.isGesture = true;
            other.isGesture = true;
            vec = i < id ? self.posNow - other.posNow : other.posNow - self.posNow;
            return true;
        }
        return false;
    }
}
