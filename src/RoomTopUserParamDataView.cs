/*
 * Shows the base user parameters and, when a counter is assigned, the cached remaining experience.
 */
using UnityEngine;

public class RoomTopUserParamDataView : UserParamDataView
{
	[SerializeField]
	private EarningsCounter remainingExpCounter;

	protected override void SetView()
	{
		base.SetView();
		if (this.remainingExpCounter != null)
		{
			this.remainingExpCounter.Set(Cache.user.param.viewRemainingExp);
		}
	}
}
