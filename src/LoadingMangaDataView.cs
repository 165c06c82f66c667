/*
 * Loading-screen manga panel. On activation it picks a random group from
 * Cache.mst.frontLogingManga and shows the current entry's title and image. The Next button steps
 * through the group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingMangaDataView : AutoChangeDataListView<MstFrontLoadingMangaData>
{
	[SerializeField]
	Text txtTitle;

	[SerializeField]
	GameImageView gameImageView;

	[SerializeField]
	ButtonComponent btnNext;

	bool currentIsActive;

	public void Init(bool isActive)
	{
		// A call with an unchanged state returns early, so the random group is not picked again
		// each time the loading overlay refreshes.
		if (currentIsActive == isActive)
		{
			return;
		}
		currentIsActive = isActive;

		if (!isActive)
		{
			dataList = null;
			UtilComponent.SetLabel(txtTitle, string.Empty);
			return;
		}

		var key = new int[Cache.mst.frontLogingManga.Keys.Count];
		Cache.mst.frontLogingManga.Keys.CopyTo(key, 0);
		// Random.Range with int arguments excludes the upper bound, so the index is always between
		// 0 and key.Length - 1.
		dataList = Cache.mst.frontLogingManga[key[Random.Range(0, key.Length)]];

		currentIdx = 0;
		SetView();
		btnNext.BtnInit(OnNext, ButtonComponent.Trigger.OnClick);
	}
	protected override void SetView()
	{
		var data = currentData;
		if (data == null) return;
		UtilComponent.SetLabel(txtTitle, data.title);

		if (gameImageView != null)
		{
			gameImageView.LoadImageName(data.imagePath, null);
		}
	}
}
