/*
 * Runs furniture animation events. Its main job is to start, and later end, a pivot-and-scale
 * interpolation on the same GameObject.
 */
using UnityEngine;

/// <summary>
/// 家具のアニメーションイベントを取り扱うハンドラー
/// </summary>
public class RoomFurnitureAnimationEventHandler : ContentsBehaviour
{
	// MEMO : 補間のイージング処理を毎フレーム呼び出すためコンポーネントは自身の管理に置く
	PivotRepositionWithScale pivotRepositionWithScale = null;

	/// <summary>
	/// イベントを初期化する
	/// </summary>
	public void Reset()
	{
		// An interpolation runs only while the component is enabled, so End is called only in that
		// case.
		if (this.pivotRepositionWithScale != null && this.pivotRepositionWithScale.enabled)
		{
			this.pivotRepositionWithScale.End();
		}
	}

	/// <summary>
	/// ピボット位置をスケールアニメーション付きで補間する
	/// </summary>
	/// <param name="pivot">補間先のピボット</param>
	public void OnPivotRepositionWithScale(PivotRepositionWithScale.PIVOT pivot)
	{
		if (this.pivotRepositionWithScale == null)
		{
			// The component is added on first use and reused afterwards, so the GameObject never
			// has more than one.
			this.pivotRepositionWithScale = this.gameObject.AddComponent<PivotRepositionWithScale>();
		}

		this.pivotRepositionWithScale.Begin(pivot);
	}
}
