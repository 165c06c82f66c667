/*
 * Shows a confirmation screen for an inquiry and sends it. Initialize wires the send and cancel
 * buttons and the back action, then loads a view under parent that displays the entered values and
 * category list from InquiryConfirmModalDisplayOption. Sending reformats the date, raises the
 * category value by one and posts five fields to the inquiry API. On success a one-button
 * completion modal appears, and closing it hides this modal and runs the option's onSuccess.
 * Cancel and back only hide the modal.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InquiryConfirmModalController : ModalController
{
	[SerializeField]
	ButtonComponent sendBtn;
	[SerializeField]
	ButtonComponent cancelBtn;
	Dictionary<string, string> confirmData;
	[SerializeField]
	GameObject parent;

	protected override void ViewActionPrep ()
	{
		ViewPreped ();
	}

	public override void Initialize ()
	{
		base.Initialize ();
		InitializeModal ();
	}

	private void InitializeModal ()
	{
		sendBtn.BtnInit (new BtnOption (string.Empty, DEFINE_APP.SE_ID.DONE, CallFromSendButton));
		cancelBtn.BtnInit (new BtnOption (string.Empty, DEFINE_APP.SE_ID.CANCEL, CallFromCloseButton));

		// 戻るボタン対応
		SetOnBackCallback (CallFromCloseButton);

		// Api reads and later rewrites the "target_date" entry of this same dictionary.
		confirmData = 
			this.GetOption<InquiryConfirmModalDisplayOption> ().inquiryData;
		var categoryType = 
			this.GetOption<InquiryConfirmModalDisplayOption> ().categoryTypeList;

		ConfirmDataView view = PrefabBehaviour.Load<ConfirmDataView> (
			                       "Prefabs/Parts/Support/InquiryConfirmDataView", parent.transform);
		view.Init (confirmData, categoryType);
		view.Show ();
	}

	private void CallFromCloseButton ()
	{
		// ここでモーダルを閉じて前のモーダルを表示する
		HideModal ();
	}


	private void CallFromSendButton ()
	{
		// ここでAPIを叩く
		// 送信時に再度格納内容を取得する.
		Api ();
	}

	private void Api ()
	{
		string dateStr;
		confirmData.TryGetValue ("target_date", out dateStr);
		// DateTime.Parse throws if "target_date" is absent or unparsable; the result is rewritten
		// as year/month/day and 24-hour hour:minute.
		DateTime timeValue = DateTime.Parse(dateStr);
		dateStr = timeValue.ToString ("yyyy/MM/dd HH:mm");
		confirmData ["target_date"] = dateStr;

		string categoryStr;
		confirmData.TryGetValue ("category_type", out categoryStr);
		// The stored category is sent one higher, so "0" becomes 1; int.Parse throws on a missing
		// or non-numeric value.
		int categoryValue = int.Parse(categoryStr);
		categoryValue += 1;

		IDictionary<object, object> param;
		// Each indexer throws KeyNotFoundException if that key was never entered.
		param = new Dictionary<object, object> () {
			{ "mail_address", confirmData["mail_address"] },
			{ "category_type", categoryValue },
			{ "target_date", confirmData["target_date"] },
			{ "device_name", confirmData["device_name"] },
			{ "inquiry_text", confirmData["inquiry_text"] },
		};

		var api = new ApiAccess ("menu/inquiry/index", param, ApiSuccess);
		AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	private void ApiSuccess (Access access, AppData resultData)
	{
		AppMgrs.modal.ShowOneBtnModal ("送信完了", "送信完了しました",CallBack);
	}

	private void CallBack()
	{
		// The modal is hidden before onSuccess runs, and onSuccess is called without a null check.
		HideModal();
		this.GetOption<InquiryConfirmModalDisplayOption>().onSuccess();
	}
}
