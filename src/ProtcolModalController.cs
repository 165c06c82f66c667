/*
 * Shows the terms texts in a tabbed modal, one tab per text loaded from a bundled JSON resource.
 * ViewActionInstantiate picks the first-use or normal layout by login state, fills the tab
 * captions and texts, wires each tab, then opens the tab named in the display option.
 * ProcessCommonTabButton rebuilds the text list for the chosen tab, splitting the text into blocks
 * of ten lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProtcolModalController : ModalController {

	[SerializeField]
	private ButtonComponent buttonClose = null;

	[SerializeField]
	private GameObject buttonPrefab = null;

	[SerializeField]
	private GameObject parentList = null;

	[SerializeField]
	private GameObject wrapFirst = null;

	[SerializeField]
	private GameObject wrapNormal = null;

	#region Tab Component
	[Header("Tab Component")]
	[SerializeField]
	private TabChangeComponent tabChange = null;

	[SerializeField]
	private ScrollRectComponent scrollRect = null;

	private ProtcolModalDisplayOption dispOpt;

	[SerializeField]
	private TabButtonComponent[] tabButtonComponent = new TabButtonComponent[4];

	private string[] message = new string[4];

	/// <summary>
	/// Member order matches the tab index, so PROTOCOL is 0 and SETTLEMENT is 3.
	/// </summary>
	public enum ProtocolType: int
	{
		PROTOCOL,
		PRIVACY_POLICY,
		COMMERCE,
		SETTLEMENT
	}
	#endregion

	private void OnClose() {
		HideModal ();
	}

	protected override void ViewActionInstantiate () {
		base.ViewActionInstantiate ();

		UtilComponent.SetActive (wrapFirst, !Cache.user.isLogined);
		UtilComponent.SetActive (wrapNormal, Cache.user.isLogined);

		dispOpt = GetOption<ProtcolModalDisplayOption> ();

		// テキストの設定
		int index = 0;
		TextAsset asset = Resources.Load ("Data/terms_text") as TextAsset;
		AppData ad = MiniJsonData.Deserialize (asset.text);
		// index runs across all inner pairs of all outer entries, so keys and texts fill the tabs
		// in file order.
		foreach (object item in ad) {
			foreach (KeyValuePair<object, object> pair in (item as AppData)) {
				message [index] = (string)(AppData)pair.Value;
				tabButtonComponent [index].SetText (pair.Key.ToString ());
				index++;
			}
		}

		// タブキャプションの設定
		for (int i = 0; i < tabButtonComponent.Length; i++) {
			// num is copied because a for loop variable is shared by all closures; without the
			// copy, every tab would call with the final value of i.
			int num = i;
			tabButtonComponent[num].BtnInit(() => { ProcessCommonTabButton(num); });
		}

		// 初期化
		ProcessCommonTabButton((int)dispOpt.openTabNum);
	}

	/// <summary>
	/// タブボタン共通処理
	/// </summary>
	/// <param name="btnIndex">押されたボタンの番号.</param>
	private void ProcessCommonTabButton (int btnIndex) {
		// Pressing the tab that is already selected does nothing, so its list is not rebuilt.
		if(tabChange.currentIndex == btnIndex) return;
		tabChange.ChangeTab (btnIndex);

		// 子を全部削除する（静的に）
		UtilComponent.DestroyChildren(parentList.transform);

		string[] splitMessage =  message [btnIndex].Split ('\n');

		Text logText = null;

		for (var i = 0; i < splitMessage.Length; i++) {

			// 適当な回数おきに子を生成する
			if (i % 10 == 0) {
				var go = GameObject.Instantiate (txtMessage.gameObject);
				go.transform.SetParent (parentList.transform);
				go.transform.SetLocalScale(1, 1, 1);
				go.transform.SetAsLastSibling ();
				go.name = "txtLog (" + i + "-" + (i + 10 - 1) + ")";
				logText = go.GetComponent<Text> ();
			}

			// 改行している場所の処理
			if (i % 10 != 9) {
				logText.text += splitMessage[i]  + "\n";
			} else {
				logText.text += splitMessage [i];
			}

		}
		// Sets the vertical normalized position to 1 and keeps the horizontal one.
		scrollRect.normalizedPosition = new Vector2 (scrollRect.normalizedPosition.x, 1f);
	}
}
