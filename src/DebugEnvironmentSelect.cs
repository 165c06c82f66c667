/*
 * Lets a debug user switch the server environment from a dropdown. Init fills it with a leading
 * reset entry plus one entry per server path setting, and marks and preselects the current server.
 * ChangeDropdown asks for confirmation in a two-button modal. On yes, it saves or deletes the
 * "SERVER_TYPE" PlayerPrefs key, resets the path setting and reboots to the splash. Init must run
 * before ChangeDropdown, because keyList is only built there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アクセス環境切替パネル
/// </summary>
public class DebugEnvironmentSelect : MonoBehaviour
{
	[SerializeField] private DropdownComponent dropDownType;

	/// <summary>
	/// Parallel to valList and to the dropdown options: option i switches to keyList[i], and index
	/// 0 holds the reset key -1.
	/// </summary>
	private List<int> keyList;
	private List<string> valList;

	private void Awake()
	{
		gameObject.SetActive(false);
		// The object is deactivated at once and Destroy removes it at the end of the frame, so
		// this panel does not stay in the scene.
		UnityEngine.Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		keyList = new List<int>();
		valList = new List<string>();

		int idx = 0;
		keyList.Add(-1);
		valList.Add("リセット");
		idx++;

		// Stays -1 when no setting's serverType matches the current one, which leads to the error
		// log below.
		int resetIndex = -1;
		foreach (KeyValuePair<DEFINE_APP.ACCESS.SERVER_TYPE, DEFINE_APP.ACCESS.ServerPathSetting> pair in DEFINE_APP.ACCESS.SERVER_PATH_LIST)
		{
			var format = "{0}";

			if (DEFINE_APP.ACCESS.serverPathSetting.serverType == pair.Value.serverType)
			{
				// idx starts at 1 because of the reset entry, so a match on the second dictionary
				// pair gives dropdown index 2.
				resetIndex = idx;
				format = "<color=orange>{0}</color>";
			}

			keyList.Add((int)pair.Key);
			valList.Add(string.Format(format, pair.Value.serverName));
			idx++;
		}

		dropDownType.AddOptions(valList);

		// 再表示でリセットしない様にする
		if (0 <= resetIndex)
		{
			dropDownType.SetIndex(resetIndex);			
		}
		else
		{
			Debug.LogError("サーバー設定がおかしい");
		}
	}
	
	/// <summary>
	/// ドロップダウンが変更された際にアクセス環境を変更するメソッド。
	/// </summary>
	public void ChangeDropdown(int index)
	{
		var key = (DEFINE_APP.ACCESS.SERVER_TYPE)keyList[index];

		if (key == DEFINE_APP.ACCESS.SERVER_TYPE.NONE)
		{
			// Reset runs only if the user confirms in the modal.
			AppMgrs.modal
				.ShowTwoBtnModal("環境切り替え", "環境をリセットしますか？",
									Reset);
		}
		else if (key == DEFINE_APP.ACCESS.serverPathSetting.serverType)
		{
			// 現在値と同じなら無視
			return;
		}
		else
		{
			DEFINE_APP.ACCESS.ServerPathSetting setting = DEFINE_APP.ACCESS.SERVER_PATH_LIST[key];
			string message = $"下記環境に切り替えますか？\n"
			               + $"■環境：{setting.serverName}\n" 
			               + $"▼▼▼API▼▼▼\n{setting.apiPathBase}\n"
			               + $"▼▼▼Resource▼▼▼\n{setting.resourcePahBase}\n" 
								+ $"■暗号化：{setting.isResourceEncrypted}";

			AppMgrs.modal
				.ShowTwoBtnModal("環境切り替え", message,
									() => Change(key));
		}
	}
	
	/// <summary>
	/// アクセスAPI環境を変えるメソッド
	/// </summary>
	private void Change(DEFINE_APP.ACCESS.SERVER_TYPE serverType)
	{
		// PlayerPrefs保存
		PlayerPrefs.SetInt("SERVER_TYPE", (int)serverType);
		// Path setting is rebuilt after the key changes, then the app reboots from the splash.
		DEFINE_APP.ACCESS.ResetServerPathSetting();
		AppMgrs.app.RebootSplash();
	}
	
	/// <summary>
	/// アクセスAPIをリセットするメソッド
	/// </summary>
	private void Reset()
	{
		PlayerPrefs.DeleteKey("SERVER_TYPE");
		DEFINE_APP.ACCESS.ResetServerPathSetting();
		AppMgrs.app.RebootSplash();
	}
}
