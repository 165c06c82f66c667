using System;
using UnityEngine;

/// <summary>
/// 床1マスの表示寸法. hypotenuse と height は imageSize と heightAmount から RoomPanelController が求める.
/// </summary>
[Serializable]
public struct RoomGrid
{
	public Vector2 imageSize;		// マス画像のサイズ
	public float heightAmount;		// 斜辺に対する高さ1段の割合
	[NonSerialized] public float hypotenuse;	// マス画像の対角線の半分
	[NonSerialized] public float height;		// 高さ1段分の表示上の高さ
}
