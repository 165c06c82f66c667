using System;

/// <summary>
/// 部屋の表示倍率の設定.
/// </summary>
[Serializable]
public struct RoomDisplayScale
{
	public float content;			// 家具・アバターの表示倍率
	public float roomMin;			// 部屋の拡大率の下限
	public float roomMax;			// 部屋の拡大率の上限
	public float background;		// 背景の表示倍率
	public float planeEdgeThick;	// 床・壁の縁の厚さ
}
