/*
 * Bundles the shared RoomShopModalInfo and the shop-chosen callback for the shop select modal;
 * modalInfo.context goes to the base.
 */
using System;

public class RoomShopSelectModalDisplayOption : RoomModalDisplayOptionBase
{
	public RoomShopSelectModalDisplayOption(string prefabPath , RoomShopModalInfo modalInfo , Action callbackShopSelect) : base(prefabPath , modalInfo.context)
	{
		this.modalInfo = modalInfo;
		this.callbackShopSelect = callbackShopSelect;
	}

	public RoomShopModalInfo modalInfo
	{
		get;
		private set;
	}

	public Action callbackShopSelect
	{
		get;
		private set;
	}
}
