/*
 * Turns pointer events on one furniture piece into select, long-press move and drag actions. A
 * small state machine in inputState links the handlers. Pointer down sets DOWN and, for the room
 * owner, starts a coroutine that switches to PRESS_LONG and calls OnMoveStart after
 * context.longPressTime. A click selects only when no long press or drag happened. A drag either
 * aligns furniture that is moving or pans the room. Prepare must run before any event so that
 * context and furniture are set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections;

public class RoomFurnitureInputModule : RoomInputModuleBase,
	IPointerClickHandler,
    IPointerDownHandler,
	IDragHandler
{
    /// <summary>
    /// Only a new pointer down leaves CLICK, PRESS_LONG and DRAG; pointer up resets DOWN alone.
    /// </summary>
    private enum INPUT_STATE
    {
        NONE,

        CLICK,
        DOWN,
        PRESS_LONG,

        DRAG,
    }

    private INPUT_STATE inputState;
    private RoomFurnitureBase furniture;

    private float timer;

    public void Prepare(RoomContext context, RoomFurnitureBase furniture) {
        base.Prepare(context);
        this.SetCallbackTarget(furniture);

        this.inputState = INPUT_STATE.NONE;
    }

    public void SetCallbackTarget(RoomFurnitureBase furniture) {
        this.furniture = furniture;
    }

    /// <summary>
    /// Adds frame time until the long-press threshold is reached and cancels when the state leaves
    /// DOWN or a gesture starts; with a 0.5 s threshold at 60 fps, about 30 frames must pass with
    /// the state still DOWN.
    /// </summary>
    private IEnumerator DetectPressLong()
    {
        this.timer = 0;

        bool isPressLong = true;
        while (this.timer < context.longPressTime) {
            this.timer += Time.deltaTime;

            if (this.inputState != INPUT_STATE.DOWN || context.isGesture) {
                isPressLong = false;
                break;
            }

            yield return null;
        }

        if (isPressLong) {
            this.inputState = INPUT_STATE.PRESS_LONG;
            this.furniture.OnMoveStart();
        }

        yield break;
    }

    /// <summary>
    /// Turns off raycasts on all other furniture except relation targets, while this piece stays
    /// hit-testable.
    /// </summary>
    protected override void RoomDragBegin()
    {
        context.furnitureManager.SetRaycastTarget(false, this.furniture);
    }

	public override void OnPointerUp (PointerEventData pointerEvent)
	{
        base.OnPointerUp(pointerEvent);

        // Only a plain press is reset; PRESS_LONG and DRAG remain, so the click that follows the
        // release is ignored.
        if (this.inputState == INPUT_STATE.DOWN) {
            this.inputState = INPUT_STATE.NONE;
        }

        // OnTouchEnd is sent on every release, whatever the state.
        this.furniture.OnTouchEnd();
	}

    public void OnPointerDown( PointerEventData pointerEvent) {
        bool ignore = false;
        ignore |= context.sideMenu.isFullScreenMode;		//サイドメニュー使用直後に家具ダブルクリックでクリップイン家具が間違って出るので対処
        ignore |= context.avatarManager.isAvatarSelectMode;
        ignore |= context.isGesture;
        ignore |= pointerEvent.clickCount > 1;		// ダブルクリック対応
        if (ignore) {
            return;
        }

        this.inputState = INPUT_STATE.DOWN;

        // Only the owner can long-press to move, so visitors never reach PRESS_LONG.
        if (context.isOwner) {
            StartCoroutine(this.DetectPressLong());
        }
    }

    public void OnPointerClick( PointerEventData pointerEvent) {
        bool ignore = false;
        ignore |= context.sideMenu.isFullScreenMode;		//クリップイン家具まわり対処
        ignore |= context.avatarManager.isAvatarSelectMode;

        // A click that ends a long press or a drag must not also select the furniture.
        ignore |= (this.inputState == INPUT_STATE.PRESS_LONG);
        ignore |= (this.inputState == INPUT_STATE.DRAG);
        ignore |= context.isGesture;
        ignore |= pointerEvent.clickCount > 1;		// ダブルクリック対応
        if (ignore) {
            return;
        }

        this.inputState = INPUT_STATE.CLICK;
        furniture.OnSelect();
    }

    public void OnDrag( PointerEventData pointerEvent) {
        bool ignore = false;
        ignore |= context.isGesture;
        ignore |= pointerEvent.clickCount > 1;		// ダブルクリック対応
        if (ignore) {
            return;
        }

        // The pointer is converted to a pivot-centered screen position and shifted by the room
        // offset before the furniture receives it.
        Vector2 pivotCenterPos = ToScreenPos(ToPivotCenter(pointerEvent.position));
        Vector2 offsetPos = context.ApplyRoomOffset(pivotCenterPos);

        // OnDragStart fires only on the first drag event after a non-drag state.
        if (this.inputState != INPUT_STATE.DRAG) {
            furniture.OnDragStart(offsetPos);
        }

        this.inputState = INPUT_STATE.DRAG;

        // Furniture in move mode follows the pointer; otherwise the drag pans the room by the
        // pointer delta.
        if (furniture.isMoving) {
            furniture.Alignment(offsetPos, false);
        }
        else {
            RoomDrag(pointerEvent.delta);
        }
    }

}
