/*
 * Loading-screen tips panel. On activation it picks a random group from Cache.mst.frontLogingTips
 * and shows the current entry's title and text. The Next button advances within the group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingTipsDataView : AutoChangeDataListView<MstFrontLoadingTipsData>
{
	#region serializeField
	[SerializeField]
	Text txtTitle;

	[SerializeField]
	Text txtTips;

	[SerializeField]
	ButtonComponent btnNext;
	#endregion

	public void Init(bool isActive)
	{
		// There is no same-state check here, so every refresh while active picks a new random
		// group and restarts at its first entry.
		if (!isActive)
		{
			dataList = null;
			UtilComponent.SetLabel(txtTips, string.Empty);
			UtilComponent.SetLabel(txtTitle, string.Empty);
			return;
		}

		var key = new int[Cache.mst.frontLogingTips.Keys.Count];
		Cache.mst.frontLogingTips.Keys.CopyTo(key, 0);
		dataList = Cache.mst.frontLogingTips[key[Random.Range(0, key.Length)]];


		currentIdx = 0;
		SetView();
		// The OnNext handler is wrapped in a BtnOption before being registered as the click
		// handler.
		btnNext.BtnInit(new BtnOption(OnNext), ButtonComponent.Trigger.OnClick);
	}

	protected override void SetView()
	{
		var data = currentData;
		if (data == null) return;
		UtilComponent.SetLabel(txtTips, data.tips);
		UtilComponent.SetLabel(txtTitle, data.title);
	}
}
