/*
 * Turns mouse state into the pointer events of GMPuzzlePointingDevice. Each UpdateStatus reads the
 * position and the left button and derives press and release edges from the previous frame. It
 * then reports a tap, a release, or a drag when the button is held and the pointer moved.
 */
using UnityEngine;

/*
	@ brief マウス用インプット

	GMPuzzleMouseクラス
 */
public class GMPuzzleMouse : GMPuzzlePointingDevice
{
	private bool[] preButtonStat = new bool[2];
	private bool[] nowButtonStat = new bool[2];
	private bool[] nowButtonTrig = new bool[2];
	private bool[] nowButtonRelease = new bool[2];
	private Vector2 nowPosition = new Vector2();

	public GMPuzzleMouse()
	{
	}

	public override void Init()
	{
		for( int i = 0; i < 2; i++ )
		{
			preButtonStat[i] = false;
			nowButtonStat[i] = false;
			nowButtonTrig[i] = false;
			nowButtonRelease[i] = false;
		}
	}

	public override void UpdateStatus()
	{
		Vector2 pos = Input.mousePosition;
		bool is_changed_position = (pos != nowPosition);
		nowPosition = pos;

		for( int i = 0; i < 1; i++ )
		{
			preButtonStat[i] = nowButtonStat[i];
			nowButtonStat[i] = Input.GetMouseButton(0);
			// XOR with the previous state marks a change, and ANDing with the new state keeps only
			// presses. For example, previous false and current true gives a tap.
			nowButtonTrig[i] = (nowButtonStat[i]^preButtonStat[i])&&nowButtonStat[i];
			nowButtonRelease[i] = (nowButtonStat[i]^preButtonStat[i])&&(!nowButtonStat[i]);

			// Tap and release take priority, so a press that also moved reports no drag in that
			// frame.
			if( nowButtonTrig[i] ) { pointTap( i, pos.x, pos.y ); }
			else if( nowButtonRelease[i] ) { pointRelease( i, pos.x, pos.y ); }
			else if( is_changed_position && nowButtonStat[i] ) { pointDrag( i, pos.x, pos.y ); }
		}
	}
}
