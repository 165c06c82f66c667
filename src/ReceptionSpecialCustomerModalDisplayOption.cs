/*
 * Carries the fixed prefab path for the special-customer modal and its three callbacks, for
 * choosing a customer, waiting longer or leaving.
 */
using System;

public class ReceptionSpecialCustomerModalDisplayOption : ModalDisplayOption
{
	// 相手を選択
	public System.Action<ReceptionCustomerData> callbackSelectedCustomer { get; private set; }

	// もうちょっと待つ
	public System.Action callbackGiveup{ get; private set; }

	// 帰る用の処理
	public System.Action callbackLeaveCustomer{ get; private set; }

	/// <summary>
	/// Callers supply only the callbacks; the constructor accepts null for any of them and stores
	/// them unchecked.
	/// </summary>
	public ReceptionSpecialCustomerModalDisplayOption(
		Action<ReceptionCustomerData> callbackSelectedCustomer,
		Action callbackGiveup,
		Action callbackLeaveCustomer
	) : base("Prefabs/Modal/Reception/ReceptionSpecialCustomerModal")
	{
		this.callbackSelectedCustomer = callbackSelectedCustomer;
		this.callbackGiveup = callbackGiveup;
		this.callbackLeaveCustomer = callbackLeaveCustomer;
	}
}
