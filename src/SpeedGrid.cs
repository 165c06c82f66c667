/*
 * Lays out the active children of rootGrid, or of this transform, left to right in cells. When
 * columnLimit is positive, it wraps to a new row below after that many items. Setting reposition
 * triggers one layout on the next Update, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpeedGrid : ContentsBehaviour
{
	public int columnLimit;			// 数値が１以上ならGridで表示される。制限最大値
	public float cellWidth = 100;	// 横の大きさ
	public float cellHeight = 100;	// 縦の大きさ
	public Transform rootGrid;

	// Whether the grid will be repositioned on the next update.
	public bool reposition = false;

	void Update()
	{
		if (reposition)
		{
			RepositionNow();
			reposition = false;
		}
	}

	public void RepositionNow ()
	{
		if (rootGrid == null) {
			rootGrid = transform;
		}
		int cnt = 0;
		int row = 0;
		foreach (Transform t in rootGrid) {
			if (t.gameObject.activeInHierarchy == false) {
				continue;
			}
			float x = cellWidth * cnt;
			float y = -cellHeight * row;
			t.localPosition = new Vector3 (x, y, t.localPosition.z);
			cnt++;
			// With columnLimit 3 and 100-unit cells, the fourth active child lands at (0, -100);
			// inactive children are skipped and leave no gap.
			if (columnLimit > 0 && cnt >= columnLimit) {
				cnt = 0;
				row++;
			}
		}
	}
}
