/*
 * Plays a pop effect on a UI Graphic by cloning it just above itself and tweening the clone's
 * scale and alpha in a DOTween sequence. The clone is destroyed afterwards and the original is not
 * changed. ShowInOut chains a shrink-in from a larger scale with a fade-out to a larger scale.
 * When the graphic is null, the callback still runs at once.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Lanbeno;

/// <summary>
/// 透過画像に対してエフェクトをかける
/// アニメーターじゃなくコードからかける
/// </summary>
public class TransitionImageEffect
{
	public TransitionImageEffect(Graphic graphic)
	{
	}

	public static void ShowInOut(Graphic materialGraphic, Action cb = null, float firstScale = 3, float endScale = 3, float showDuration = 0.25f, float outDuration = 0.25f, float outFromAlpha = 0.5f)
	{
		if (!CheckMaterial(materialGraphic, cb)) return;
		// HideOut is started from ShowIn's completion, so the fade-out begins only after the
		// show-in tween ends.
		ShowIn(materialGraphic, () => { HideOut(materialGraphic, cb, endScale, outDuration, outFromAlpha); }, firstScale, showDuration);
	}

	public static void ShowIn(Graphic materialGraphic, Action cb = null, float firstScale = 3, float duration = 0.25f)
	{
		if (!CheckMaterial(materialGraphic, cb)) return;
		var fromAlpha = 0.0f;
		var toAlpha = 1.0f;
		var toScale = materialGraphic.transform.localScale;
		// The clone shrinks from firstScale times the current scale down to it; for example, scale
		// 1 with firstScale 3 goes from 3 to 1.
		var fromScale = toScale * firstScale;
		Do(materialGraphic, fromAlpha, toAlpha, fromScale, toScale, duration, cb);
    }

	/// <summary>
	/// 消えていく
	/// </summary>
	public static void HideOut(Graphic materialGraphic, Action cb = null, float endScale = 3, float duration = 0.25f, float flomAlpha = 0.5f)
	{
		if (!CheckMaterial(materialGraphic, cb)) return;
		var fromAlpha = flomAlpha;
		var toAlpha = 0.0f;
		// endScale is absolute, not relative to the graphic's current scale.
		var toScale = Vector3.one * endScale;
		var fromScale = materialGraphic.transform.localScale;
		Do(materialGraphic, fromAlpha, toAlpha, fromScale, toScale, duration, cb);
	}

	private static void Do(Graphic materialGraphic, float fromAlpha, float toAlpha, Vector3 fromScale, Vector3 toScale, float duration, Action cb = null)
	{
		var copyObj = UnityEngine.Object.Instantiate(materialGraphic.gameObject, materialGraphic.transform.parent);
		var siblingIndex = materialGraphic.transform.GetSiblingIndex();
		// The next sibling index draws the clone on top of the original.
		copyObj.transform.SetSiblingIndex(siblingIndex + 1);
		var graphic = copyObj.GetComponent<Graphic>();
		copyObj.transform.localScale = fromScale;			//主役の元の大きさに合わせる
		UtilComponent.SetGraphicAlpha(graphic, fromAlpha);
		var sequence = DOTween.Sequence();
		//サイズどんどん小さくしていく
		sequence.Insert(0, copyObj.transform.DOScale(toScale, duration));

		//画像がどんどん透明になっていく
		sequence.Insert(0, DoTweenExtend.DoAlpha(graphic, toAlpha, duration));

		sequence.OnComplete(() =>
		{
			// The callback runs before the clone is destroyed.
			if (cb != null)
			{
				cb();
			}
			UnityEngine.Object.Destroy(copyObj);
		});
	}

	private static bool CheckMaterial(Graphic materialGraphic, System.Action cb)
	{
		// On null, the callback still fires, so chained effects continue.
		if (materialGraphic != null) return true;
		if (cb != null)
		{
			cb();
		}
		return false;
	}

}
