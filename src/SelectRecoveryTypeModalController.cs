/*
 * Lets the player choose how to recover stamina: with the first or second consumable of item
 * category 3, or with crystals. ViewActionInstantiate copies the not-enough flag from the option
 * and fills every row through SetField before the base step runs. Each row shows a name, a
 * recovery percentage and an owned count. Drink buttons are enabled only when the owned quantity
 * reaches MST_CONFIG.PAID_DRINK_AMOUNT_RECOVERY_STAMINA. When crystals are short, a second button
 * is shown that leads to the purchase flow. Picking a usable option records the item type and id,
 * opens the common consume-item modal for stamina recovery and hides this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectRecoveryTypeModalController : ModalController
{

	[SerializeField]
	private Text txtSmallDrinkName;

	[SerializeField]
	private Text txtSmallDrinkDescription;

	[SerializeField]
	private Text txtSmallDrinkPossession;

	[SerializeField]
	private ButtonComponent btnSmallDrinkRecovery;

	[SerializeField]
	private Text txtLargeDrinkName;

	[SerializeField]
	private Text txtLargeDrinkDescription;

	[SerializeField]
	private Text txtLargeDrinkPossession;

	[SerializeField]
	private ButtonComponent btnLargeDrinkRecovery;

	[SerializeField]
	private Text txtCrystalName;

	[SerializeField]
	private Text txtCrystalDescription;

	[SerializeField]
	private Text txtCrystalPossession;

	[SerializeField]
	private Text txtAdditionalNotes;

	[SerializeField]
	private ButtonComponent btnCrystalRecovery;

	[SerializeField]
	private ButtonComponent btnCrystalRecoveryCantUse;
	/// <summary>
	/// Set by the recovery button handlers and read by ShowRecoveryModal; crystals use id 0.
	/// </summary>
	DEFINE_APP.ITEM_TYPE selectedItemType;
	int selectedItemId;

	/// <summary>
	/// The first and second items enumerated from category 3; each is null when the category has
	/// fewer items.
	/// </summary>
	ItemInfo smallDrink;
	ItemInfo largeDrink;

	/// <summary>
	/// Copied from the display option at instantiate time; here it is only logged.
	/// </summary>
	public bool isDisplayedNotEnoughMsg;

	public override void Awake()
	{
		base.Awake();
	}

	override protected void ViewActionInstantiate()
	{
		SelectRecoveryTypeModalDisplayOption opt = this.GetOption<SelectRecoveryTypeModalDisplayOption>();
		this.isDisplayedNotEnoughMsg = opt.isDisplayedNotEnoughMsg;

		if (isDisplayedNotEnoughMsg)
		{
			AppDebug.Log("this.isDisplayedNotEnoughMsg:::" + isDisplayedNotEnoughMsg.ToString(), "Develop");
		}

		this.SetField();
		base.ViewActionInstantiate();
	}


	private void SetField()
	{

		// Every category 3 item becomes an ItemInfo. Items the user doesn't own get a
		// zero-quantity ItemInfo, so they show 0 and their button stays disabled. The indexer
		// throws if category 3 is absent.
		IDictionary<int, MstItemConsumeData> dict = Cache.mst.itemCategory[3];
		List<ItemInfo> itemInfoList = new List<ItemInfo>();

		foreach (MstItemConsumeData item in dict.Values)
		{
			ItemInfo item1 = null;
			if (Cache.user.userItemDic.ContainsKey(item.itemId))
			{
				item1 = Cache.user.userItemDic[item.itemId];
			}
			else
			{
				item1 = new ItemInfo(DEFINE_APP.ITEM_TYPE.ITEM, item.itemId, 0);
			}
			itemInfoList.Add(item1);
		}
		// The first value enumerated becomes smallDrink and the second largeDrink; any further
		// items get no row.
		if (itemInfoList.Count > 0)
		{
			smallDrink = itemInfoList[0];
		}
		if (itemInfoList.Count > 1)
		{
			largeDrink = itemInfoList[1];
		}

		if (smallDrink != null)
		{
			txtSmallDrinkName.text = smallDrink.itemName;
			txtSmallDrinkDescription.text = string.Format("スタミナを{0}回復する。", GetRecoveryAmountMsg(smallDrink));
			UtilComponent.SetLabel(txtSmallDrinkPossession, ITEM.GetDisplayCount(smallDrink, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY, false) + "個");
			btnSmallDrinkRecovery.BtnInit(OnPushRecoveryBySmallDrink);
			// The button is enabled only when the owned count is at least the configured amount
			// one use consumes.
			btnSmallDrinkRecovery.SetEnabled(smallDrink.itemQty >= MST_CONFIG.PAID_DRINK_AMOUNT_RECOVERY_STAMINA);
		}
		else
		{
			btnSmallDrinkRecovery.SetEnabled(false);
		}

		if (largeDrink != null)
		{
			txtLargeDrinkName.text = largeDrink.itemName;
			txtLargeDrinkDescription.text = string.Format("スタミナを{0}回復する。", GetRecoveryAmountMsg(largeDrink));
			UtilComponent.SetLabel(txtLargeDrinkPossession, ITEM.GetDisplayCount(largeDrink, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY, false) + "個");
			btnLargeDrinkRecovery.BtnInit(OnPushRecoveryByLargeDrink);
			btnLargeDrinkRecovery.SetEnabled(largeDrink.itemQty >= MST_CONFIG.PAID_DRINK_AMOUNT_RECOVERY_STAMINA);
		}
		else
		{
			btnLargeDrinkRecovery.SetEnabled(false);
		}

		txtCrystalName.text = "クリスタル";
		txtCrystalDescription.text = string.Format("スタミナを{0}回復する。", GetRecoveryAmountMsg(null));
		UtilComponent.SetLabel(txtCrystalPossession, ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.CRYSTAL, Cache.user.param.crystal, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY, false) + "個");
		txtAdditionalNotes.text = "※無償クリスタルから消費されます";

		// Below the crystal cost, the real button is hidden and the other button, which opens the
		// purchase flow, is shown instead.
		if(Cache.user.param.crystal < MST_CONFIG.PAID_COIN_AMOUNT_RECOVERY_STAMINA)
		{
			btnCrystalRecovery.gameObject.SetActive(false);
			btnCrystalRecoveryCantUse.gameObject.SetActive(true);
			btnCrystalRecoveryCantUse.BtnInit(OnPushCantUseItemButton);
		}
		else
		{
			btnCrystalRecovery.gameObject.SetActive(true);
			btnCrystalRecoveryCantUse.gameObject.SetActive(false);
			btnCrystalRecovery.BtnInit(OnPushRecoveryByCrystal);
		}
	}

	/// <summary>
	/// 回復率を取得する
	/// itemInfoNullable：nullでクリスタルを指す。
	/// </summary>
	/// <returns>回復率を文字列で返す</returns>
	/// <param name="itemInfoNullable">Item info nullable.</param>
	private string GetRecoveryAmountMsg(ItemInfo itemInfoNullable)
	{
		bool isCrystal = (itemInfoNullable == null);
		// For crystals the rate is staminaMax divided by itself, so 100%. For an item it is the
		// master value as a percent: value 50 gives 0.5, shown as "50％" after rounding to a whole
		// percent.
		float staminaRecoveryRate = (isCrystal ? (float)Cache.user.param.staminaMax / (float)Cache.user.param.staminaMax : (float)Cache.mst.item[itemInfoNullable.itemId].value / 100f);

		return Mathf.Round(staminaRecoveryRate * 100f).ToString("0") + "％";
	}

	private void OnPushCantUseItemButton()
	{
		// Opens the purchase item list with a callback that shows modalDispOpt as a modal again,
		// then hides this modal.
		PurchaseManager.instance.OnPushPurchaseItemListButton(() => 
			{
				AppMgrs.scene.ShowModal(modalDispOpt);
			});

		HideModal();
	}

	private void OnPushRecoveryBySmallDrink()
	{
		selectedItemType = DEFINE_APP.ITEM_TYPE.ITEM;
		selectedItemId = this.smallDrink.itemId;

		ShowRecoveryModal();
	}

	private void OnPushRecoveryByLargeDrink()
	{
		selectedItemType = DEFINE_APP.ITEM_TYPE.ITEM;
		selectedItemId = this.largeDrink.itemId;

		ShowRecoveryModal();
	}

	private void OnPushRecoveryByCrystal()
	{
		selectedItemType = DEFINE_APP.ITEM_TYPE.CRYSTAL;
		selectedItemId = 0;
		ShowRecoveryModal();
	}

	private void ShowRecoveryModal()
	{
		// The consume modal is requested before this one hides, with the recorded type and id.
		ConsumeItemCommonModalDisplayOption opt = new ConsumeItemCommonModalDisplayOption("Prefabs/Modal/Shop/ConsumeItemCommonModal", DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA, selectedItemType, selectedItemId, null);
		AppMgrs.scene.ShowModal(opt);
		HideModal();
	}
}
