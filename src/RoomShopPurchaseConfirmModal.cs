/*
 * Confirms the purchase of one shop item: it shows money before and after, the set-versus-storage
 * wording, the item row, and purchase, continue-purchase and back buttons. Both purchase buttons
 * set modalInfo.isContinue, pass the option to callbackOnPurchase and close. Back calls
 * modalInfo.callbackReOpen. Continue-purchase is enabled only when the money covers twice priceSum
 * and the purchase would leave the owned count under the item's max_count.
 */
using UnityEngine;

public class RoomShopPurchaseConfirmModal : ModalController
{
	[SerializeField]
	UnityEngine.UI.Text txtBeforeUserMoney;

	[SerializeField]
	UnityEngine.UI.Text txtAfterUserMoney;

	[SerializeField]
	UnityEngine.UI.Text textConfirmDescription;

	[SerializeField]
	GameObject objSet;

	[SerializeField]
	GameObject objStorage;

	[SerializeField] 
	public ButtonComponent[] btnPurchase;

	[SerializeField]
	public ButtonComponent[] btnContiPurchase;

	[SerializeField]
	public ButtonComponent[] btnBack;

	[SerializeField]
	public RoomShopItemDataView dataView;

	RoomShopPurchaseConfirmModalDisplayOption shopPurchaseConfirmMDO;
	RoomShopModalInfo modalInfo;

	protected override void ViewActionInstantiate()
	{
		// Modalの引数で渡していた値
		shopPurchaseConfirmMDO = this.GetOption<RoomShopPurchaseConfirmModalDisplayOption>();

		modalInfo = shopPurchaseConfirmMDO.modalInfo;

		// Only STORAGED shows the storage group; any other code shows the set group.
		bool isStorage = (modalInfo.isStoraged == (int)StorageCode.STORAGED);

		if(objSet != null && objStorage != null)
		{
			UtilComponent.SetActive (objSet, !isStorage);
			UtilComponent.SetActive (objStorage, isStorage);
		}

		// 購入ボタン
		for (int i = 0; i < btnPurchase.Length; i++)
		{
			btnPurchase [i].BtnInit (OnPurchaseButton);
		}

		bool continuePurchase = CheckContinuePurchase ();

		// 購入数と所持数の合計が上限に達する場合は連続購入ボタンを押下しない
		MstRoomShopItemData shopItemData = modalInfo.GetShopItemData ();
		int purchaseCount = modalInfo.itemCount;
		int ownedCount = 0;
		if (Cache.user.room.itemCount.ContainsKey (shopItemData.room_item_id))
		{
			ownedCount = Cache.user.room.itemCount [shopItemData.room_item_id];
		}
		// Example: max_count 5, owned 3, buying 2 gives 5 <= 5, so continue-purchase is disabled;
		// buying 1 leaves it available.
		bool isMaxCount = shopItemData.max_count <= purchaseCount + ownedCount;

		// 連続購入ボタン
		for (int i = 0; i < btnContiPurchase.Length; i++)
		{
			// Only buttons that pass both checks get a click handler; the others are disabled.
			if (continuePurchase && !isMaxCount)
			{
				btnContiPurchase [i].BtnInit (OnContiPurchaseButton);
			}
			else
			{
				btnContiPurchase [i].SetEnabled (false);
			}
		}

		for (int i = 0; i < btnBack.Length; i++)
		{
			btnBack [i].BtnInit (OnBackButton);
		}

		SetOnBackCallback (OnBackButton);

		// アイテム
		dataView.Init (modalInfo.context, modalInfo.GetShopItemData (), modalInfo.saleData);
		// The info button is hidden on this row.
		dataView.SetActiveInfoButton (false);

		// 表示内容
		SetData ();

		base.ViewActionInstantiate();
	}

	/// <summary>
	/// Example: priceSum 300 needs at least 600 money; with 500 the check fails.
	/// </summary>
	bool CheckContinuePurchase() {
		
		int moneyAmount = Cache.user.param.money;

		// 現在の所持金 双方向で処理を行うため２倍で判定
		return moneyAmount >= 2 * modalInfo.priceSum;
	}

	/// <summary>
	/// 表示内容
	/// </summary>
	void SetData()
	{
		MstRoomShopItemData shopItemData = shopPurchaseConfirmMDO.modalInfo.GetShopItemData ();

		// 現在の所持金
		string displayTextMoney = ITEM.GetDisplayCount (DEFINE_APP.ITEM_TYPE.GAME_COIN, Cache.user.param.money, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT);
		UtilComponent.SetLabel (txtBeforeUserMoney, displayTextMoney);

		// 残り金額 ※消費税はすでに算出値に含まれている
		int afterUserMoney = Cache.user.param.money - shopItemData.GetPresentItemPrice (modalInfo.saleData) * modalInfo.itemCount;
		displayTextMoney = ITEM.GetDisplayCount (DEFINE_APP.ITEM_TYPE.GAME_COIN, afterUserMoney, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT);
		UtilComponent.SetLabel (txtAfterUserMoney, displayTextMoney);

		// 内容
		string textConfirm = string.Empty;

		// Codes other than SET and STORAGED leave the description empty.
		if (modalInfo.isStoraged == (int)StorageCode.SET)
		{
			textConfirm = "を設置して購入しますか？";
		}
		else if (modalInfo.isStoraged == (int)StorageCode.STORAGED)
		{
			textConfirm = "を購入して収納しますか？";
		}
			
		UtilComponent.SetLabel (textConfirmDescription, textConfirm);
	}

	void OnPurchaseButton()
	{
		// Single purchase; OnContiPurchaseButton differs only in setting this to true, which the
		// success modal reads to pick its button layout.
		modalInfo.isContinue = false;

		// アイテム購入APIを叩く
		shopPurchaseConfirmMDO.callbackOnPurchase (shopPurchaseConfirmMDO);

		HideModal ();
	}

	void OnContiPurchaseButton()
	{
		modalInfo.isContinue = true;

		// アイテム購入APIを叩く
		shopPurchaseConfirmMDO.callbackOnPurchase (shopPurchaseConfirmMDO);

		HideModal ();
	}

	void OnBackButton()
	{
		modalInfo.callbackReOpen ();

		HideModal ();
	}
}
