/*
 * Shows a running order total and its item count against MAX_ITEM_BUY_AND_SELL in the form "count
 * / max", for either shop or storage info. The count turns red above the limit and goes back to
 * the label's original color otherwise.
 */
using UnityEngine;

public class RoomSumDataView : PrefabBehaviour
{
	[SerializeField]
	UnityEngine.UI.Text txtPriceSum;

	[SerializeField]
	UnityEngine.UI.Text txtItemCount;

	Color defaultColor;

	public override void Awake()
	{
		base.Awake ();
		// White is the fallback when no count label is assigned; otherwise the label's own color
		// set in the prefab is kept as the normal color.
		defaultColor = Color.white;
		if (txtItemCount != null)
		{
			defaultColor = txtItemCount.color;
		}
	}

	public void SetData(RoomShopModalInfo modalInfo)
	{
		UtilComponent.SetLabel (txtPriceSum, modalInfo.priceSum.ToString("N0"));

		string itemCount = modalInfo.itemCount.ToString () + " / " + DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL.ToString ();
		UtilComponent.SetLabel (txtItemCount, itemCount);

		// A count equal to the limit keeps the normal color; one more turns it red.
		if(modalInfo.itemCount > DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL)
		{
			UtilComponent.SetLabelColor (txtItemCount, Color.red);
		}
		else
		{
			UtilComponent.SetLabelColor (txtItemCount, defaultColor);
		}
	}

	/// <summary>
	/// Same display as the shop overload, reading priceSum and itemCount from storage info.
	/// </summary>
	public void SetData(RoomStorageModalInfo modalInfo)
	{
		UtilComponent.SetLabel (txtPriceSum, modalInfo.priceSum.ToString("N0"));

		string itemCount = modalInfo.itemCount.ToString () + " / " + DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL.ToString ();
		UtilComponent.SetLabel (txtItemCount, itemCount);

		if(modalInfo.itemCount > DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL)
		{
			UtilComponent.SetLabelColor (txtItemCount, Color.red);
		}
		else
		{
			UtilComponent.SetLabelColor (txtItemCount, defaultColor);
		}
	}
}
