/*
 * Saw2 course-info piece, passing corners (0, 0) and (160, -160) to SetBounding.
 */
using UnityEngine;

public class GMLineTraceCourseInfoSaw2: GMLineTraceCourseInfo
{
	public GMLineTraceCourseInfoSaw2(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		: base(context, pos, scale, rot, (int)eLineTrace.Saw2){

		SetBounding( new Vector2(0f, 0f), new Vector2(160f, -160f) );
	}
	
}
