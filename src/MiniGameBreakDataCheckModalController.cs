/*
 * Asks whether to resume an interrupted mini game session kept in the break-data store.
 * Instantiate binds the quit button (also the device back key) and the resume button, reads the
 * game ID and shows the game's name in the message. Quitting sends a give-up result for the saved
 * training ID, then clears the saved data and closes. Resuming first asks the server check
 * endpoint. An end_flg of 0 goes to Restart, which closes the modal. Any other value takes the
 * same give-up-and-clear path as quitting.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//内部中断チェック
public class MiniGameBreakDataCheckModalController : ModalController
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
		minigameId = this.GetOption<MiniGameBreakDataCheckModalDisplayOption>().minigameId;
		
		//メッセージ出力
		string checkMessage = string.Format(
			"{0}の中断情報があります。\n再開しますか？",
			Cache.mst.minigame[minigameId].name
		);
		// The message names the game looked up by this ID in the master cache.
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
			"training/start/check",
			new Dictionary<object, object>{},
			(serverAccess, result) => 
			{
				AppDataDump.DumpData(result, "TrainingStartCheck");
				AppData action = result["action"];
				// Converted from the response's action section.
				int end_flg = action["end_flg"];
				
				// Only exactly 0 counts as resumable; for example, an end_flg of 1 routes to
				// callbackFailed.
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
	 * 結果API
	 */
	private void CallResultAPI(System.Action callback)
	{
		//中断データ取ってくる
		AppData tmpData = Cache.kvsBreak.GetMiniGameTemporarySaveData(
			(DEFINE_APP.PANEL_ID)minigameId
		);
		// The saved data for this game supplies the training ID that the give-up result must
		// reference.
		AppDataDump.DumpData(tmpData, "CHECK");
		
		TreeData common =  (TreeData)tmpData["common"];
		int training_id = common["training_id"];
		
		//call
		//サーバに送るよ
		string requestPath = "training/result/index";

		// Reports score 0 with give_up_flg 1 for the saved training ID.
		ApiAccess api = new ApiAccess(
			//リザルト
			requestPath,
			new Dictionary<object, object>{
				{"training_id", (int)training_id},
				{"score", 0},
				{"give_up_flg", 1},
			},
			(serverAccess, appData) => 
			{
				//リザルト終わったことにするよー
				if(null != callback)
				{		
					// Runs inside the response handler, so the saved data is cleared and the modal
					// closed only after the server replies.
					callback();
				}		
			}
		);
		
		//アクセス発行
		AppMgrs.access.AccessSet(api);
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
		// Only reads and dumps the saved data before closing.
		AppDataDump.DumpData(tmpData, "CHECK");
		
		TreeData common = (TreeData)tmpData["common"];
		TreeData passiveSkillBonus = (TreeData)common["passive_skill_bonus"];
		TreeData supportInfo = (TreeData)common["support_info"];
		
		//このモーダルを閉じる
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
		// Every path through this modal, including quit, failed resume and resume, ends here.
		HideModal();
	}
}
