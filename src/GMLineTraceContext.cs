/*
 * Holds the state shared by course building and play: the course width used for scoring, the item
 * prefabs, a course object created in the constructor, and the running score and road length. Grid
 * instantiation and removal are forwarded to that course, and InitGame resets the totals that
 * AddScore accumulates.
 */
using UnityEngine;

public class GMLineTraceContext
{
	public float courseWidth { get; private set; }
	public GMLineTraceCourse courseInfo { get; private set; }
	public GameObject[] prefabCourseItem { get; private set; }
	public float roadLength { get; private set; }
	public int Score { get; private set; }

	public GMLineTraceContext(float courseWidth, GameObject[] prefabCourseItem)
	{
		this.courseWidth = courseWidth;
		this.prefabCourseItem = prefabCourseItem;
		
		courseInfo = new GMLineTraceCourse();
	}

	public void InstantiateGrid(GameObject parent, int x, int y)
	{
		courseInfo.InstantiateGrid(parent, x, y);
	}

	public void RemoveGrid(int x, int y)
	{
		courseInfo.DestroyGrid(x, y);
	}

	public Vector2 GetFirstPosition()
	{
		float x = (courseInfo.gridWidth * 320f) / 2f + 320f; // 中心外に一つずらす
		float y = (courseInfo.gridHeight * 320f) / 2f;
		
		return new Vector2(x, y);
	}

	public void InitGame()
	{
		Score = 0;
		roadLength = 0f;
	}

	/// <summary>
	/// E.g. with courseWidth 40, dist 0 adds 100 and dist 12 adds (10 - 3) × 10 = 70, since the int
	/// cast truncates 12 × 10 / 40 = 3.0.
	/// </summary>
	public void AddScore(float dist, float len)
	{
		// 距離が0 で 100 満点取れるように
		Score += (10-(int)(dist * 10 / courseWidth)) * 10;
		roadLength += len;
	}

}
