/*
 * Measures a local point's distance to the diagonal from (0, 0) to (160, -160), using endpoint
 * distances outside that box, and compares it with course_width.
 */
using UnityEngine;

public class GMLineTraceCourseSlash : GMLineTraceCourseItem
{
	protected override bool IsOnCourseLocal(Vector2 pos, float course_width, out float dist)
	{
		float l = Mathf.Abs(pos.x + pos.y);

		if(pos.x < 0f || pos.y > 0f)
		{
			dist = Vector2.Distance(Vector2.zero, pos);
		}
		else if(pos.x > 160f || pos.y < -160f)
		{
			dist = Vector2.Distance(new Vector2(160f, -160f), pos);
		}
		else
		{
			// Equals |x + y| / √2, the perpendicular distance to the line y = -x.
			dist = Mathf.Sqrt(2*l*l) / 2;
		}

		return (dist <= course_width);
	}

}
