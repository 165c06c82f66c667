/*
 * Passes the shop-item callback and the shared RoomShopModalInfo to the success modal;
 * modalInfo.context goes to the base.
 */
using System;

public class RoomShopPurchaseSuccessModalDisplayOption : RoomModalDisplayOptionBase
{
	public RoomShopPurchaseSuccessModalDisplayOption(string prefabPath , Action callbackShopItem , RoomShopModalInfo modalInfo) : base(prefabPath , modalInfo.context)
	{
		this.callbackShopItem = callbackShopItem;
		this.modalInfo = modalInfo;
	}

	public Action callbackShopItem
	{
		get;
		private set;
	}

	public RoomShopModalInfo modalInfo
	{
		get;
		private set;
	}
}
