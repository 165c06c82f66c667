/*
 * Accumulates the pointer movement of a drag and, on release, calls the previous or next callback
 * when the total along the chosen axis reaches threshold. Both callbacks must be set through
 * SetCallBack, or swipes are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeContents : ContentsBehaviour , IDragHandler, IBeginDragHandler, IEndDragHandler {
	
	public enum DIRECTION
	{
		Vertical = 0,
		Horizontal
	}
	
	private Vector2 dragDelta;

	private System.Action prevAction = null;
	private System.Action nextAction = null;

	public DIRECTION direction = DIRECTION.Horizontal;

	[SerializeField,Range(1,300)]
	private float threshold = 60.0f; 
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		// Starting a drag resets the running total to the first frame's delta.
		dragDelta = eventData.delta;
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		dragDelta += eventData.delta;
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		if (!enabled) {
			return;
		}
		dragDelta += eventData.delta;		
		Done();
	}

	public void SetCallBack(System.Action prevAction, System.Action nextAction){
		this.prevAction = prevAction;
		this.nextAction = nextAction;
	}

	public virtual void Done()
	{
		if (prevAction == null || nextAction == null) {
			return;
		}
		if (direction == DIRECTION.Horizontal) {
			// With threshold 60 on the horizontal axis, a total dx of -75 calls next, while dx 40
			// is ignored.
			if (Mathf.Abs (dragDelta.x) < threshold) {
				return;
			}
		} else {
			if (Mathf.Abs (dragDelta.y) < threshold) {
				return;
			}
		}
			
		if (direction == DIRECTION.Horizontal) {
			if (dragDelta.x > 0.0f) {
				prevAction();
			}
			if (dragDelta.x < 0.0f) {
				nextAction();
			}
		} else {
			// Vertically, a downward swipe (negative y) means previous and an upward one next;
			// horizontally, a rightward swipe means previous.
			if (dragDelta.y < 0.0f) {
				prevAction();
			}
			if (dragDelta.y > 0.0f) {
				nextAction();
			}
		}
	}
}
