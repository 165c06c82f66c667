/*
 * Tests whether a point in the piece's local frame lies within course_width of the Saw2 path and
 * reports the distance used. Left of x = 0 and right of x = 160 it takes the nearest of three
 * fixed points on that side; between them it takes the smaller of the distances to a slanted line
 * and to the horizontal y = -80.
 */
using UnityEngine;

public class GMLineTraceCourseSaw2 : GMLineTraceCourseItem
{
	/// <summary>
	/// Unit normal of about (0.447, 0.894), so the absolute dot product is the distance to the line
	/// x + 2y = 0.
	/// </summary>
	private Vector2 norm = new Vector2(1f, 2f).normalized;

	protected override bool IsOnCourseLocal(Vector2 pos, float course_width, out float dist)
	{
		if(pos.x < 0f)
		{
			float dist1 = Vector2.Distance(Vector2.zero, pos);
			float dist2 = Vector2.Distance(new Vector2(0f, -80f), pos);
			float dist3 = Vector2.Distance(new Vector2(0f, -160f), pos);

			dist = dist1;
			if(dist > dist2)
			{
				dist = dist2;
			}
			if(dist > dist3)
			{
				dist = dist3;
			}
		}
		else if(pos.x > 160)
		{
			float dist1 = Vector2.Distance(Vector2.zero, pos);
			float dist2 = Vector2.Distance(new Vector2(160f, -80f), pos);
			float dist3 = Vector2.Distance(new Vector2(160f, -160f), pos);

			dist = dist1;
			if(dist > dist2)
			{
				dist = dist2;
			}
			if(dist > dist3)
			{
				dist = dist3;
			}
		}
		else 
		{
			Vector2 ncpos = pos;
			// Points well below y = -80 are moved up 80 so the same slanted line also measures the
			// lower slanted section.
			if(ncpos.y < -(80f + course_width))
			{
				ncpos.y += 80f;
			}
			
			float dist1 = Mathf.Abs(Vector2.Dot(norm, ncpos));
			float dist2 = Mathf.Abs(ncpos.y + 80f);
			dist = dist1 < dist2 ? dist1 : dist2;
		}

		return (dist <= course_width);
	}

}
