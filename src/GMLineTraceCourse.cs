using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The whole line-trace course: a grid of gridWidth x gridHeight cells of 320 units, each cell
/// listing the segments whose box touches it, so only the cells near the finger need objects.
/// </summary>
public class GMLineTraceCourse
{
	private const float CELL = 320f;

	public int gridWidth { get; private set; }
	public int gridHeight { get; private set; }

	private List<GMLineTraceCourseInfo>[,] grid;

	public GMLineTraceCourse()
	{
		gridWidth = 10;
		gridHeight = 10;
		grid = new List<GMLineTraceCourseInfo>[gridWidth, gridHeight];
	}

	/// <summary>
	/// Files the segment under every cell its box touches; parts outside the grid are dropped.
	/// </summary>
	public void AddInfo(GMLineTraceCourseInfo info)
	{
		int x0 = Mathf.Max(0, Mathf.FloorToInt(info.boundMin.x / CELL));
		int y0 = Mathf.Max(0, Mathf.FloorToInt(info.boundMin.y / CELL));
		int x1 = Mathf.Min(gridWidth - 1, Mathf.FloorToInt(info.boundMax.x / CELL));
		int y1 = Mathf.Min(gridHeight - 1, Mathf.FloorToInt(info.boundMax.y / CELL));
		for(int x = x0; x <= x1; x++)
		{
			for(int y = y0; y <= y1; y++)
			{
				if(grid[x, y] == null)
				{
					grid[x, y] = new List<GMLineTraceCourseInfo>();
				}
				grid[x, y].Add(info);
			}
		}
	}

	public void InstantiateGrid(GameObject parent, int x, int y)
	{
		foreach(GMLineTraceCourseInfo info in Cell(x, y))
		{
			info.Instantiate(parent);
		}
	}

	public void DestroyGrid(int x, int y)
	{
		foreach(GMLineTraceCourseInfo info in Cell(x, y))
		{
			info.Destroy();
		}
	}

	private List<GMLineTraceCourseInfo> Cell(int x, int y)
	{
		if(x < 0 || y < 0 || x >= gridWidth || y >= gridHeight || grid[x, y] == null)
		{
			return new List<GMLineTraceCourseInfo>();
		}
		return grid[x, y];
	}
}
