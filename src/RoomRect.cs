/*
 * Holds an integer rectangle; Set orders its arguments so left ≤ right and top ≥ bottom, so
 * Set(5,2,1,4) stores 2,5,4,1.
 */
using System;

[Serializable]
public struct RoomRect
{
	public int left;

	public int right;

	public int top;

	public int bottom;

	public void Set(int left, int right, int top, int bottom)
	{
		this.left = ((left > right) ? right : left);
		this.right = ((right < left) ? left : right);
		this.top = ((top < bottom) ? bottom : top);
		this.bottom = ((bottom > top) ? top : bottom);
	}
}
