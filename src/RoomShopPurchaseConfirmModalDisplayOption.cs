/*
 * Carries the shared RoomShopModalInfo and the purchase callback into the confirm modal; the base
 * gets the path and modalInfo.context, so modalInfo must not be null.
 */
using System;

public class RoomShopPurchaseConfirmModalDisplayOption : RoomModalDisplayOptionBase
{
	public RoomShopPurchaseConfirmModalDisplayOption(string prefabPath , RoomShopModalInfo modalInfo , Action<RoomShopPurchaseConfirmModalDisplayOption> callbackOnPurchase) : base(prefabPath , modalInfo.context)
	{
		this.modalInfo = modalInfo;
		this.callbackOnPurchase = callbackOnPurchase;
	}

	public RoomShopModalInfo modalInfo
	{
		get;
		private set;
	}

	public Action<RoomShopPurchaseConfirmModalDisplayOption> callbackOnPurchase
	{
		get;
		private set;
	}
}
