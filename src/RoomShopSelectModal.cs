/*
 * Lists every open shop as a row; picking one writes its room_shop_id into the shared
 * RoomShopModalInfo, runs callbackShopSelect and closes. The header's purchase button opens the
 * purchase item list through PurchaseManager.
 */
using UnityEngine;

public class RoomShopSelectModal : ModalController
{
	[SerializeField]
	protected Transform parentDataViews;

	[SerializeField]
	private RoomModalHeader header;

	RoomShopModalInfo modalInfo;

	protected override void ViewActionInstantiate()
	{
		modalInfo = this.GetOption<RoomShopSelectModalDisplayOption>().modalInfo;

		header.Init ("ショップ選択", modalInfo.context, OnButtonPurchase);

		LoadDataView ();

		base.ViewActionInstantiate();
	}


	void OnButtonPurchase()
	{
		PurchaseManager.instance.OnPushPurchaseItemListButton ();
	}

	void LoadDataView()
	{
		foreach (var entry in Cache.mst.room.roomShop)
		{
			// Closed shops get no row.
			if(entry.Value.isOpen)
			{
				var shopSelectDataView = PrefabBehaviour.Load<RoomShopSelectDataView>("Prefabs/Parts/Room/Shop/RoomShopSelectDataView" , parentDataViews);
				shopSelectDataView.Init (entry.Value, OnShopSelectButton);
				shopSelectDataView.Show ();
			}
		}
	}

	void OnShopSelectButton(BaseDataView baseDataView)
	{
		var shopSelectDataView = baseDataView as RoomShopSelectDataView;

		OpenShopItemModal (shopSelectDataView.shopData);
	}

	void OpenShopItemModal(MstRoomShopData shopData)
	{
		// Checked again at selection time, so a shop that is no longer open is ignored.
		if (!shopData.isOpen)
		{
			return;
		}

		var roomShopSelectModalDO = this.GetOption<RoomShopSelectModalDisplayOption>();

		// The shop id is set on modalInfo before the callback, so whatever the callback opens
		// reads the chosen shop.
		roomShopSelectModalDO.modalInfo.shopId = shopData.room_shop_id;
		roomShopSelectModalDO.callbackShopSelect ();
		HideModal ();
	}
}
