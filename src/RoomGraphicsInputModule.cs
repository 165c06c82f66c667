/*
 * Forwards click, pointer-enter and drag events on room graphics to listeners, dropping them while
 * the side menu is full screen or a gesture is under way. Clicks and drags are dropped on
 * multi-clicks. Pointer-enter is only passed on when clickCount is at least 1. ResetListener
 * detaches every subscriber at once, for instance before the object is reused.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class RoomGraphicsInputModule : RoomInputModuleBase, 
	IPointerClickHandler, IDragHandler, IPointerEnterHandler
{
	public event Action<PointerEventData> onClick;
	public event Action<PointerEventData> onEnter;
	public event Action<PointerEventData> onDrag;
	public void ResetListener ()
	{
		onClick = null;
		onEnter = null;
		onDrag = null;
	}
	public void OnPointerClick (PointerEventData pointerEvent)
	{
		bool isInvalid = false;
		isInvalid |= context.sideMenu.isFullScreenMode;
		isInvalid |= context.isGesture;
		// A double click has clickCount 2 and is ignored here.
		isInvalid |= pointerEvent.clickCount > 1;

		if (isInvalid)
		{
			return;
		}

		/* ▼イベント発生 ▼ */
		if (onClick != null)
		{
			onClick (pointerEvent);
		}
	}
	public void OnPointerEnter (PointerEventData pointerEvent)
	{
		bool isInvalid = false;
		isInvalid |= context.sideMenu.isFullScreenMode;
		isInvalid |= context.isGesture;
		// Unlike the other handlers, this drops events whose clickCount is below 1.
		isInvalid |= pointerEvent.clickCount < 1;

		if (isInvalid)
		{
			return;
		}

		/* ▼イベント発生 ▼ */
		if(onEnter != null)
		{
			onEnter (pointerEvent);
		}
	}
	public void OnDrag (PointerEventData pointerEvent)
	{
		bool isInvalid = false;
		isInvalid |= context.sideMenu.isFullScreenMode;
		isInvalid |= context.isGesture;
		isInvalid |= pointerEvent.clickCount > 1;

		if (isInvalid)
		{
			return;
		}

		/* ▼イベント発生 ▼ */
		if (onDrag != null)
		{
			onDrag (pointerEvent);
		}
	}
}
