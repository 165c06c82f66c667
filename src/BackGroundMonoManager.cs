/*
 * Shows wrapBg only when the panel option's bgType is DEFAULT. The page option is not read.
 */
using UnityEngine;

/// <summary>
/// Back ground monomanager.
/// </summary>
public class BackGroundMonoManager : ContentsBehaviour
{
	[SerializeField]
	GameObject wrapBg;

	public void SetBackground(PageDisplayOption pageOpt, PanelDisplayOption panelOpt)
	{
		UtilComponent.SetActive(wrapBg, panelOpt.bgType == DEFINE_APP.BG_TYPE.DEFAULT);
	}
}
