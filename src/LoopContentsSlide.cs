/*
 * Animates the carousel by sliding its own transform horizontally by `unit` per step with a
 * TweenPositionTo, which calls Destructor by name when done. The base class then re-indexes the
 * items, and UpdateActive snaps the transform back to zero, so the container sits at its origin
 * between moves.
 */
using UnityEngine;
using DG.Tweening;

public class LoopContentsSlide : LoopContents {
	
	public float duration = 1.0f;
	public float unit = 640.0f;
	

	public override void MoveCount(int direction, int slideCount = 1){
		
		if (contentInfos.Length == 1) {
			return;
		}

		if (isPlaying) {
			// During a move, a request in the opposite direction restarts the tween with direction
			// 0, returning to the origin so Destructor leaves the index unchanged. A
			// same-direction request is ignored.
			if (this.direction != direction) {
				direction = 0;
			}
			else{
				return;
			}
		}
		// The target x is -direction * slideCount * unit, so Next with unit 640 slides to x =
		// -640.
		Vector3 v = new Vector3 ( -direction * slideCount * unit, transform.localPosition.y, transform.localPosition.z);

		TweenPositionTo tw = gameObject.GetComponent<TweenPositionTo> () != null ? gameObject.GetComponent<TweenPositionTo> () : gameObject.AddComponent<TweenPositionTo> ();
		tw.callbackTargetObject = gameObject;
		tw.onFinishedCallback = "Destructor";

		tw.tweenObject = gameObject;
		tw.time = duration;
		tw.SetValue(transform.localPosition, v);
		tw.isLocal = true;
		tw.Play();
		base.MoveCount (direction, slideCount);

	}

	public override void Dragging (float direction)
	{
		base.Dragging (direction);
		if (isDragging == false) {
			return;
		}
		if (isPlaying) {
			return;
		}
		// The drag value is scaled by unit: 0.5 with unit 640 offsets the container by 320.
		transform.localPosition = new Vector3 (direction * unit, transform.localPosition.y, transform.localPosition.z);
	}

	override protected void UpdateActive(int slideCount){
		transform.localPosition = Vector3.zero;
		base.UpdateActive (slideCount);
	}

	protected override void CheckActive ()
	{
		// Used only when isCheckUpdate is set: a full unit of offset in either direction
		// re-indexes the items by the stored direction.
		if (transform.localPosition.x >= unit) {
			UpdateActive (direction);
		}else if (transform.localPosition.x <= -unit) {
			UpdateActive (direction);
		}
	}
}
