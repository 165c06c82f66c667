/*
 * Feeds Unity touch phases into the base device, keyed by finger id: Began taps, Moved drags and
 * Ended releases. Stationary and Canceled phases are not forwarded.
 */
using UnityEngine;

/*
	@ brief タッチパネルデバイス

	GMPuzzleTouchPanelクラス
 */
public class GMPuzzleTouchPanel : GMPuzzlePointingDevice
{
	public GMPuzzleTouchPanel()
	{
	}

	public override void Init()
	{
	}

	public override void UpdateStatus()
	{
		foreach( Touch touch in Input.touches )
		{
			int		id = touch.fingerId;

			switch( touch.phase )
			{
				case TouchPhase.Began:
					pointTap( id, touch.position.x, touch.position.y );
					break;
				case TouchPhase.Moved:
					pointDrag( id, touch.position.x, touch.position.y );
					break;
				case TouchPhase.Ended:
					pointRelease( id, touch.position.x, touch.position.y );
					break;
			}
		}
	}
}
