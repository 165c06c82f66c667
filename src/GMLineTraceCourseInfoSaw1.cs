/*
 * Saw1 course-info piece, passing the narrower corners (0, 0) and (80, -160) to SetBounding.
 */
using UnityEngine;

public class GMLineTraceCourseInfoSaw1: GMLineTraceCourseInfo
{
	public GMLineTraceCourseInfoSaw1(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		: base(context, pos, scale, rot, (int)eLineTrace.Saw1){

		SetBounding( new Vector2(0f, 0f), new Vector2(80f, -160f) );
	}
	
}
