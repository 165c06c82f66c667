/*
 * Straight course-info piece, passing corners (0, 0) and (0, -160) to SetBounding, a zero-width
 * vertical span.
 */
using UnityEngine;

public class GMLineTraceCourseInfoStraight: GMLineTraceCourseInfo
{
	public GMLineTraceCourseInfoStraight(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		: base(context, pos, scale, rot, (int)eLineTrace.Straight){

		SetBounding( new Vector2(0f, 0f), new Vector2(0f, -160) );
	}

}
