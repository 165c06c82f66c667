/*
 * Fills one customer cell from a ReceptionCustomerData: a thumbnail chosen by customer ID and
 * attribute, the name, and, for SPECIAL customers only, an HP gauge with a current/max label. Init
 * stores the data and the callback and always leaves the cell unselected. The owner then toggles
 * the selection marker with SetStatusSelected and SetStatusUnSelected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顧客一覧の一件（Prefabs/Parts/Reception/ReceptionCommonCustomerDataView）と特別客の表示。
/// 押すと選択コールバックに自分を渡す。特別客は満足度（HP）ゲージを出す。
/// </summary>
public class ReceptionCustomerDataView : PrefabBehaviour
{
	[SerializeField] private ButtonComponent btnSelect;
	[SerializeField] private GameImageView imgCustomer;
	[SerializeField] private Text txtCustomerName;
	[SerializeField] private GameObject objSelected;
	[SerializeField] private Image imgGauge;
	[SerializeField] private Text txtHp;

	// 満足度ゲージ（チュートリアルがマスク対象にする）
	public Transform objGauge;

	public ReceptionCustomerData customer { get; private set; }

	private Action<ReceptionCustomerDataView> callbackSelectCustomer;

	public void Init(ReceptionCustomerData data, Action<ReceptionCustomerDataView> callbackSelectCustomer = null)
	{
		customer = data;
		this.callbackSelectCustomer = callbackSelectCustomer;
		// A prefab may leave serialized references unset, so each is either null-checked here or
		// passed to UtilComponent helpers that return early on null.
		if (btnSelect != null) btnSelect.BtnInit(OnSelect);
		if (imgCustomer != null) imgCustomer.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_THUMBNAIL, data.mstCustomer.customerId, (int)data.attributeId);
		UtilComponent.SetLabel(txtCustomerName, data.mstCustomer.name);
		bool isSpecial = data.customerType == DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL;
		UtilComponent.SetActive(objGauge, isSpecial);
		if (isSpecial)
		{
			// Example: 30 of 120 HP fills 0.25. A max of 0 gives an empty gauge instead of a
			// division by zero.
			UtilComponent.SetImageFillAmount(imgGauge, data.customerMaxHp > 0 ? (float)data.customerCurrentHp / data.customerMaxHp : 0f);
			UtilComponent.SetLabel(txtHp, string.Format("{0}/{1}", data.customerCurrentHp, data.customerMaxHp));
		}
		SetStatusUnSelected();
	}

	public void SetStatusSelected()
	{
		UtilComponent.SetActive(objSelected, true);
	}

	public void SetStatusUnSelected()
	{
		UtilComponent.SetActive(objSelected, false);
	}

	private void OnSelect()
	{
		// If Init got no callback, pressing the button does nothing.
		if (callbackSelectCustomer != null) callbackSelectCustomer(this);
	}
}
