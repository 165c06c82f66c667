/*
 * Adds up the sale_price of each item's master data, keeps the total in sum, and shows it with
 * digit grouping for the current culture (N0).
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomSaleFurnitureSumDataView : PrefabBehaviour
{
	[SerializeField] 
	UnityEngine.UI.Text txtSaleFurnitureSum;

	public int sum
	{
		get;
		protected set;
	}

	public void SetData(List<UserRoomItemData> itemDataList)
	{
		sum = 0;

		foreach(UserRoomItemData itemData in itemDataList)
		{
			sum += itemData.mstItem.sale_price;
		}

		txtSaleFurnitureSum.text = sum.ToString ("N0");
	}
}
