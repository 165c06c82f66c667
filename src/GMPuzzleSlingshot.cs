/*
 * Drag-to-shoot input: the object follows the drag offset from its start point, and on release it
 * snaps back and reports the final offset to the listener as the shot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GMPuzzleSlingshot : GMPuzzleShot, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private Vector2	pos = Vector2.zero;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnBeginDrag(PointerEventData ped)
	{
		// The drag start is the origin for every offset until the next drag begins.
		this.pos = ped.position;
	}

	public void OnDrag(PointerEventData ped)
	{
		Vector2 drag = ped.position - this.pos;
		this.transform.localPosition = drag;
		if(listener != null)
		{
			listener.OnMove(drag);
		}
	}
	
	public void OnEndDrag(PointerEventData ped)
	{
		Vector2 drag = ped.position - this.pos;
		this.transform.localPosition = Vector3.zero;
		if(listener != null)
		{
			listener.OnShot(drag);
		}
	}
}
