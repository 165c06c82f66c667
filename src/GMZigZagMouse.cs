/*
 * Turns the left mouse button into the shared tap, drag and release events. Each UpdateStatus call
 * compares the button state with the previous call and the cursor position with the last one, then
 * reports only one event per call.
 */
using UnityEngine;

public class GMZigZagMouse : GMZigZagPointingDevice
{
	// ---------------------------------------------------
	// variables
	// ---------------------------------------------------
	private bool[] preButtonStat = new bool[2];
	private bool[] nowButtonStat = new bool[2];
	private bool[] nowButtonTrig = new bool[2];
	private bool[] nowButtonRelease = new bool[2];

	private Vector2 nowPosition;
	
	// ---------------------------------------------------
	// constructer
	// ---------------------------------------------------
	public GMZigZagMouse()
	{
		nowPosition = new Vector2();
	}

	// ---------------------------------------------------
	// Init
	// ---------------------------------------------------
	override public void Init()
	{
		for(int i=0; i<2; i++){
			preButtonStat[i] = false;
			nowButtonStat[i] = false;
			nowButtonTrig[i] = false;
			nowButtonRelease[i] = false;
		}
	}

	// ---------------------------------------------------
	// UpdateStatus
	// ---------------------------------------------------
	override public void UpdateStatus()
	{
        Vector2 pos = Input.mousePosition;
        // A drag is only reported when the cursor moved since the previous call and the button is
        // still held.
        bool isDrag = (pos != nowPosition);
        nowPosition = pos;
		// Only button 0 is polled, even though the arrays hold two entries.
		for(int bttnId=0; bttnId<1; bttnId++){

			preButtonStat[bttnId] = nowButtonStat[bttnId];

			nowButtonStat[bttnId] = Input.GetMouseButton(bttnId);
			// Press and release are edges: each is true only on the call where the state changed.
			nowButtonTrig[bttnId] = (nowButtonStat[bttnId]!=preButtonStat[bttnId]) && nowButtonStat[bttnId];
			nowButtonRelease[bttnId] = (nowButtonStat[bttnId]!=preButtonStat[bttnId]) && !nowButtonStat[bttnId];

			if(nowButtonTrig[bttnId]){
				pointTap(bttnId, pos.x, pos.y);
			}
			else if(nowButtonRelease[bttnId])
			{
				pointRelease(bttnId, pos.x, pos.y);
			}
			else if(isDrag&&nowButtonStat[bttnId])
			{
				pointDrag(bttnId, pos.x, pos.y);
			}
		}
	}
}
