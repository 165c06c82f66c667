/*
 * Moves a satisfaction gauge by sliding its fill image horizontally to match a 0–1 rate. Update
 * recolors the fill every frame from gaugeRate. At a full rate it swaps the fill for the max gauge
 * and pulses that image's material.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameSatisfactionGaugeComponent : MonoBehaviour
{
	public Color[] satisfactionGaugeColorArray;
    [SerializeField] private Image imgSatisfactionGauge, imgMaxGauge, imgMax;

	private DG.Tweening.Tweener gaugeMoveTweener;

	public float gaugeRate
	{
		get;
		private set;
	}

	private void Awake()
	{
		// Copies the material so that the per-frame _AddColor pulse changes only this gauge and
		// not the shared asset.
		imgMaxGauge.material = new Material(imgMaxGauge.material);
	}

	private void Update()
	{
		SetGaugeColor();
	}

	public void SetGaugeValue(float rate)
	{
		// Truncates the rate to two decimals and caps it at 1. For example, 0.567 becomes 56.7,
		// then 56, then 0.56.
		float num = rate * 100f;
		num = Mathf.Floor(num);
		rate = num / 100f;
		if (rate > 1f)
		{
			rate = 1f;
		}
		// Stops a running slide so that two tweens never write the position at once.
		if (gaugeMoveTweener != null)
		{
			gaugeMoveTweener.Kill();
		}
		// The target x is −width × (1 − rate). For a 400-wide fill at rate 0.25 that is −300,
		// leaving a quarter showing.
		gaugeMoveTweener = DOTween.To(() => imgSatisfactionGauge.rectTransform.anchoredPosition.x, delegate(float setter)
		{
			Vector2 anchoredPosition = imgSatisfactionGauge.rectTransform.anchoredPosition;
			anchoredPosition.x = setter;
			imgSatisfactionGauge.rectTransform.anchoredPosition = anchoredPosition;
		}, (0f - imgSatisfactionGauge.rectTransform.sizeDelta.x) * (1f - rate), 0.7f).OnComplete(delegate
		{
			gaugeMoveTweener = null;
		});
		imgSatisfactionGauge.transform.localScale = Vector3.one;
		// A full gauge is not swapped here. SetGaugeColor does that on the next Update.
		if (rate < 1f)
		{
			imgSatisfactionGauge.gameObject.SetActive(true);
			imgMaxGauge.gameObject.SetActive(false);
			imgMax.gameObject.SetActive(false);
		}
		gaugeRate = rate;
	}

	private void SetGaugeColor()
	{
		if (gaugeRate < 0.2f)
		{
			imgSatisfactionGauge.color = satisfactionGaugeColorArray[0];
			return;
		}
		if (gaugeRate < 1f)
		{
			imgSatisfactionGauge.color = satisfactionGaugeColorArray[1];
			return;
		}
		imgSatisfactionGauge.gameObject.SetActive(false);
		imgMaxGauge.gameObject.SetActive(true);
		imgMax.gameObject.SetActive(true);
		PlayMaxGaugeAnimation();
	}

	private void PlayMaxGaugeAnimation()
	{
		imgMaxGauge.material.SetFloat("_AddColor", Mathf.PingPong(Time.time * 0.5f, 0.4f));
	}
}
