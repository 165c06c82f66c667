/*
 * Converts between screen-relative rectangles, pixel distances and camera or transform scales.
 */
using UnityEngine;


public class UtilScreen
{
	/**
	 * スクリーン座標を返す
	 * スクリーン座標とはGuiのRectとする
	 * 定数指定の依存を無くす
	 * **/
	public static Rect InstanceRectScreenRatio(float left, float top, float width, float height){
		float w = Screen.width;
		float h = Screen.height;
		// Inputs are fractions of the screen, so left 0.25 on an 800-pixel-wide screen gives x =
		// 200.
		return new Rect(left * w, top * h, width * w, height * h);
	}

	/**
	 * 現在のカメラのスケール倍率を返す
	 * データ単位の変換
	 * **/
	public static float LocalToScreenScaleUnit(Camera targetCamera = null){
		if (targetCamera == null)	targetCamera = Camera.main;
		return LocalToScreenScale (targetCamera, targetCamera.transform.lossyScale).x;
	}
	public static Vector2 LocalToScreenScale(Camera targetCamera, Vector2 lossyScale){
		
		// The scale vector is projected as a world point with z = 0, and the origin's projection
		// is subtracted, which gives the screen pixels that the vector spans.
		Vector2 worldV = targetCamera.WorldToScreenPoint (lossyScale);
		Vector2 worldZero = targetCamera.WorldToScreenPoint (Vector2.zero);
		Vector2 v2 = new Vector2 (worldV.x - worldZero.x, worldV.y - worldZero.y);
		return v2;
	}

	/**
	 * 現在のカメラのスケール倍率を返す
	 * データ単位の変換
	 * **/
	public float LocalToWorldScaleUnit(Transform standardPoint = null){
		if (standardPoint == null)	standardPoint = Camera.main.transform;
		return standardPoint.lossyScale.x;
	}
}
