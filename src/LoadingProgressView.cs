/*
 * Shows loading progress from an IAccessProgress source. Nothing appears until Init supplies that
 * source. After that, each frame copies the current and total progress and the item count into
 * whichever sliders, fill images and labels are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingProgressView : PrefabBehaviour
{
	#region serializeField
	[SerializeField]
	protected Slider sliderCurrent;
	[SerializeField]
	protected Slider sliderTotal;
	[SerializeField]
	protected Image fillCurrent;
	[SerializeField]
	protected Image fillTotal;
	[SerializeField]
	protected Text txtPercentCurrent;
	[SerializeField]
	protected Text txtPercentTotal;
	[SerializeField]
	protected Text txtCount;
	#endregion

	protected IAccessProgress accessProgress;

	string formatParcent = "{0:f2}%";
	string formatCount = "{0}/{1}";
	protected TimeMeasurement timeMeasurement = new TimeMeasurement();


	#region monobehaviour
	void Update()
	{
		UpdateView();
	}
	#endregion

	public virtual void Init(IAccessProgress accessKeeper)
	{
		accessProgress = accessKeeper;
	}

	protected virtual void UpdateView()
	{
		if (accessProgress == null) return;

		// The count shows the item in progress: with 2 of 5 finished it reads "3/5", and once all
		// are finished it reads "5/5" instead of "6/5".
		int disp = accessProgress.totalCount == accessProgress.finishCount ? accessProgress.totalCount : accessProgress.finishCount + 1;
		string count = string.Format(formatCount, disp, accessProgress.totalCount);
		// Progress is scaled by 100 and shown with two decimals, so 0.4567 is displayed as
		// "45.67%".
		string parcentCurrent = string.Format(formatParcent, accessProgress.progressCurrent * 100);
		string parcentTotal = string.Format(formatParcent, accessProgress.progressTotal * 100);

		UtilComponent.SetSlider(sliderCurrent, accessProgress.progressCurrent);
		UtilComponent.SetSlider(sliderTotal, accessProgress.progressTotal);
		if (fillCurrent != null)
		{
			fillCurrent.fillAmount = accessProgress.progressCurrent;
		}
		if (fillTotal != null)
		{
			fillTotal.fillAmount = accessProgress.progressTotal;
		}
		UtilComponent.SetLabel(txtPercentCurrent, parcentCurrent);
		UtilComponent.SetLabel(txtPercentTotal, parcentTotal);
		UtilComponent.SetLabel(txtCount, count);
	}
}
