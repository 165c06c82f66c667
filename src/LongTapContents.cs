/*
 * Fires a callback once when the pointer has stayed down longer than longTapDuration seconds;
 * releasing earlier cancels it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class LongTapContents : ContentsBehaviour, IPointerDownHandler, IPointerUpHandler {

	public float longTapDuration = 1.0f;

	private System.Action callback;



	private bool isPointerDown;
	private float isPointerDownTime;

	public void Init(System.Action callback){
		this.callback = callback;
	}

	public void OnPointerDown(PointerEventData pointerEventData)
	{
		if (!enabled) {
			return;
		}
		isPointerDown = true;
		isPointerDownTime = Time.time;
	}

	public void OnPointerUp(PointerEventData pointerEventData)
	{
		if (!enabled) {
			return;
		}
		isPointerDown = false;
	}

	private void Update()
	{
		if (isPointerDown && Time.time - isPointerDownTime > longTapDuration) {
			// Clearing isPointerDown before invoking makes one hold fire the callback once, not on
			// every frame after the threshold.
			isPointerDown = false;
			if (callback != null) {
				callback ();
			}
		}
	}
}
