/*
 * Lets the player choose a supporter for a reception. Preparation requests the supporter list from
 * the server, asking for the user_deck table as well. AccessSuccess rebuilds the supporter list
 * and reads the free boost flag, then continues the base preparation. Instantiation takes the
 * context and selection callback from the display option, applies the boost flag to the context,
 * clears old views and spawns one view per supporter. For the tutorial, the first spawned view can
 * be masked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サポー選択パネル
/// </summary>
public class ReceptionSupportSelectPanelController : PanelController
{
	/// <summary>
	/// スポーンパーツ親
	/// </summary>
	[SerializeField] private Transform trParent;

	// 接客コンテキスト
	private ReceptionContext context;

	// ブーストフラグ
	private bool isBoost;

	// サポート情報リスト
	[SerializeField] private List<ReceptionSupportInfo> supportList = new List<ReceptionSupportInfo>();

	/// <summary>
	/// 表示準備
	/// </summary>
	protected override void ViewActionPrep()
	{
		// サーバアクセスを行う
		ApiAccess api = new ApiAccess(
			"battle/supporter/index",
			new Dictionary<object, object>(),
			AccessSuccess);

		api.SetUserTableData("user_deck");

		// サーバアクセスをキューに積んで、アクセス開始
		AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	/// <summary>
	/// APIアクセス成功
	/// </summary>
	/// <param name="serverAccess"></param>
	/// <param name="appData"></param>
	private void AccessSuccess(ServerAccess serverAccess, AppData appData)
	{
		// A new list replaces any earlier one, including the serialized one, so repeated
		// preparation never piles up old supporters.
		supportList = null;
		supportList = new List<ReceptionSupportInfo>();

		AppDataDump.DumpData(appData, "battle/supporter/index");

		AppData action = appData["action"];

		// If supporter_list is missing, the list stays empty and no supporter views are created.
		if (action.ContainsKey("supporter_list"))
		{
			AppData supporterList = action["supporter_list"];

			foreach (KeyValuePair<object, object> supporter in supporterList)
			{
				AppData supporterInfo = supporter.Value as AppData;

				ReceptionSupportInfo receptionSupportInfo = new ReceptionSupportInfo(supporterInfo);
				supportList.Add(receptionSupportInfo);
			}
		}

		// ブーストチェック

		AppData common = appData["common"];

		// Any nonzero flag means a free boost is available. If the key is missing, isBoost keeps
		// its earlier value, which starts as false.
		if (common.ContainsKey("free_boost_flg"))
		{
			int flg = (int)common["free_boost_flg"];
			isBoost = flg == 0 ? false : true;

		}

	

		base.ViewActionPrep();
	}

	/// <summary>
	/// インスタンス化
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		// オプションのキャスト
		ReceptionSupportSelectPanelDisplayOption option = GetOption<ReceptionSupportSelectPanelDisplayOption>();
		context = option.context;

		// Logs the selected customer id on the error channel.
		AppDebug.LogError("サポート画面 カスタマーID ==" + context.selectedCustomer.customerId);

		// サポート選択時コールバック
		System.Action<ReceptionSupportInfo> callbackSelectedSupport = option.callbackSelectedSupport;
		// ブースト用処理
		context.SetIfBoost(isBoost);

		// 最初に子オブジェクトをすべて削除
		foreach (Transform tr in trParent)
		{
			// Unity's Destroy takes effect at the end of the frame, so the old children still sit
			// under trParent during this frame.
			Destroy(tr.gameObject);
		}
		// サポートのパーツを作成
		for (int i = 0; i < supportList.Count; i++)
		{
			ReceptionSupportDataView supportDataView = 
				PrefabBehaviour.Load<ReceptionSupportDataView>(
					"Prefabs/Parts/Reception/ReceptionSupportDataView", trParent);
			// Every view shares the option's callback, so choosing one passes that
			// ReceptionSupportInfo back to whoever opened the panel.
			supportDataView.Init(supportList[i], callbackSelectedSupport);
			supportDataView.Show();

		}
		base.ViewActionInstantiate();
	}

  /// <summary>
  /// Only the "mask" command with the target "room_select_support" is handled; other commands and
  /// targets are ignored.
  /// </summary>
  public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
  {
    switch (tutorialAction.command)
    {
      case "mask":
        {
          switch ((string)tutorialAction.parameter["target"])
          {
			// 先頭のサポートをマスク対象にする
            case "room_select_support":
              {
				// Child index 0 is the first supporter view spawned by ViewActionInstantiate.
				AppMgrs.tutorial.AddMaskObject(UtilComponent.GetHierarchyChild(trParent, 0), true);
                break;

              }
			}
          break;
        }
    }
  }
}
