/*
 * Moves units along a Catmull-Rom spline through control points, addressed by distance travelled
 * rather than by curve parameter. SetCtrlPoint must be called first. It builds one cubic segment
 * per point, and each segment samples itself into PART_NUM straight pieces to approximate its arc
 * length. GetPosition walks the segments by distance, and reaching past the end calls GoalTrack,
 * except during the one-unit lookahead used to find the travel direction.
 */
using UnityEngine;

/*
	@ brief カトマル・ローム曲線

	GMPuzzleCatmullRomTrackクラス
 */
public class GMPuzzleCatmullRomTrack : GMPuzzleTrack
{
	private Points[] points;
	private bool lookahead = false;

	public GMPuzzleCatmullRomTrack( GMPuzzleTrack.Goal callback ):base( callback )
	{
	}

	// track points
	// 制御点の設定
	public void SetCtrlPoint( Vector3[] points )
	{
		this.points = new Points[points.Length];

		for( int c = 0; c < points.Length; c++ )
		{
			var cid = c;

			// Neighbours are clamped by repeating the first or last point, so the last segment
			// starts and ends at the final point.
			var p0 = cid > 0 ? points[cid-1] : points[0];
			var p1 = points[cid];
			var p2 = cid+1 < points.Length ? points[cid+1] : points[points.Length-1];
			var p3 = cid+2 < points.Length ? points[cid+2] : points[points.Length-1];

			// ※簡略化計算
			var t0 = ( p2 - p0 ) / 2.0f;
			var t1 = ( p3 - p1 ) / 2.0f;

			// f3,f2,f1,f0(const)
			var f3 = 2 * ( p1 - p2 ) + t0 + t1;
			var f2 = 3 * ( p2 - p1 ) - 2*t0 - t1;
			var f1 = t0;

			float linemax = Vector3.Distance( p1, p2 );
			var obj = new Points( p1, f3, f2, f1, linemax );

			this.points[c] = obj;
		}
	}

	// 進行距離(progress)を指定し,位置ベクトルを返す
	private Vector3 getPos( float progress )
	{
		int	i = 0;
		// Subtracts whole segment lengths. With lengths 5 and 8 and progress 7, the loop stops at
		// segment 1 with 2 left.
		while( i<points.Length && progress > points[i].distance )
		{
			progress -= points[i].distance;
			i++;
		}

		// 軸方向の最大値を超えた
		if( i >= points.Length )
		{
			i = points.Length-1;
			progress = 0;
			if( !lookahead ){ GoalTrack(); }
		}

		Vector3	ret = points[i].getPos( progress );

		return ret;
	}

	public override Vector3 GetPosition( float progress, out Vector3 stream )
	{
		Vector3 pos		= getPos( progress );
		lookahead = true;
		// Samples one unit further to get the travel direction. The lookahead flag stops this
		// probe from triggering the goal early.
		Vector3 pos_fwd	= getPos( progress + 1.0f );
		lookahead = false;

		stream = ( pos_fwd - pos ).normalized;
		return pos;
	}

	public override Vector3 GetStartPosition( out Vector3 dir )
	{
		// Needs at least two control points.
		dir = ( points[1].point - points[0].point ).normalized;
		return points[0].point;
	}

	public override Vector3 GetGoalPosition()
	{
		return points[points.Length-1].point;
	}

	public override float Length()
	{
		float ret = 0.0f;
		foreach( var cpoint in points ){ ret += cpoint.distance; }

		return ret;
	}

	private const int PART_NUM = 40;

	private class Points
	{
		public Vector3	point;	// 始点の位置
		public Vector3	f3;
		public Vector3	f2;
		public Vector3	f1;
		public float	distance;	// 距離

		public float	linedist;

		/// <summary>
		/// Sample end points and piece lengths, filled by calcDistance. getPos interpolates
		/// linearly within one piece.
		/// </summary>
		private Vector3[]	partPos = new Vector3[PART_NUM];
		private float[]		partLen = new float[PART_NUM];

		public Points( Vector3 point, Vector3 f3, Vector3 f2, Vector3 f1, float linedist )
		{
			this.point		= point;
			this.f3			= f3;
			this.f2			= f2;
			this.f1			= f1;
			this.linedist	= linedist;
			this.distance	= calcDistance();
		}

		// t:始点からの割合,0.0=0%,1.0=100%
		public Vector3 getPosByRate( float t )
		{
			var ret = f3 * t * t * t + f2 * t * t + f1 * t + point;
			return ret;
		}

		public Vector3 getPos( float progress )
		{
			Vector3 from = point;

			for( int c = 0; c < PART_NUM; c++ )
			{
				if( partLen[c] < progress ){ progress -= partLen[c]; from = partPos[c]; continue; }
				return ( partPos[c] - from ) * ( progress / partLen[c] ) + from;
			}

			// Progress beyond the summed pieces returns the segment's end point.
			return partPos[PART_NUM-1];
		}

		// calcDistance:補間範囲の概算曲線の長さ.
		private float calcDistance()
		{
			float				ret = 0.0f;
			Vector3				from = point;

			for( int c = 1; c <= PART_NUM; c++ )
			{
				float t = c / (float)PART_NUM;
				var pos = getPosByRate( t );
				float	len = Vector3.Distance( from, pos );

				partPos[c-1] = pos;
				partLen[c-1] = len;
				Debug.Log( string.Format( "step[{0}]: {1}", c, len ) );

				ret += len;
				from = pos;
			}

			return ret;
		}
	}
}
