/*
 * Shared pointer handling for room input. Dragging pans the room by moving roomViewOffset, and
 * releasing the pointer ends the drag and cleans up input state one frame later. A release with no
 * drag in between counts as a tap, which leaves full-screen mode. When the app resumes, a
 * synthetic pointer up closes any interrupted drag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RoomInputModuleBase : ContentsBehaviour, IPointerUpHandler
{
    protected RoomContext context;

    private bool isDragStarted;
	
    public virtual void Prepare(RoomContext context)
    {
        this.context = context;
    }

    protected virtual void OnInputClean()
    {
        // For a drag release isDragStarted is still set at this check, because it is cleared only
        // afterwards, so only a tap leaves full screen.
        if (context.sideMenu.isFullScreenMode && !this.isDragStarted)
        {
            AppMgrs.audio.PlaySe(DEFINE_APP.SE_CUE_NAME[DEFINE_APP.SE_ID.DONE], null, Cache.CACHE_TYPE.PANEL);
            this.context.sideMenu.SetFullScreenMode(false);
        }

        isDragStarted = false;
    }

    protected void RoomDrag(Vector2 dragVelocity)
    {
        dragVelocity = ToScreenPos(dragVelocity);

        var offset = context.roomViewOffset.localPosition;
        offset.x += dragVelocity.x;
        offset.y += dragVelocity.y;
        context.roomViewOffset.localPosition = offset;

        // Only the first delta of a drag calls RoomDragBegin, which turns furniture raycasts off
        // until RoomDragEnd on release.
        if(!isDragStarted)
        {
            RoomDragBegin();
        }
        isDragStarted = true;
    }

    /// <summary>
    /// 画面中央を(0,0)としたポジションを返す
    /// </summary>
    protected Vector2 ToPivotCenter(Vector2 pos)
    {
        // For example, on a 1080 by 1920 screen the point (540, 960) becomes (0, 0).
        pos.x -= Screen.width * 0.5f;
        pos.y -= Screen.height * 0.5f;
        return pos;
    }

    /// <summary>
    /// ルームシーンで使う座標系に変換して返す
    /// </summary>
    protected Vector2 ToScreenPos(Vector2 pos)
    {
        // Deltas are scaled by the content's minimum height over the screen height, so on a screen
        // twice as tall as DEFINE_APP.SCREEN.CONTENT_MIN.y every delta is halved.
        var scale = DEFINE_APP.SCREEN.CONTENT_MIN.y / Screen.height;

        pos.x = pos.x * scale;
        pos.y = pos.y * scale;
        return pos;
    }

    /// <summary>
    /// 移動操作開始
    /// </summary>
    protected virtual void RoomDragBegin()
    {
        context.furnitureManager.SetRaycastTarget(false);
    }

    /// <summary>
    /// 移動操作終了
    /// </summary>
    protected virtual void RoomDragEnd()
    {
        context.furnitureManager.SetRaycastTarget(true);
    }

    private void PointerUp()
    {
        // The coroutine defers OnInputClean to the next frame, so RoomDragEnd runs first while
        // isDragStarted is still true.
        StartCoroutine(InputClean());
        if(isDragStarted)
        {
            RoomDragEnd();
        }
    }

    private IEnumerator InputClean()
    {
        yield return null;
        OnInputClean();
    }

    public virtual void OnPointerUp(PointerEventData pointerEvent)
    {
        PointerUp();
    }

    private void OnApplicationPause(bool isPause)
    {
        if(!isPause)
        {
            OnPointerUp(new PointerEventData(EventSystem.current));
        }
    }
}
