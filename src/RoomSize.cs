using System;

/// <summary>
/// 部屋・コンテンツのマス数 (width: 横, height: 高さ, depth: 奥行き)
/// </summary>
[Serializable]
public struct RoomSize
{
	public int width;
	public int height;
	public int depth;
}
