/*
 * Shows a row of page-indicator points with one of them lit. It can clone the first point to add
 * more and then asks the grid to lay them out again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollPointComponent : ButtonComponent
{
	public SpriteSwitchingComponent[] points;//スプライトを替えて表示
	public RectTransform anchorBackGround;

	public SpeedGrid speedGrid;

	public void SwitchingPoint(int deckNo)
	{
		foreach (var point in points)
		{
			point.SetViewSpriteImage(false);
		}
		// deckNo must index into points; all points are turned off first, so exactly one ends up
		// active.
		points[deckNo].SetViewSpriteImage(true);
	}
	
	//ポイントを増やして、並びを更新する一連の処理
	public void AddSwitchingPoint(int makeCount)
	{

		if (points.Length==0) return;

		var orign = points[0];

		List<SpriteSwitchingComponent> pointList = new List<SpriteSwitchingComponent>();
		foreach (var point in points)
		{
			pointList.Add(point);
		}
		
		for (int i = 0; i < makeCount; i++)
		{
			// Clones copy point 0 in whatever state it is in, and they join its parent with its
			// local scale.
			var point = Instantiate(orign);
			point.transform.SetParent(orign.transform.parent);
			point.transform.localScale = orign.transform.localScale;
			pointList.Add(point);
		}

		points = pointList.ToArray();

		if (speedGrid != null)
		{
			speedGrid.RepositionNow();
		}

	}

}
