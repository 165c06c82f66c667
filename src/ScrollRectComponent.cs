/*
 * Turns off elastic dragging when a ScrollRect's content fits its viewport. After each base
 * LateUpdate it checks whether the auto-hiding scrollbar of the scrolled axis is shown. It sets
 * the movement type to Clamped while the bar is hidden and to Elastic while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ドラッグを中心とした ItemList の表示処理を実装するコンポーネント.
/// </summary>
public class ScrollRectComponent : ScrollRect {
    /// <summary>
    /// ItemList をドラッグで表示する時に、ItemList とスクロールバーのサイズが等しくなると、
    /// ItemListのドラッグを無効化する.
    /// </summary>
    [SerializeField]
    private bool isDisableDragIfFits;

    /// <summary>
    /// True only when movement is not Unrestricted and the scrolled axis has a scrollbar set to
    /// AutoHide or AutoHideAndExpandViewport. When vertical is on, the horizontal settings are
    /// never checked.
    /// </summary>
    private bool isEnable {
        get {
            if (movementType.Equals(MovementType.Unrestricted)) {
                return false;
            }
            if (vertical) {
                return (verticalScrollbar != null) &&
                (
                    verticalScrollbarVisibility.Equals(ScrollbarVisibility.AutoHide) ||
                    verticalScrollbarVisibility.Equals(ScrollbarVisibility.AutoHideAndExpandViewport)
                );
            }
            if (horizontal) {
                return (horizontalScrollbar != null) &&
                (
                    horizontalScrollbarVisibility.Equals(ScrollbarVisibility.AutoHide) ||
                    horizontalScrollbarVisibility.Equals(ScrollbarVisibility.AutoHideAndExpandViewport)
                );
            }
            return false;
        }
    }

    protected override void LateUpdate() {
        // The base update runs first, so the checks below see the scrollbar state it left for this
        // frame.
        base.LateUpdate();

        // Both the serialized switch and isEnable must hold. That also guarantees the scrollbar
        // used below is not null.
        if (!isDisableDragIfFits || !isEnable) {
            return;
        }

        // A hidden bar (the content fits) switches to Clamped, so the list cannot be dragged, and a
        // visible bar to Elastic. Assignment happens only on change.
        if (vertical) {
            if (!verticalScrollbar.gameObject.activeSelf) {
                if (!movementType.Equals(MovementType.Clamped)) {
                    movementType = MovementType.Clamped;
                }
            }
            if (verticalScrollbar.gameObject.activeSelf) {
                if (!movementType.Equals(MovementType.Elastic)) {
                    movementType = MovementType.Elastic;
                }
            }
        } else if (horizontal) {
            if (!horizontalScrollbar.gameObject.activeSelf) {
                if (!movementType.Equals(MovementType.Clamped)) {
                    movementType = MovementType.Clamped;
                }
            }
            if (horizontalScrollbar.gameObject.activeSelf) {
                if (!movementType.Equals(MovementType.Elastic)) {
                    movementType = MovementType.Elastic;
                }
            }
        }
    }
}
