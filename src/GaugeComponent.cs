/*
 * Animates a horizontal gauge by scaling its image on x. Set clamps the target to 0..1 and splits
 * the distance from the current scale into 40 equal per-frame steps. Update applies one step per
 * frame and keeps the effect at the fill edge. Once the steps end, Update disables the gauge, runs
 * the callback once and hides the effect on the next frame. ForceSet jumps straight to the target
 * and ends stepping.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GaugeComponent : ContentsBehaviour
{
	private const int ANIMATION_SPAN = 40;

	private int counter;

	[SerializeField]
	private Image imgGauge;

	[SerializeField]
	private Transform trGaugeUpEffect;

	private float gaugeWidth;

	private float finalPoint;

	private float addPoint;

	private bool isEnable;

	private bool isForceSet;

	private Action callback;

	public bool isPlaying
	{
		get
		{
			return counter < 40 && !isForceSet;
		}
	}

	public void ForceSet(float finalPoint)
	{
		finalPoint = Mathf.Clamp01(finalPoint);
		// Clamp01 returns NaN unchanged, so NaN needs its own check.
		if (float.IsNaN(finalPoint))
		{
			finalPoint = 0f;
		}
		isForceSet = true;
		imgGauge.transform.localScale = new Vector3(finalPoint, imgGauge.transform.localScale.y, imgGauge.transform.localScale.z);
	}

	public void Set(float finalPoint, Action callback = null)
	{
		finalPoint = Mathf.Clamp01(finalPoint);
		if (float.IsNaN(finalPoint))
		{
			finalPoint = 0f;
		}
		isForceSet = false;
		this.finalPoint = finalPoint;
		this.callback = callback;
		// E.g. from 0.2 to 0.6 each frame adds (0.6 - 0.2) / 40 = 0.01.
		addPoint = (this.finalPoint - imgGauge.transform.localScale.x) / 40f;
		counter = 0;
		isEnable = true;
		UtilComponent.SetActive(trGaugeUpEffect, true);
	}

	/// <summary>
	/// A ForceSet during a run makes isPlaying false, so the next frame skips the remaining steps
	/// and runs the callback.
	/// </summary>
	public virtual void Update()
	{
		if (!isEnable)
		{
			UtilComponent.SetActive(trGaugeUpEffect, false);
		}
		else if (isPlaying)
		{
			imgGauge.transform.localScale = new Vector3(imgGauge.transform.localScale.x + addPoint, imgGauge.transform.localScale.y, imgGauge.transform.localScale.z);
			if (trGaugeUpEffect != null)
			{
				trGaugeUpEffect.SetLocalPositionX(imgGauge.rectTransform.sizeDelta.x * imgGauge.transform.localScale.x);
			}
			counter++;
		}
		else if (isEnable)
		{
			isEnable = false;
			if (callback != null)
			{
				callback();
			}
		}
	}
}
