/*
 * Shows the purchasable products together with the user's paid, free and total crystal counts,
 * plus buttons that open the settlement and commerce protocol pages.
 * ShopPurchaseModalDisplayOption fixes the prefab path and carries the products and a selection
 * callback. When the modal is about to appear, one item view per product is loaded under gridRoot.
 * Tapping an item passes its product to selectAction, if set, and then hides the modal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopPurchaseModalDisplayOption : ModalDisplayOption
{
	public AppProductInfo[] productInfo;
	public System.Action<AppProductInfo> selectAction;

	public ShopPurchaseModalDisplayOption(AppProductInfo[] productInfo, System.Action<AppProductInfo> selectAction) : base("Prefabs/Modal/Shop/ShopPurchaseModal")
	{
		this.productInfo = productInfo;
		this.selectAction = selectAction;
	}
}

public class ShopPurchaseModal : ModalController
{
	[SerializeField]
	private Transform gridRoot;

	[SerializeField]
	private Text txtPaidCoinCount;

	[SerializeField]
	private Text txtFreeCoinCount;

	[SerializeField]
	private Text txtTotalCoinCount;

	[SerializeField]
	private ButtonComponent btnSettlement;

	[SerializeField]
	private ButtonComponent btnCommerce;

	/// <summary>
	/// Labels, buttons and item views are all set up before the base appear step runs.
	/// </summary>
	protected override void ViewActionWillAppear ()
	{
		SetLabels();
		btnSettlement.BtnInit(OnSettlement);
		btnCommerce.BtnInit(OnCommerce);
		AppProductInfo[] infos = this.GetOption<ShopPurchaseModalDisplayOption>().productInfo;

		// A null productInfo array throws here; an empty one shows no items.
		foreach(AppProductInfo info in infos)
		{
			ShopPurchaseItemDataView item = PrefabBehaviour.Load<ShopPurchaseItemDataView>("Prefabs/Parts/Shop/ShopPurchaseItemDataView", gridRoot);
			item.SetInit(info, OnPushedShopView);
			item.ViewWillAppear();
		}

		base.ViewActionWillAppear ();
	}

	private void OnPushedShopView(AppProductInfo product)
	{
		var opt = this.GetOption<ShopPurchaseModalDisplayOption>();

		// The modal hides even when no selectAction was given.
		if(opt.selectAction != null)
		{
			opt.selectAction(product);
		}

		HideModal();
	}

	private void SetLabels()
	{
		UtilComponent.SetLabel(txtPaidCoinCount, ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.PAID_COIN, Cache.user.param.paidCrystal, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false));
		UtilComponent.SetLabel(txtFreeCoinCount, ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN, Cache.user.param.freePaidCrystal, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false));
		// The total row uses the overall crystal count, with the same unit display as the paid and
		// free rows.
		UtilComponent.SetLabel(txtTotalCoinCount, ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.CRYSTAL, Cache.user.param.crystal, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false));
	}

	private void OnSettlement()
	{
		OpenProtocolModal(ProtcolModalController.ProtocolType.SETTLEMENT);
	}

	private void OnCommerce()
	{
		OpenProtocolModal(ProtcolModalController.ProtocolType.COMMERCE);
	}

	private void OpenProtocolModal(ProtcolModalController.ProtocolType openPage)
	{
		ProtcolModalDisplayOption opt = new ProtcolModalDisplayOption("Prefabs/Modal/Protcol/ProtocolModal", openPage);

		// DONE does nothing, so the protocol modal stays open; CANCEL hides it.
		opt.action = new Dictionary<BTN_TYPE, ModalBtnOption> () {
			{ BTN_TYPE.DONE, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, (opt2) => {

					return;
				})},

			{ BTN_TYPE.CANCEL, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, (opt2) => {
					opt2.HideModal();
					return;
				})},
		};


		AppMgrs.scene.ShowModal(opt);
	}
}
