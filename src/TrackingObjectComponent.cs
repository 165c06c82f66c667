/*
 * Reacts to changes in the shared MoveListOption. Clicking any child sets LEFT, and on the next
 * frame each child inside the moveIdx window delays its tween by half a second per index.
 */
using System;
using UnityEngine;

public class TrackingObjectComponent : PrefabBehaviour {
	public TweenPositionTo twposition;
	private MoveListOption mySetting;
	public MoveListOption.MoveState beforeState;
	public int idx;

	// Update is called once per frame
	void Update() {
		// beforeState makes the check run once per change rather than every frame.
		if(beforeState != mySetting.moveState) {
			beforeState = mySetting.moveState;
			if(mySetting.moveState == MoveListOption.MoveState.LEFT) {
				// The bounds are strict; e.g. moveIdx 2 with the default moveNearCount of 1 admits
				// only idx 2, giving a delay of 1 second.
				if(mySetting.moveIdx - mySetting.moveNearCount < idx && idx < mySetting.moveIdx + mySetting.moveNearCount) {
					twposition.delay = 0.5f * idx;
				}
			}
		}
	}

	public void OnClick() {
		Debug.LogError(idx);
		mySetting.moveState = MoveListOption.MoveState.LEFT;
	}

	/// <summary>
	/// Must run before the first Update, which reads mySetting.
	/// </summary>
	public void Init(MoveListOption moveListOpt) {
		mySetting = moveListOpt;
	}
}
