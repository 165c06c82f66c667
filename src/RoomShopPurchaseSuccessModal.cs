/*
 * Shows the result of a purchase: balance before and after, the bought item or items, and a button
 * that runs callbackShopItem and closes. The one-button group is shown for storage or continued
 * purchases, the two-button group otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RoomShopPurchaseSuccessModal : ModalController
{
	RoomShopPurchaseSuccessModalDisplayOption displayOption;
	RoomShopModalInfo modalInfo;

	[SerializeField]
	Text txtBeforeUserMoney;

	[SerializeField]
	Text txtAfterUserMoney;

	[SerializeField]
	GameObject objOneBtn;

	[SerializeField]
	GameObject objTwoBtn;

	[SerializeField]
	ButtonComponent btnShopItem;

	[SerializeField]
	RoomShopItemDataView dataView;

	[SerializeField]
	Transform dataViewParent;

	protected override void ViewActionInstantiate()
	{
		displayOption = this.GetOption<RoomShopPurchaseSuccessModalDisplayOption>();
		modalInfo = displayOption.modalInfo;

		// ボタンの数表示を入れ替え
		bool isStorage = (modalInfo.isStoraged == (int)StorageCode.STORAGED);

		bool isContinue = modalInfo.isContinue;

		if(objOneBtn != null && objTwoBtn != null)
		{
			// 保管または連続購入時に表示
			UtilComponent.SetActive (objOneBtn, (isStorage || isContinue));

			// 保管以外で且つ連続購入でない時
			UtilComponent.SetActive (objTwoBtn, !(isStorage || isContinue));
		}

		// 購入したアイテムを見るボタン
		btnShopItem.BtnInit (OnSelectItemBtn);

		#region 残りの予算の表示文字

		// 購入前の予算
		string displayTextMoney;

		// The before balance is rebuilt as current money plus priceSum, so it matches the
		// pre-purchase balance only when the cached money has already been reduced.
		int beforeUserMoney = Cache.user.param.money + modalInfo.priceSum;
		displayTextMoney = ITEM.GetDisplayCount (DEFINE_APP.ITEM_TYPE.GAME_COIN, beforeUserMoney, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT);
		UtilComponent.SetLabel (txtBeforeUserMoney, displayTextMoney);

		// 残り金額 ※消費税はすでに算出値に含まれている
		displayTextMoney = ITEM.GetDisplayCount (DEFINE_APP.ITEM_TYPE.GAME_COIN, Cache.user.param.money, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT);
		UtilComponent.SetLabel (txtAfterUserMoney, displayTextMoney);

		#endregion

		SetItemDataView();
		base.ViewActionInstantiate();
	}

	void SetItemDataView()
	{
		// With a fixed dataView the single item in modalInfo is shown; without one, a row is
		// loaded under dataViewParent for each selected item.
		if(dataView != null)
		{
			dataView.Init (modalInfo.context, modalInfo.GetShopItemData (), modalInfo.saleData);
		}
		else
		{
			foreach(KeyValuePair<int , int> entry in modalInfo.selectedItemDic)
			{
				RoomShopItemDataView shopItemDataView = PrefabBehaviour.Load<RoomShopItemDataView> ("Prefabs/Parts/Room/Shop/RoomShopItemDataView", dataViewParent);
				shopItemDataView.Init (modalInfo.context, modalInfo.GetShopItemData (entry.Key), modalInfo.saleData);
				// Each row shows its ordered count and hides its info and select buttons, since
				// the rows are only for display.
				shopItemDataView.SetPurchaseItemCount (entry.Value);
				shopItemDataView.SetActiveInfoButton (false);
				shopItemDataView.SetActiveSelectButton (false);
				shopItemDataView.Show ();
			}
		}
	}

	void OnSelectItemBtn()
	{
		displayOption.callbackShopItem ();
		HideModal ();
	}

}
