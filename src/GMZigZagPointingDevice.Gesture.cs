using UnityEngine;

public abstract partial class GMZigZagPointingDevice
{
	/// <summary>
	/// True when another touch is down beside touch id; vec is then the span from that touch to
	/// this one, and both touches are marked as taking part in a gesture.
	/// </summary>
	private bool getVector( int id, out Vector2 vec )
	{
		vec = Vector2.zero;
		if( touchInfo[id] == null ){ return false; }
		for( int i = 0; i < MAX_TOUCH; i++ )
		{
			if( i == id || touchInfo[i] == null ){ continue; }
			vec = touchInfo[id].posNow - touchInfo[i].posNow;
			touchInfo[id].isGesture = true;
			touchInfo[i].isGesture = true;
			return true;
		}
		return false;
	}
}
