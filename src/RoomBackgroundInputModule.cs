/*
 * Handles pointer input on the room background. A click on empty background aligns furniture at
 * the clicked point, and releasing the pointer deselects furniture. A drag pans the room and sets
 * isDragging, which suppresses both the deselect and the alignment until OnInputClean resets it.
 * Active gestures and multi-clicks are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class RoomBackgroundInputModule : RoomInputModuleBase, IPointerClickHandler, IDragHandler
{
    private bool isDragging = false;  //!< ドラッグ中フラグ


    protected override void OnInputClean()
    {
        base.OnInputClean();
        isDragging = false;
    }


    public override void OnPointerUp(PointerEventData pointerEvent)
    {
        base.OnPointerUp(pointerEvent);
        // Releasing the pointer at the end of a drag keeps the furniture selection.
        if (isDragging)
        {
            return;
        }
        context.furnitureManager.Deselect();
    }


    /// <summary>
    /// クリック
    /// </summary>
    /// <param name="pointerEvent">ポインタイベントデータ</param>
    public void OnPointerClick(PointerEventData pointerEvent)
    {
        bool isThrough = false;
        isThrough |= context.isGesture;
        isThrough |= isDragging;
        isThrough |= pointerEvent.clickCount > 1;

        if (isThrough == true)
        {
            return;
        }

        // The pointer position is made pivot-centred, converted to screen and then to room-offset
        // coordinates before Alignment.
        Vector2 screenFocus = ToScreenPos(ToPivotCenter(pointerEvent.position));
        Vector2 focus = context.ApplyRoomOffset(screenFocus);

        context.furnitureManager.Alignment(focus, true);
    }


    /// <summary>
    /// ドラッグ
    /// </summary>
    /// <param name="pointerEvent">ポインタイベントデータ</param>
    public void OnDrag(PointerEventData pointerEvent)
    {
        bool isThrough = false;
        isThrough |= context.isGesture;
        isThrough |= pointerEvent.clickCount > 1;

        if (isThrough == true)
        {
            return;
        }

        RoomDrag(pointerEvent.delta);

        isDragging = true;
    }
}
