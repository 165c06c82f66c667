/*
 * Measures a local point's distance to the vertical segment from (0, 0) to (0, -160): the endpoint
 * distance above or below it, or the horizontal offset beside it; the point is on course when that
 * distance is within course_width.
 */
using UnityEngine;

public class GMLineTraceCourseStraight : GMLineTraceCourseItem
{
	protected override bool IsOnCourseLocal(Vector2 pos, float course_width, out float dist)
	{
		if(pos.y > 0f) // 上の縦の線
		{
			dist = Vector2.Distance(Vector2.zero, pos);
			return (dist <= course_width);
		}
		else
		{
			if(pos.y < -160f) // 下の縦の線
			{
				dist = Vector2.Distance(new Vector2(0f, -160f), pos);
				return (dist <= course_width);

			}
			else
			{
				// 横の線
				dist = Mathf.Abs(pos.x); // x = 0 は与えられない
				return (dist <= course_width);
			}
		}
	}
}
