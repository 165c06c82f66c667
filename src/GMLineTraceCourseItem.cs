/*
 * Course pieces for a line-trace game. Each class tests whether a point, in the piece's own frame,
 * lies within a given width of its drawn line and reports the distance. Every piece joins (0,0) at
 * the top to an end at y = -160. Past the drawn part, each falls back to the distance to nearby
 * end points.
 */
using UnityEngine;

//======================================================================
//
// 　ライントレース　コース部品の基底
//
//======================================================================
public abstract class GMLineTraceCourseItem : MonoBehaviour
{
	/// <summary>
	/// Whether pos, in the segment's own units (it starts at (0,0) and runs down to y = -160), lies
	/// within course_width of the line; dist is the distance to the line.
	/// </summary>
	protected abstract bool IsOnCourseLocal( Vector2 pos, float course_width, out float dist );
}

//======================================================================
//
// 　ライントレース　コース (弓)
//
//======================================================================
public class GMLineTraceCourseBow1 : GMLineTraceCourseItem
{
	/// <summary>
	/// Quarter arc of radius 160 centred at (0,-160), running from (0,0) to (160,-160). For pos
	/// (160,0), DistP is (160,160) with length of about 226.3, so dist is about 66.3. Outside the
	/// quadrant right of and above the centre, the nearer end point is used.
	/// </summary>
	protected override bool IsOnCourseLocal( Vector2 pos, float course_width, out float dist )
	{
		Vector2 DistP = pos - new Vector2(0.0f, -160.0f);
		if ( (DistP.x > 0) && (DistP.y >= 0) ) {
			float Dist2 = Vector2.Distance(Vector2.zero, DistP);
			dist = Mathf.Abs(Dist2 - 160.0f);
		}
		else {
			float Dist1 = Vector2.Distance(Vector2.zero, pos);
			float Dist2 = Vector2.Distance(new Vector2(160.0f, -160.0f), pos);
			dist = (Dist1 < Dist2) ? Dist1 : Dist2;
		}
		return (dist <= course_width);
	}
}

//======================================================================
//
// 　ライントレース　コース (弓)
//
//======================================================================
public class GMLineTraceCourseBow2 : GMLineTraceCourseItem
{
	/// <summary>
	/// Quarter arc of radius 160 centred at (160,0), bending the other way between the same end
	/// points (0,0) and (160,-160). For pos (0,-160), DistP is (-160,-160), so dist is about 226.3
	/// - 160 = 66.3.
	/// </summary>
	protected override bool IsOnCourseLocal( Vector2 pos, float course_width, out float dist )
	{
		Vector2 DistP = pos - new Vector2(160.0f, 0.0f);
		if ( (DistP.x <= 0.0f) && (DistP.y <= 0.0f) ) {
			float Dist2 = Vector2.Distance(Vector2.zero, DistP);
			dist = Mathf.Abs(Dist2 - 160.0f);
		}
		else {
			float Dist1 = Vector2.Distance(Vector2.zero, pos);
			float Dist2 = Vector2.Distance(new Vector2(160.0f, -160.0f), pos);
			dist = (Dist1 < Dist2) ? Dist1 : Dist2;
		}
		return (dist <= course_width);
	}
}

//======================================================================
//
// 　ライントレース　コース (ヘアピン)
//
//======================================================================
public class GMLineTraceCourseHairpin : GMLineTraceCourseItem
{
	protected override bool IsOnCourseLocal( Vector2 pos, float course_width, out float dist )
	{
		// Left of x = 0, only the two open ends count, at (0,0) and (0,-160).
		if ( pos.x < 0.0f ) {
			float Dist1 = Vector2.Distance(Vector2.zero, pos);
			float Dist2 = Vector2.Distance(new Vector2(0.0f, -160.0f), pos);
			dist = ( Dist1 < Dist2 ) ? Dist1 : Dist2;
		} else if ( pos.x < 80.0f ) {
			float Dist1 = Mathf.Abs( pos.y );
			float Dist2 = Mathf.Abs( pos.y + 160.0f );
			dist = ( Dist1 < Dist2 ) ? Dist1 : Dist2;
		} else {
			float Dist1 = Vector2.Distance(new Vector2(80.0f, -80.0f), pos);
			dist = Mathf.Abs(Dist1 - 80.0f);
		}
		return (dist < course_width);
	}
}

//======================================================================
//
// 　ライントレース　コース (半円)
//
//======================================================================
public class GMLineTraceCourseHalfCircle : GMLineTraceCourseItem
{
	protected override bool IsOnCourseLocal( Vector2 pos, float course_width, out float dist )
	{
		// Left of x = 0, only the endpoints (0,0) and (0,-160) are checked.
		if ( pos.x < 0.0f ) {
			float Dist1 = Vector2.Distance(Vector2.zero, pos);
			float Dist2 = Vector2.Distance(new Vector2(0.0f, -160.0f), pos);
			dist = ( Dist1 < Dist2 ) ? Dist1 : Dist2;
		} else {
			// A half circle of radius 80 centred at (0,-80) joins the two ends. For pos (80,-80),
			// Dist1 is 80, so dist is 0.
			float Dist1 = Vector2.Distance(new Vector2(0.0f, -80.0f), pos);
			dist = Mathf.Abs(Dist1 - 80.0f);
		}
		return (dist < course_width);
	}
}


//======================================================================
//
// 　ライントレース　コース (ノコギリ)
//
//======================================================================
public class GMLineTraceCourseSaw1 : GMLineTraceCourseItem
{
	protected override bool IsOnCourseLocal( Vector2 pos, float course_width, out float dist )
	{
		if ( pos.x < 0.0f ) {
			float Dist1 = Vector2.Distance(Vector2.zero, pos);
			float Dist2 = Vector2.Distance(new Vector2(0.0f, -80.0f), pos);
			float Dist3 = Vector2.Distance(new Vector2(0.0f, -160.0f), pos);
			dist = Dist1;
			if ( dist > Dist2 ) { dist = Dist2; }
			if ( dist > Dist3 ) { dist = Dist3; }
		} else if ( pos.x > 80.0f ) {
			float Dist1 = Vector2.Distance(Vector2.zero, pos);
			float Dist2 = Vector2.Distance(new Vector2(80.0f, -80.0f), pos);
			float Dist3 = Vector2.Distance(new Vector2(80.0f, -160.0f), pos);
			dist = Dist1;
			if ( dist > Dist2 ) { dist = Dist2; }
			if ( dist > Dist3 ) { dist = Dist3; }
		} else {
			Vector2 DistP = pos;
			// Below the first tooth's horizontal edge (allowing for the width), the point is
			// shifted up 80 so that the same two formulas test the second tooth.
			if ( DistP.y < -(80.0f + course_width) ) {
				DistP.y += 80.0f;	// 下にある分を上でシミュレートする
			}
			float Dist1 = Mathf.Abs(DistP.y + 80.0f);
			// Dist1 is the vertical distance to the edge y = -80. Dist3 equals Dist2 divided by
			// √2, the perpendicular distance to the diagonal y = -x. For pos (40,-130) with width
			// 10: it shifts to (40,-50), Dist1 = 30, Dist3 ≈ 7.07, so the point is on course.
			float Dist2 = Mathf.Abs(DistP.x + DistP.y);
			float Dist3 = Mathf.Abs(Mathf.Sqrt(2 * Dist2 * Dist2) / 2);
			dist = (Dist1 < Dist3) ? Dist1 : Dist3;
		}
		return (dist <= course_width);
	}
}
