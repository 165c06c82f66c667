/*
 * Runs a countdown slider with a trailing "missed" slider behind it. Set tweens the value over 0.7
 * seconds and ForceSet jumps to it. Each frame recolors the gauge and title by the current value,
 * and the missed slider copies the main one. After SetMissed, the missed slider freezes for one
 * second and then drains until it reaches the main value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameTimerGaugeComponent : MonoBehaviour
{
	[SerializeField]
    private Image imgTitleFrame, imgTimerGauge;
	[SerializeField]
    private Slider sliderTimerGauge, sliderMissedGauge;

	private bool isMissed;

	public float missWaitingTimer
	{
		get;
		private set;
	}

	public void Start()
	{
		InitGauge();
	}

	public void Update()
	{
		// Nothing updates until both sliderTimerGauge and imgTitleFrame are assigned.
		if (!(sliderTimerGauge == null) && !(imgTitleFrame == null))
		{
			SetTimerGaugeColor();
			UpdateMissedGauge();
			WaitMissedGaugeMove();
		}
	}

	public void ForceSet(float value)
	{
		value = Mathf.Clamp01(value);
		// Mathf.Clamp01 passes NaN through unchanged, so NaN is mapped to 0 here.
		if (float.IsNaN(value))
		{
			value = 0f;
		}
		sliderTimerGauge.value = value;
	}

	public void Set(float value, System.Action callback = null)
	{
		DG.Tweening.DOTween.To(() => sliderTimerGauge.value, delegate(float setter)
		{
			sliderTimerGauge.value = setter;
		}, value, 0.7f).OnComplete(delegate
		{
			if (callback != null)
			{
				callback();
			}
		});
	}

	public void SetTimerGaugeColor()
	{
		if (!(sliderTimerGauge == null) && !(imgTitleFrame == null))
		{
			float value = sliderTimerGauge.value;
			// Below 0.2 uses the 20-percent colors, from 0.2 up to 0.8 uses the 80-percent colors,
			// and 0.8 or more uses the full colors. For example, 0.5 gets the 80-percent pair.
			if (value < 0.2f)
			{
				imgTimerGauge.color = DEFINE_APP.COLOR.colorGauge20percentLeft;
				imgTitleFrame.color = DEFINE_APP.COLOR.colorTitle20percentLeft;
			}
			else if (value < 0.8f)
			{
				imgTimerGauge.color = DEFINE_APP.COLOR.colorGauge80percentLeft;
				imgTitleFrame.color = DEFINE_APP.COLOR.colorTitle80percentLeft;
			}
			else
			{
				imgTimerGauge.color = DEFINE_APP.COLOR.colorGauge100percentLeft;
				imgTitleFrame.color = DEFINE_APP.COLOR.colorTitle100percentLeft;
			}
		}
	}

	public void InitGauge()
	{
		if (!(sliderTimerGauge == null) && !(imgTitleFrame == null))
		{
			imgTimerGauge.color = DEFINE_APP.COLOR.colorGauge100percentLeft;
			imgTitleFrame.color = DEFINE_APP.COLOR.colorTitle100percentLeft;
		}
	}

	public void SetMissed()
	{
		isMissed = true;
	}

	private void UpdateMissedGauge()
	{
		if (!isMissed && sliderMissedGauge != null)
		{
			sliderMissedGauge.value = sliderTimerGauge.value;
		}
	}

	private void WaitMissedGaugeMove()
	{
		if (isMissed)
		{
			missWaitingTimer += Time.deltaTime;
			if (missWaitingTimer > 1f)
			{
				// Drains half a unit per second, so a gap of 0.5 closes one second after the
				// initial wait.
				sliderMissedGauge.value -= Time.deltaTime / 2f;
				if (sliderMissedGauge.value <= sliderTimerGauge.value)
				{
					isMissed = false;
					// Resetting the timer makes the next miss wait its full second again.
					missWaitingTimer = 0f;
				}
			}
		}
	}
}
