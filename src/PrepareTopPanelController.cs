/*
 * Chains the loads needed before play, with each step starting the next from its completion
 * callback. The steps are a one-time download consent modal, a character resource download, a
 * util/blank server call carrying a list of user tables, and a bulk download whose contents depend
 * on tutorial progress. WaitProcessAndNext then waits until no processing remains and moves to the
 * next tutorial page or to home. isFirst is captured in prep, before the consent flag is written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 準備画面スクリプト
/// </summary>
public class PrepareTopPanelController : PanelController 
{
	/// <summary>
	/// 初回フラグ　用
	/// </summary>
	private bool isFirst;

	protected override void ViewActionPrep()
	{
		//ダウンロード確認 利用
		isFirst = !Cache.kvsLocal.isDLCheck;

		AppMgrs.access.ShowLoader (panelDispOpt.baseLoaderType);

		base.ViewActionPrep ();
	}

	protected override void ViewActionWillAppear()
	{
		base.ViewActionWillAppear ();

		CheckDownloadConfirm (() => {
			//キャラ固有データを事前ダウンロード開始　終了の場合はイベント毎
			ResourceDownloadCharaStart ();
		});
	}

	/// <summary>
	/// With consent already stored the callback runs at once; otherwise it runs from the modal's
	/// button, after the flag is persisted.
	/// </summary>
	private void CheckDownloadConfirm( System.Action cb){
		if (Cache.kvsLocal.isDLCheck) 
		{
			cb.Invoke ();
			return;
		}

		AppMgrs.modal.ShowOneBtnModal ("ダウンロード確認", "ゲームに必要なデータをダウンロードします。\n\n※Wi-fi環境でのダウンロードをお勧めします。", () => {
			Cache.kvsLocal.isDLCheck = true;
			cb.Invoke ();
		}, ModalDisplayOption.MODAL_TYPE.SYSTEM);
	}

	//--------------------------------------------------------------------
	// キャラ固有ダウンロード開始
	//--------------------------------------------------------------------
	private void ResourceDownloadCharaStart(){
		ResourceDownLoad resourceDL = new ResourceDownLoad (ResourceDownloadCharaEnd);

		//イベントキャラ固有リソースダウンロードタスクを追加する
		resourceDL.AddCharaLoading();
		
		AppMgrs.access.AccessKeeperSet(resourceDL, panelDispOpt.baseLoaderType, false);
	}
	
	private void ResourceDownloadCharaEnd(AccessKeeper keeper)
	{
		//ローダ消す
		AppMgrs.access.HideLoader (panelDispOpt.baseLoaderType);

		DEFINE_APP.ACCESS.LOADER_TYPE loaderType = isFirst ? DEFINE_APP.ACCESS.LOADER_TYPE.CHARA : panelDispOpt.baseLoaderType;

		ServerAccess api = new ApiAccess("util/blank", null, (_access, _appData) => {
			ResourceDownloadAllStart();
		});

		api.SetUserTableData("user_item,user_card,user_chara,user_chara_voice,user_chara_costume,user_chara_radio,user_story_main_episode,user_story_chara_episode,user_story_event_episode,user_photo");

		AppMgrs.access.AccessSet(api, loaderType);
	}

	private void ResourceDownloadAllStart()
	{
		ResourceDownLoad resourceDL = new ResourceDownLoad (ResourceDownloadAllEnd);

		// ---- 追加条件を入れる ------------------------------------------------
		if (Cache.user.param.tutorialStep <= Cache.mst.GetTutorialStepByKey ("FIRST_MOVIE")) 
		{
			// ムービーの事前ダウンロード リストに追加
			for (int i = 0; i < DEFINE_APP.FILE.FILE_NAME.CRI_USM_MAIN.Length; i++) 
			{
				// Movie files are queued only while the tutorial step is at or before FIRST_MOVIE;
				// the first download below needs FIRST_DL or later.
				resourceDL.AddUsm(DEFINE_APP.FILE.FILE_NAME.CRI_USM_MAIN[i]);
			}
		}

		if (Cache.user.param.tutorialStep >= Cache.mst.GetTutorialStepByKey ("FIRST_DL")) 
		{
			resourceDL.AddFirstDownload ();
		}
		// ----------------------------------------------------------------------
		
		AppMgrs.access.AccessKeeperSet (resourceDL, DEFINE_APP.ACCESS.LOADER_TYPE.CHARA, false);
	}

	private void ResourceDownloadAllEnd(AccessKeeper keeper)
	{
		// Only at exactly the FIRST_DL step is the tutorial blank API called before continuing.
		if (Cache.user.param.tutorialStep == Cache.mst.GetTutorialStepByKey ("FIRST_DL")) 
		{
			AppMgrs.tutorial.ApiTutorialBlank ((_access, _appData) =>
			{
				StartCoroutine (WaitProcessAndNext ());
			});
		} 
		else 
		{
			StartCoroutine (WaitProcessAndNext ());
		}
	}

	private IEnumerator WaitProcessAndNext()
	{
		// アクセス周りは待つようにしないと ちぐはぐになる可能性
		while (IsProcess(
							true // サーバーアクセス返却待ち
					,		true  // 演出待ち
					,		true // 未 使
					)) 
		{
			yield return null;
		}

		if (Cache.user.param.isTutorial) 
		{
			// 「最初から遊ぶ」の場合のタイトルチュートリアル設置
			AppData nextPageParam = AppMgrs.tutorial.GetNextPageParam ();
			if (nextPageParam != null) 
			{
				if (nextPageParam.ContainsKey ("check_minigame_break")) 
				{
					var tutorialStep = System.Array.IndexOf (Cache.mst.tutorialStepIds, Cache.user.param.tutorialStep);
					// Rolls the step back one entry in tutorialStepIds; for ids 10, 20, 30 and a
					// current step of 30, index 2 gives resId 20.
					int resId = Cache.mst.tutorialStepIds [tutorialStep-1];
					Cache.user.param.ForceUpdateTutorialStep (resId);
				}
			}

			// The page transition is paused before control passes to the tutorial's next page.
			AppMgrs.page.pageTransition.Pause();
			AppMgrs.tutorial.NextPage ();
		}
		else 
		{
			AppMgrs.scene.Next( 
				new HomePageDisplayOption(), 
				true
			);
		}
	}
}
