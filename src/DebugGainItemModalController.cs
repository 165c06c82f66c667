/*
 * A debug modal that grants a currency or an item through the server. ViewActionInstantiate fills
 * the dropdown with three currency keys and then with every master item. OnExecButton validates
 * the count and sends the grant request. The success handler resets the input and runs the
 * optional callback from the display option.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DebugGainItemModalController : ModalController
{
	[SerializeField]
	private DropdownComponent dropdown;

	[SerializeField]
	private InputField inputField;

	[SerializeField]
	private ButtonComponent execButton;

    private const string TEXT_PARAM_GOLD = "game_coin";
    private const string TEXT_PARAM_FREE_PAID_COIN = "free_paid_coin";
    private const string TEXT_PARAM_PAID_COIN = "paid_coin";

    /// <summary>
    /// API通信中の重複通信防止フラグ
    /// </summary>
    private bool isProcessing = false;

	/// <summary>
	/// Kept parallel to the dropdown options, so an option's index selects its value. Each entry is
	/// a currency key or an item id as text.
	/// </summary>
	private List<string> valueList = new List<string> ();

	public override void Awake ()
	{
		base.Awake ();
		this.execButton.BtnInit (OnExecButton);

	}

	protected override void ViewActionInstantiate ()
	{
		List<string> textList = new List<string> ();
        textList.Add(TEXT_PARAM_GOLD);
        this.valueList.Add(TEXT_PARAM_GOLD);

        textList.Add(TEXT_PARAM_FREE_PAID_COIN);
        this.valueList.Add(TEXT_PARAM_FREE_PAID_COIN);

        textList.Add(TEXT_PARAM_PAID_COIN);
        this.valueList.Add(TEXT_PARAM_PAID_COIN);
        
        foreach (KeyValuePair<int, MstItemConsumeData> pair in Cache.mst.item) {
			textList.Add (string.Format("ID {0}: {1}", pair.Key, pair.Value.name));
			this.valueList.Add (pair.Key.ToString());
		}
		dropdown.Init (textList);
		inputField.text = "0";
		base.ViewActionInstantiate ();
	}

	private void OnExecButton()
	{
        if (isProcessing)
        {
            return;
        }
        // Blocks repeat taps while a request is pending. It is cleared on validation failure and
        // on success.
        this.isProcessing = true;
        int num;
		// Rejects empty or non-integer text such as "abc" or "1.5". Negative numbers pass.
		if (inputField.text.Length.Equals(0) || !int.TryParse(inputField.text, out num)) {
			AppMgrs.modal.ShowOneBtnModal ("エラー", "付与する個数を正しく入力してください。", null);
			this.isProcessing = false;
            return;
		}

		int targetValue;

		// Currency keys fail to parse and are sent unchanged. Item ids parse and are sent back as
		// the same digits.
		bool isNumber = int.TryParse(valueList[dropdown.value], out targetValue);
		string targetItem = isNumber ? targetValue.ToString() : valueList[dropdown.value];
		
		// The count is sent as the raw input text, not as the parsed number.
		ApiAccess api = new ApiAccess (
				"debug/user/gain_item",
			new Dictionary<object, object>{
				{"target_item", targetItem}, 
				{ "value", inputField.text}
			},  this.ApiAccessSuccess);
		AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

    private void ApiAccessSuccess(ServerAccess serverAccess, AppData appData)
    {
        this.isProcessing = false;
		inputField.text = "0";
        System.Action callBack = base.GetOption<DebugGainItemModalDisplayOption>().callbackUpdate;
        if (callBack != null)
        {
            callBack();
        }
    }
}
