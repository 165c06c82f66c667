using System;

/// <summary>
/// 部屋のマス座標 (x: 横, y: 高さ, z: 奥行き)
/// </summary>
[Serializable]
public struct RoomAxis
{
	public int x;
	public int y;
	public int z;
}
