/*
 * Hands out rectangles for a grid of buttons laid out row by row across the screen width, btnInRow
 * per row. Each NextRect call returns the next cell, and Reset starts again at the top-left.
 */
using UnityEngine;


public class RectTable
{
	private readonly Vector2 btnMargin;
	private readonly int btnInRow;
	private readonly float btnBaseHeight;
	private int currentIdx;

	public RectTable()
	{
		btnMargin = 10 * Vector2.one;
		btnInRow = 2;
		btnBaseHeight = 50.0f;
	}

	public RectTable(Vector2 btnMargin, int btnInRow = 2, float btnBaseHeight = 40.0f)
	{
		this.btnMargin = btnMargin;
		this.btnInRow = btnInRow;
		this.btnBaseHeight = btnBaseHeight;
		Reset ();
	}

	private float btnWidth
	{
		get
		{
			// Screen.width / btnInRow is integer division done before the margin is subtracted;
			// width 640, 2 per row and margin 10 give 310.
			return Screen.width / btnInRow - btnMargin.x;
		}
	}

	private float btnHeight
	{
		get
		{
			return btnBaseHeight - btnMargin.y;
		}
	}

	public void Reset()
	{
		currentIdx = 0;
	}

	public Rect NextRect()
	{
		// Calc
		float x = ((currentIdx % btnInRow) * (btnWidth + btnMargin.x)) + (btnMargin.x / 2.0f);
		// Half a margin offsets every cell on both axes. With the defaults and width 640, index 3
		// lands at x 325, y 55 with size 310 by 40.
		float y = (currentIdx / btnInRow) * (btnHeight + btnMargin.y) + (btnMargin.y / 2.0f);
		Rect rect = new Rect(x, y, btnWidth, btnHeight);

		// Inc
		currentIdx++;

		return rect;
	} 
}
