/*
 * A Bezier track type on the GMPuzzleTrack interface. Every override returns the zero vector or
 * zero length, and none of them calls GoalTrack.
 */
using UnityEngine;

/*
	@ brief ベジェ曲線

	GMPuzzleBezierTrackクラス
 */
public class GMPuzzleBezierTrack : GMPuzzleTrack
{
	public GMPuzzleBezierTrack( GMPuzzleTrack.Goal callback ):base( callback )
	{
	}

	public override Vector3 GetPosition( float progress, out Vector3 stream )
	{
		stream = Vector3.zero;
		return Vector3.zero;
	}

	public override Vector3 GetStartPosition( out Vector3 dir )
	{
		dir = Vector3.zero;
		return Vector3.zero;
	}

	public override Vector3 GetGoalPosition()
	{
		return Vector3.zero;
	}

	public override float Length()
	{
		return 0.0f;
	}
}
