/*
 * Gives DoTweenElement its opacity: Prepare picks the starting alpha and Apply lerps from it
 * toward showAlpha or hideAlpha as rate goes from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the target: through its CanvasGroup if it has one, else its Graphic.
/// </summary>
public class DoTweenElementAlpha : DoTweenElement
{
	public float showAlpha = 1f;
	public float hideAlpha = 0f;

	private float fromAlpha;

	protected override void Prepare(bool isActive)
	{
		// Appearing starts from hideAlpha; disappearing starts from the current alpha, so a
		// fade-out cut into a fade-in goes down from where it was.
		fromAlpha = isActive ? hideAlpha : GetAlpha();
	}

	protected override void Apply(bool isActive, float rate)
	{
		SetAlpha(Mathf.LerpUnclamped(fromAlpha, isActive ? showAlpha : hideAlpha, rate));
	}

	private float GetAlpha()
	{
		var group = target.GetComponent<CanvasGroup>();
		if (group != null) {
			return group.alpha;
		}
		var graphic = target.GetComponent<Graphic>();
		// With neither component the alpha reads as showAlpha.
		return graphic != null ? graphic.color.a : showAlpha;
	}

	private void SetAlpha(float alpha)
	{
		var group = target.GetComponent<CanvasGroup>();
		if (group != null) {
			group.alpha = alpha;
			return;
		}
		UtilComponent.SetGraphicAlpha(target.GetComponent<Graphic>(), alpha);
	}
}
