/*
 * Runs the support inquiry form. On instantiate it collects the category ids from
 * MST_CONFIG.INQUIRY_CATEGORY, loads the input view under parent and hands it
 * CallFromConfirmButton. On each confirm tap, ErrorCheck reads the view's inputData and fills two
 * shared dictionaries: errorDic holds a flag per field and confirmDic holds the values to show. If
 * any field fails, ErrorModal builds its message from errorDic. Otherwise the confirm modal gets
 * confirmDic and categoryType, and its success callback backs out of the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SupportTopPanelController : PanelController
{
	[SerializeField] private GameObject		parent		= null;

	private InquiryInputDataView inquiryInputDataView;
	/// <summary>
	/// True marks a failed field. Device name never gets an entry, and inquiry_text only gets one
	/// when it fails, so readers use TryGetValue, which defaults to false.
	/// </summary>
	private Dictionary<string, bool> errorDic = new Dictionary<string, bool>();
	/// <summary>
	/// Keys match the input keys. Values are already normalised: the date is formatted and the
	/// device name has its fallback applied.
	/// </summary>
	private Dictionary<string, string> confirmDic = new Dictionary<string, string>();
	private List<string> categoryType = new List<string>();

	protected override void ViewActionPrep()
	{
		ViewPreped();
	}

	protected override void ViewActionInstantiate ()
	{
		// 入力UIを作る
		InitializePanel();

		ViewInstantiated();
	}


	void InitializePanel()
	{
		foreach(KeyValuePair<object, object> obj in MST_CONFIG.INQUIRY_CATEGORY)
		{
			// Each config value is converted to a string id through AppData. The list order
			// follows the config's enumeration order.
			string id = (string)(AppData)obj.Value;
			categoryType.Add(id);
		}

		inquiryInputDataView = PrefabBehaviour.Load<InquiryInputDataView>("Prefabs/Parts/Support/InquiryInputDataView", parent.transform, true);
		// The category list is passed to the view here and later to the confirm modal, so both see
		// the same ids in the same order.
		inquiryInputDataView.Init(categoryType, CallFromConfirmButton);
		inquiryInputDataView.Show();
	}


	// エラーチェック、確認タブ
	void CallFromConfirmButton(bool tap)
	{
		if (tap == true) {
			// Both dictionaries must be emptied before ErrorCheck runs, because it uses Add. A
			// second tap would otherwise throw on the duplicate keys.
			errorDic.Clear();
			confirmDic.Clear();
			if (ErrorCheck(inquiryInputDataView.inputData) == true) {
				ErrorModal();
				errorDic.Clear();
				confirmDic.Clear();
			} else {
				// confirmDic is left filled for the modal; the next tap clears it at the top of
				// this method.
				AppMgrs.scene.ShowModal(new InquiryConfirmModalDisplayOption("Prefabs/Modal/Support/InquiryConfirmModal", confirmDic, categoryType, OnSendSuccess));
				errorDic.Clear();
			}
		}
	}



	// エラーチェック
	bool ErrorCheck(Dictionary<string, string> param)
	{
		// The result is inverted: true means at least one field failed.
		bool retValCheck = false;

		// メールアドレス
		MailChecker mailChecker = new MailChecker();
		string md;
		param.TryGetValue("mail_address", out md);
		if (md == null) {
			errorDic.Add("mail_address", true);
			retValCheck = true;
		} else if (mailChecker.IsValidEmail(md) == false) {
			errorDic.Add("mail_address", true);
			retValCheck = true;
		} else {
			errorDic.Add("mail_address", false);
			confirmDic.Add("mail_address", md);
		}


		// 種別
		string ct;
		param.TryGetValue("category_type", out ct);
		if (ct == null) {
			errorDic.Add("category_type", true);
			retValCheck = true;
		} else {
			errorDic.Add("category_type", false);
			confirmDic.Add("category_type", ct);
		}


		// 発生日時
		string year = param["year"];
		string month = param["month"];
		string day = param["day"];
		string hour = param["hour"];
		string minute = param["minute"];
		// This first pass only checks coarse ranges: year 1–9998, day 1–31, hour 0–23, minute
		// 0–59.
		if (int.Parse(year) >= 1 && int.Parse(year) < 9999
			&& int.Parse(month) >= 1 && int.Parse(month) <= 12
			&& int.Parse(day) >= 1 && int.Parse(day) <= 31
			&& int.Parse(hour) >= 0 && int.Parse(hour) <= 23
			&& int.Parse(minute) >= 0 && int.Parse(minute) <= 59)
		{
			// Checks the day against the real month length. For example, 2023/4/31 passes the
			// coarse check, but DaysInMonth returns 30, so the date is flagged.
			int days = DateTime.DaysInMonth(int.Parse(year), int.Parse(month));	// 月々で日にち数が違う（4月31日とか出来ちゃうので。内部的にはズレてる
			if (int.Parse(day) >= 1 && int.Parse(day) <= days) {
				DateTime dt = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), int.Parse(hour), int.Parse(minute), 0);
				errorDic.Add("target_date", false);
				confirmDic.Add("target_date", dt.ToString("yyyy/MM/dd HH:mm"));
			} else {
				errorDic.Add("target_date", true);
				retValCheck = true;
			}
		} else {
			errorDic.Add("target_date", true);
			retValCheck = true;
		}


		// 端末名
		string dn;
		param.TryGetValue("device_name", out dn);
		// An empty device name is not an error; the device's own name is used instead.
		if (dn == null || dn == string.Empty) {
			confirmDic.Add("device_name", SystemInfo.deviceName);
		} else {
			confirmDic.Add("device_name", dn);
		}


		// 内容
		string val;
		param.TryGetValue("inquiry_text", out val);
		if (val == null || val == string.Empty) {
			errorDic.Add("inquiry_text", true);
			retValCheck = true;
		} else {
			confirmDic.Add("inquiry_text", val);
		}


		return retValCheck;
	}



	// 入力エラーモーダル
	void ErrorModal()
	{
		// Starts as null; += treats null as empty. Messages are appended in a fixed order (date,
		// text, mail, category), each ending in a newline.
		string message = null;

		bool targetDate;
		errorDic.TryGetValue("target_date", out targetDate);
		if (targetDate == true) {
			message += "発生日時を正しく入力してください" + "\n";
		}

		bool inquiryText;
		errorDic.TryGetValue("inquiry_text", out inquiryText);
		if (inquiryText == true) {
			message += "お問い合わせ内容を入力してください" + "\n";
		}

		bool md;
		errorDic.TryGetValue("mail_address", out md);
		if (md == true) {
			message += "メールアドレスを正しく入力してください" + "\n";
		}

		bool ct;
		errorDic.TryGetValue("category_type", out ct);
		if (ct == true) {
			message += "種別を選択してください" + "\n";
		}

		AppMgrs.modal.ShowOneBtnModal("入力エラー", message, null);
	}


	// 送信成功時
	void OnSendSuccess()
	{
		// Called by the confirm modal after a successful send, to leave this panel.
		AppMgrs.scene.BackPanel(DEFINE_APP.PANEL_ID.NONE);
	}
}
