/*
 * Turns a held pointer into repeated callbacks. Once the pointer stays down longer than
 * longTapDuration, Done fires once, then again about every intervalTime seconds until release or
 * disable. Each firing also plays the configured sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class LongPressContents : ContentsBehaviour , IPointerDownHandler , IPointerUpHandler {

	public float longTapDuration = 0.5f;
	public float intervalTime = 0.1f;
	public DEFINE_APP.SE_ID seId = DEFINE_APP.SE_ID.DONE;
	private bool isPointerPress = true;

	private System.Action callback;



	private bool isPointerDown;
	private float isPointerDownTime;
	private float duration;

	public void Init(System.Action callback){
		this.callback = callback;
	}

	public void OnPointerDown(PointerEventData pointerEventData)
	{
		if (!enabled) {
			return;
		}
		isPointerDown = true;
		// Clearing isPointerPress puts Update into the branch that waits for the long-tap
		// threshold.
		isPointerPress = false;
		isPointerDownTime = Time.time;
	}

	public void OnPointerUp(PointerEventData pointerEventData)
	{
		if (!enabled) {
			return;
		}
		isPointerDown = false;
		isPointerPress = false;
	}

	void Update()
	{
		if (isPointerDown && ! isPointerPress) {
			if (Time.time - isPointerDownTime > longTapDuration) {
				isPointerPress = true;
				// duration starts with the time already past the threshold, so the first repeat is
				// measured from the threshold moment.
				duration = Time.time - isPointerDownTime - longTapDuration;
				Done ();
			}
		} else if (isPointerDown && isPointerPress) {
			duration += Time.deltaTime;
			if (duration > intervalTime) {
				// The counter keeps the remainder past intervalTime plus this frame's delta
				// instead of restarting at zero. With interval 0.1, duration 0.12 and delta 0.016,
				// it becomes 0.036.
				duration = duration + Time.deltaTime - intervalTime;
				Done ();
			}
		}
	}

	void Done (){
		if (callback != null) {
			callback ();
		}
		PlaySe ();
	}

	protected void PlaySe(){
		// No sound plays when seId is the enum's default value.
		if (seId != default(DEFINE_APP.SE_ID)) {
			AppMgrs.audio.PlaySe (seId, null, Cache.CACHE_TYPE.PANEL);
		}
	}

	override public void OnDisable (){
		// Resetting both flags on disable keeps a hold from resuming its repeats when the object
		// is enabled again.
		isPointerDown = false;
		isPointerPress = false;
		base.OnDisable ();
	}
}
