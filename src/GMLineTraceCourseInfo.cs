using UnityEngine;

/// <summary>
/// One placed course segment: where it sits on the course (pos, scale, rotation in radians about
/// z), which kind it is, and the box it covers, so the course can file it under the 320-unit grid
/// cells it touches and build its object when a cell comes into view.
/// </summary>
public class GMLineTraceCourseInfo
{
	public GMLineTraceContext context { get; private set; }
	public Vector2 pos { get; private set; }
	public Vector2 scale { get; private set; }
	public float rot { get; private set; }
	public int type { get; private set; }
	public Vector2 boundMin { get; private set; }
	public Vector2 boundMax { get; private set; }

	private GameObject instance;

	public GMLineTraceCourseInfo(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot, int type)
	{
		this.context = context;
		this.pos = pos;
		this.scale = scale;
		this.rot = rot;
		this.type = type;
		boundMin = boundMax = pos;
	}

	/// <summary>
	/// Sets the covered box from two opposite corners in the segment's local units; the box kept is
	/// the course-space box around all four corners once scaled, turned and moved.
	/// </summary>
	protected void SetBounding(Vector2 leftTop, Vector2 rightBottom)
	{
		Vector2[] corners = {
			leftTop, rightBottom,
			new Vector2(leftTop.x, rightBottom.y), new Vector2(rightBottom.x, leftTop.y),
		};
		Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
		Vector2 max = new Vector2(float.MinValue, float.MinValue);
		foreach(Vector2 c in corners)
		{
			Vector2 p = ToCourse(c);
			min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
			max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
		}
		boundMin = min;
		boundMax = max;
	}

	private Vector2 ToCourse(Vector2 local)
	{
		Vector2 s = new Vector2(local.x * scale.x, local.y * scale.y);
		float cos = Mathf.Cos(rot);
		float sin = Mathf.Sin(rot);
		return pos + new Vector2(s.x * cos - s.y * sin, s.x * sin + s.y * cos);
	}

	public void Instantiate(GameObject parent)
	{
		if(instance != null)
		{
			return;
		}
		instance = Object.Instantiate(context.prefabCourseItem[type]);
		instance.transform.SetParent(parent.transform, false);
		instance.transform.localPosition = pos;
		instance.transform.localRotation = Quaternion.AngleAxis(rot * Mathf.Rad2Deg, Vector3.forward);
		instance.transform.localScale = new Vector3(scale.x, scale.y, 1f);
	}

	public void Destroy()
	{
		if(instance != null)
		{
			Object.Destroy(instance);
		}
		instance = null;
	}
}
