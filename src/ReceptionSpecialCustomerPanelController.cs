/*
 * Shows the currently assigned special customer from the user's room cache, with buttons to start,
 * end or give up the reception. Preparation preloads the customer's standing image. Starting is
 * refused with a one-button message if the customer's leave time has passed or the user has less
 * stamina than required; the time check comes first, so an expired customer shows only the time
 * message. The end button behaves like the back action.
 */
using UnityEngine;

/// <summary>
/// 選択したお客様の情報
/// </summary>
public class ReceptionSpecialCustomerPanelController : PanelController
{
	/// <summary>
	/// お客様情報
	/// </summary>
	[SerializeField] private ReceptionCustomerDataView customerDataView;

	/// <summary>
	/// 接客を始めるボタン
	/// </summary>
	[SerializeField] private ButtonComponent selectCustomerButton;
	/// <summary>
	/// 接客終了ボタン
	/// </summary>
	[SerializeField] private ButtonComponent afterReceptionButton;
	/// <summary>
	/// 諦めるボタン
	/// </summary>
	[SerializeField] private ButtonComponent giveupButton;


	/// <summary>
	/// 起動
	/// </summary>
	public override void Awake()
	{
		// Buttons are bound in Awake, so they are ready before any display step runs.
		base.Awake();
		// ボタンのイベント登録 
		selectCustomerButton.BtnInit(OnSelectCustomerButton);
		afterReceptionButton.BtnInit(OnAfterReceptionButton);
		giveupButton.BtnInit(OnGiveupButton);
	}

	/// <summary>
	/// The customer image must be queued before the base preparation so that it is loaded when the
	/// panel is built.
	/// </summary>
	protected override void ViewActionPrep()
	{
		// The image is addressed by image type, customer id and numeric attribute id, all read
		// from the cached reception customer.
		preDownLoad.AddImage(DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_STAND, Cache.user.room.reception.customer.mstCustomer.customerId, (int)Cache.user.room.reception.customer.attributeId);
				
		base.ViewActionPrep();
	}

	/// <summary>
	/// 生成
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		base.ViewActionInstantiate();
	}

	/// <summary>
	/// 「ミニゲームを開始する」ボタンの処理
	/// </summary>
	private void OnSelectCustomerButton()
	{
		// 接客提供時間を過ぎている場合
		if (AppDateTime.IsPast(Cache.user.room.reception.customer.leaveTime))
		{
			// 時間切れダイアログ表示
			AppMgrs.modal.ShowOneBtnModal("メッセージ", "接客可能な時間を過ぎています。", null, ModalDisplayOption.MODAL_TYPE.NORMAL);
		}
		// スタミナが足りない場合
		else if (Cache.user.param.stamina < Cache.user.room.reception.customer.needStamina)
		{
			// スタミナ不足エラー
			AppMgrs.modal.ShowOneBtnModal("メッセージ", "スタミナが足りません", null, ModalDisplayOption.MODAL_TYPE.NORMAL);
		}
	}

	/// <summary>
	/// 接客を終了するボタンが押された時の処理
	/// </summary>
	private void OnAfterReceptionButton()
	{
		// もう一つ前のパネルに戻るためのボタンをおしたことにする
		OnBack();
	}

	/// <summary>
	/// あきらめるボタンの処理
	/// </summary>
	private void OnGiveupButton()
	{
	}
}
