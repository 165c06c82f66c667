/*
 * Asks whether to resume an interrupted reception battle. It follows the mini game check flow but
 * queries battle/start/check, and quitting sends no result request: CallResultAPI invokes its
 * callback immediately, so quitting clears the saved data and closes at once. Restart rebuilds a
 * reception context from the saved common section. A game_status of 1 loads the mini game scene
 * with the ready panel. Any other status restores the customer data and pushes the result page
 * with the saved score. The modal closes after either branch.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//内部中断チェック
public class ReceptionBattleBreakDataCheckModalController : ModalController
{

//--------------------------------------------------------------
//--------------------Inspectorアタッチ変数----------------------
//--------------------------------------------------------------
	
	[SerializeField]
	Text txtCheckMessage;
	
	[SerializeField]
	ButtonComponent deleteBreakDataBtn;
	
	[SerializeField]
	ButtonComponent restartBreakDataBtn;

//--------------------------------------------------------------
//--------------------------変数----------------------------
//--------------------------------------------------------------

	//遷移元から引き継いだミニゲームのID
	int minigameId;
	
//==============================================================
//==============================================================
//ここからは処理が始まるまでの流れを記述します。
	
	//初回インスタンス化のみコールされるメソッドです。注意が必要です
	protected override void ViewActionInstantiate()
	{
		//ボタン初期化
		deleteBreakDataBtn.BtnInit(
			OnDeleteBreakDataButton,
			ButtonComponent.Trigger.OnClick
		);
		
		//端末の戻るボタン登録
		SetOnBackCallback(OnDeleteBreakDataButton);
		
		//ボタン初期化
		restartBreakDataBtn.BtnInit(
			OnRestartBreakDataButton,
			ButtonComponent.Trigger.OnClick
		);
		
		// Read here, before any tap can run the handlers bound above that depend on it.
		minigameId = this.GetOption<ReceptionBattleBreakDataCheckModalDisplayOption>().minigameId;
		
		//メッセージ出力
		string checkMessage = string.Format(
			"{0}の中断情報があります。\n再開しますか？",
			Cache.mst.minigame[minigameId].name
		);
		UtilComponent.SetLabel(
			txtCheckMessage,
			checkMessage
		);
		
		//スーパーのボタンDelegate
		base.ViewActionInstantiate();
	}
	
	
	//初期化系メソッドここまで
//------------------------------------------------------
//------------------------------------------------------
	
	
	/**
	 * 「やめる」ボタンコールバックメソッド
	 */
	private void OnDeleteBreakDataButton()
	{
		//結果API呼んで、終わったらモーダル閉じる
		CallResultAPI(DeleteBreakData);
	}
	
	
	/**
	 * 「再開する」ボタンコールバックメソッド
	 */
	private void OnRestartBreakDataButton()
	{
		//チェックAPI呼んで、再開OKだったらRestart呼ぶ
		//NGだったらやめるボタンと同じ挙動にする
		CallCheckAPI(Restart, FailedRestart);
	}
	
	
//==============================================================
//==============================================================
//ここからAPI通信処理

	/**
	 * 共通のリザルト
	 * チェックAPI
	 */
	private void CallCheckAPI(System.Action callbackSuccess, System.Action callbackFailed)
	{
		//ログイン済みの前提
		ApiAccess api = new ApiAccess(
			"battle/start/check",
			new Dictionary<object, object>{},
			(serverAccess, result) => 
			{
				AppDataDump.DumpData(result, "TrainingStartCheck");
				AppData action = result["action"];
				int end_flg = action["end_flg"];
				
				// Only exactly 0 counts as resumable; any other value routes to FailedRestart,
				// which clears the data and closes.
				if (end_flg.Equals(0))
				{
					if (null != callbackSuccess)
					{
						callbackSuccess();
					}
				}
				else
				{
					if (null != callbackFailed)
					{
						callbackFailed();
					}
				}
				
			}
		);
		
		//アクセス発行
		AppMgrs.access.AccessSet(api);
	}
	
	
	/**
	 * 共通のリザルト
	 * 結果APIは呼ばずにそのままコールバックする
	 */
	private void CallResultAPI(System.Action callback)
	{
		// Both callers pass DeleteBreakData, so callback is never null here.
		callback();
	}
	
	
	//API通信ここまで
//--------------------------------------------------------
	
	
	/**
	 * 中断データから再開処理をする
	 */
	private void Restart()
	{
		//中断データ取ってくる
		AppData tmpData = Cache.kvsBreak.GetMiniGameTemporarySaveData(
			(DEFINE_APP.PANEL_ID)minigameId
		);
		
		// The saved common section holds the deck index, game ID, status and score read below.
		AppDataDump.DumpData(tmpData, "CHECK");
		
		//--------------------------------
		//レセプションコンテキストだけ作って上下画面に流し込む
		ReceptionContext recoContext = new ReceptionContext();
		
		TreeData common =  (TreeData)tmpData["common"];
		
		recoContext.deckIndex = common["deck_index"];
		// The context uses the game ID stored in the save, not the field taken from the display
		// option.
		int savedMinigameId = common["minigame_id"];
		int game_status = common["game_status"];
		int game_score = common["game_score"];
		
		//パス引き継ぐ
		recoContext.minigameId = (DEFINE_APP.PANEL_ID)savedMinigameId;
		
		//下画面のミニゲームページに飛ぶ
		if(game_status == 1)//ゲーム開始前ならゲームレディパネル出す
		{
			// Status 1 means the game had not started yet. The scene loads the reception game page
			// with its ready panel, given the context built above.
			MiniGameSceneDisplayOption options = new MiniGameSceneDisplayOption(
				new ReceptionGamePageDisplayOption(recoContext, true)
			);

			AppMgrs.app.LoadLevel(options);
		}
		else//タッチパネルミニゲーム終わってるから結果に飛ぶ
		{
			//中断データから客情報を復元
			GameCommonContext gameCommonContext = new GameCommonContext();
			// Any status other than 1, for example 2, means the touch game already finished. The
			// context is rebuilt from the whole save plus its customer_type.
			gameCommonContext.RestoreReceptionContextData(
				tmpData, (DEFINE_APP.RECEPTION.CUSTOMER)(int)tmpData["customer_type"]
			);
			// The context filled above is no longer used in this branch; the restored one is
			// passed to the result page.
			recoContext = gameCommonContext.receptionContext;
			
			//結果画面を出す
			AppMgrs.page.Next(new ReceptionResultTopPanelDisplayOption(
				recoContext, game_score, null, false, true
			));
		}
		
		//--------------------------------
		//モーダル閉める
		CloseModal();
	}
	
	
	/**
	 * 再開できないとき、その中断データを消す
	 */
	private void FailedRestart()
	{
		//call
		//結果API呼ぶ
		//その後中断を消去する
		CallResultAPI(DeleteBreakData);
	}
	
	
	/**
	 * 中断データを抹消する
	 */
	private void DeleteBreakData()
	{
		//削除
		Cache.kvsBreak.ClearTemporarySaveData((DEFINE_APP.PANEL_ID)minigameId);
		
		//モーダル終わり
		CloseModal();
	}
	
	
	/**
	 * モーダルを閉じる
	 */
	private void CloseModal()
	{
		// Every path through this modal, including quit, failed resume and both resume branches,
		// ends here.
		HideModal();
	}
}
