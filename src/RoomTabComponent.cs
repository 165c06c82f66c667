/*
 * Builds the room item category tabs. Call SetCategoryList first: it collects the known categories
 * sorted by sortIndex. CreateTabDataView then builds an ALL tab and one tab per category, six tabs
 * to a set. While the view scrolls, CenterOnChild reports the centred child, and the border icons
 * show at the top or bottom end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lanbeno.Component;

public class RoomTabComponent : TabComponent
{
	[SerializeField]
	private CenterOnChild centerOnChild;

	[Header("タブの上下にあるアイコン")]
	[SerializeField]
	private GameObject topBorderIcon;

	[SerializeField]
	private GameObject bottomBorderIcon;

	private List<MstRoomItemCategoryData> itemCategoryDataList;

	public override void Init(Action<int> callback, int firstCatNo = 1)
	{
		// Base setup runs first. The center helper is optional; without it the border icons are
		// never updated.
		base.Init(callback, firstCatNo);
		if (this.centerOnChild != null)
		{
			this.centerOnChild.Init(0);
			this.centerOnChild.centerChangedAction = new Action<GameObject>(this.CenterChanged);
		}
	}

	private void CenterChanged(GameObject obj)
	{
		UtilComponent.SetActive(this.topBorderIcon, this.centerOnChild.isTopEnd);
		UtilComponent.SetActive(this.bottomBorderIcon, this.centerOnChild.isBottomEnd);
	}

	public void SetCategoryList(List<int> categoryIDList)
	{
		// Ids missing from the master data are skipped. The list is rebuilt on every call and must
		// exist before CreateTabDataView runs.
		this.itemCategoryDataList = new List<MstRoomItemCategoryData>();
		for (int i = 0; i < categoryIDList.Count; i++)
		{
			if (Cache.mst.room.roomItemCategory.ContainsKey(categoryIDList[i]))
			{
				MstRoomItemCategoryData item = Cache.mst.room.roomItemCategory[categoryIDList[i]];
				this.itemCategoryDataList.Add(item);
			}
		}
		this.itemCategoryDataList.Sort((MstRoomItemCategoryData a, MstRoomItemCategoryData b) => a.sortIndex.CompareTo(b.sortIndex));
	}

	protected override void CreateTabDataView()
	{
		// Tab ids are keys in this dictionary, so a repeated category id, or a category id of 0
		// (used by ALL), makes Add throw.
		this.tabDataViewDic = new Dictionary<int, TabDataView>();
		UtilComponent.DestroyChildren(this.trParent);
		// num counts the tabs placed so far. ALL is tab 1; when num%6 == 1, tabs 7, 13 and so on
		// start a new set, so each set holds six.
		int num = 0;
		PrefabBehaviour prefabBehaviour = PrefabBehaviour.Load<PrefabBehaviour>("Prefabs/Parts/Common/TabSetDataView", this.trParent, true, null);
		TabDataView tabDataView = PrefabBehaviour.Load<TabDataView>("Prefabs/Parts/Common/TabDataView", prefabBehaviour.transform, true, null);
		string text = "ALL";
		tabDataView.Init(0, text, text, new Action<BaseDataView>(this.OnTabButton));
		tabDataView.Show(null);
		this.tabDataViewDic.Add(0, tabDataView);
		num++;
		for (int i = 0; i < this.itemCategoryDataList.Count; i++)
		{
			num++;
			if (num % 6 == 1)
			{
				prefabBehaviour = PrefabBehaviour.Load<PrefabBehaviour>("Prefabs/Parts/Common/TabSetDataView", this.trParent, true, null);
			}
			tabDataView = PrefabBehaviour.Load<TabDataView>("Prefabs/Parts/Common/TabDataView", prefabBehaviour.transform, true, null);
			text = this.itemCategoryDataList[i].categoryName;
			int roomItemCategoryId = this.itemCategoryDataList[i].roomItemCategoryId;
			tabDataView.Init(roomItemCategoryId, text, text, new Action<BaseDataView>(this.OnTabButton));
			tabDataView.Show(null);
			this.tabDataViewDic.Add(roomItemCategoryId, tabDataView);
		}
	}
}
