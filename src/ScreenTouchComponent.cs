/*
 * Marks a touch on screen. Init must supply the camera before UpdatePosition, which maps screen
 * coordinates to world space through it. TouchStart loops the particle and hides tapWave, and
 * TouchEnd stops the looping so the particle can run out. TapStart and DragStart show or hide the
 * wave.
 */
using UnityEngine;
/**
 * 画面をタッチした時に出るタッチ座標に関する処理
 * タッチ座標の表示プレハブ
 */
public class ScreenTouchComponent : PrefabBehaviour
{
	public Animator anim = null;
	public Transform tapWave = null;
	public ParticleSystem particle = null;

	// 対象になるカメラ
	private Camera targetCamera = null;

#region user method
	public void Init(Camera targetCamera)
	{
		this.targetCamera = targetCamera;
	}
	
	/// <summary>
	/// タッチ開始
	/// </summary>
	public void TouchStart()
	{
		if(particle != null)
		{
			particle.loop = true;
		}
		UtilComponent.SetActive(tapWave, false);
	}

	/// <summary>
	/// タップエフェクト開始
	/// </summary>
	public void TapStart()
	{
		UtilComponent.SetActive(tapWave, true);
	}

	/// <summary>
	/// 引っ張るエフェクト開始
	/// </summary>
	public void DragStart()
	{
		UtilComponent.SetActive(tapWave, false);
	}

	/// <summary>
	/// カメラからタッチ座標へ放つ位置の指定
	/// </summary>
	/// <param name="inputPosition">Input.XXXXXのポジション</param>
	public void UpdatePosition(Vector3 inputPosition)
	{
		// The z of inputPosition is taken as distance in front of the camera, so a raw Input
		// position with z 0 lands at the camera's own depth.
		transform.position = targetCamera.ScreenToWorldPoint(inputPosition);
	}

	/// <summary>
	/// タッチ終了
	/// </summary>
	public void TouchEnd()
	{
		if(particle != null)
		{
			particle.loop = false;
		}
	}
	#endregion
}
