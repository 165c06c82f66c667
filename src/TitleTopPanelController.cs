/*
 * Runs the title screen. Prep resets the UUID, queues the random voice file if present, hides the
 * appearing elements and starts a pre-login. Instantiation wires the buttons and keeps the start
 * button disabled until the pre-login callback enables it and shows the tap image. AnimLogoPreped
 * plays the title voice and reveals the elements. Tapping start is ignored while pre-login or
 * other processing is pending; otherwise it logs in if needed, then loads the main scene, skipping
 * the tutorial in debug when asked. Other buttons delete the cache and reboot, or open take-over,
 * support or the movie page.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// タイトル画面スクリプト
/// </summary>
public class TitleTopPanelController : PanelController 
{
	[SerializeField] private DoTweenGroup titleAppearTween;

	[SerializeField]private GameObject tapBtnWrap;

	[SerializeField] RectTransform trsTapStart;

	[SerializeField] UnityEngine.UI.Text txtUserID;

	[SerializeField] UnityEngine.UI.Text txtVer;
	[SerializeField] ButtonComponent btnCacheDelete;
	[SerializeField] ButtonComponent btnGoMainScene;

	[SerializeField] ButtonComponent btnDebugMenu;
	[SerializeField] ButtonComponent btnTakeOver;

	[SerializeField] ButtonComponent btnSupport;

	[SerializeField] ButtonComponent btnMovie;

	/// <summary>
	/// ランダム音声フォルダ存在有無
	/// </summary>
	private bool isRandom;

	protected override void ViewActionPrep()
	{
		//UUIDを初期化 // AppMgrsの前に行うこと
		UserDataPack.InitNewUuid();

		//ランダム音声は最初に初期化しちゃう
        
		//ランダム音声はなくてもいいっちゃいい
		//ロゴを変える前に必ずこの音声を出すので
		//アセットバンドル名は決定してしまうが、このAcbAssetを参照しないように書けば可能
		//アセットバンドルがあるかどうかだけで判定可能

		// 0.9.0 ランダム音声あるかどうかも事前チェックに追加。フォルダは一時キャッシュなので、まとめなくてもいいかなと。
		if(System.IO.File.Exists
			(DEFINE_APP.FILE.TEMP_PATH + DEFINE_APP.FILE.GetFilePath (DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB, "v_splash.acb", false)))
		{
			// isRandom records that the file exists, so AnimLogoPreped keeps the stored voice
			// character instead of forcing 1.
			preDownLoad.AddAcb ("v_splash.acb", AppCriAtom.BIND_TYPE.TEMP, true);
			isRandom = true;
		}

		SetActiveElements(false);

		// ViewPreped is called directly here, before PreLogin starts, rather than through
		// base.ViewActionPrep.
		ViewPreped();

		//プレログイン処理呼ぶ
		PreLogin ();
	}

	protected override void ViewActionInstantiate()
	{
		btnCacheDelete.BtnInit (OnCacheDeleteButton);
		btnTakeOver.BtnInit (OnTakeOverButton);
		btnSupport.BtnInit (OnSupportButton);
		btnMovie.BtnInit (OnMovieButton);

		// タップ開始の位置設定
		SetTapScreenPosition ();

		//ゲーム開始ボタン
		btnGoMainScene.BtnInit (OnGoMainSceneButton);
		// Stays disabled until the pre-login callback enables it, so a tap cannot start the game
		// before pre-login returns.
		btnGoMainScene.enabled = false;

		//タップボタン非表示に変更
		UtilComponent.SetActive(trsTapStart, false);

		//デバッグメニュー起動ボタン追加
		UtilComponent.SetActive(btnDebugMenu, false);


		// Unloads the room resources cache only when it holds at least one entry.
		if (RoomResourcesCache.instance.count >= 1) 
		{
			RoomResourcesCache.instance.Unload (true);
		}
			
		base.ViewActionInstantiate();
	}

	void SetTapScreenPosition(){
		Vector2 manualSize = AppMgrs.screen.manualSize;
		// The tap prompt sits at one fifth of the manual screen height, e.g. 1136 gives 227.2; x
		// is left unchanged.
		float higt = manualSize.y /5;

		trsTapStart.anchoredPosition = new Vector2 (trsTapStart.anchoredPosition.x, higt);
	}

	private void SetActiveElements(bool isActive)
	{
		//表示するエレメントリストを取得
		for (int i = 0; i < titleAppearTween.appearElementList.Count; i++)
		{
			UtilComponent.SetActive (titleAppearTween.appearElementList [i].target, isActive);
		}
	}

	public void AnimLogoPreped()
	{
		// 初回ランダムボイスフォルダがない場合のみ再生
		if (!isRandom) 
		{
			Cache.user.SetRandomVoiceCharaID (1);
		}

		// アニメが始まりそう、という段階で鳴らす
		if (!AppMgrs.audio.sourceVoice.isPlaying) 
		{
			// Only plays when no voice is already playing, so it never cuts one off; with
			// character 1 the cue is v_splash_001_01.
			AppMgrs.audio.PlayVoice ("v_splash_" + Cache.user.GetRandomVoiceCharaID ().ToString ("D3") + "_01");
		}

		SetUserDataView ();

		SetActiveElements (true);

		titleAppearTween.SetActive (isActive:true);
	}

	private void SetUserDataView()
	{
		// A userId of "-1" is treated as not logged in. The ID text and the take-over, support and
		// movie buttons need a login, and the movie button also needs the tutorial finished.
		bool isLogined = Cache.user.param.userId != "-1";

		UtilComponent.SetLabel (txtVer, "Ver." + DEFINE_APP.APPLICATION.VERSION);

		UtilComponent.SetActive(txtVer, true);

		UtilComponent.SetActive(btnCacheDelete, true);

		// 起動時のユーザをいれておく。
		UtilComponent.SetActive(txtUserID, isLogined);
		UtilComponent.SetActive(btnTakeOver, isLogined);
		UtilComponent.SetActive(btnSupport, isLogined);

		//チュートリアル中は アクティブにできない.
		UtilComponent.SetActive(btnMovie, isLogined && !Cache.user.param.isTutorial);

		if (isLogined) 
		{
			UtilComponent.SetLabel(txtUserID, "ID:" + Cache.user.param.gameId);
		}
	}

	/// <summary>
	/// Non-null while the pre-login request is pending; the start handler returns early in that
	/// case, and the callback clears it.
	/// </summary>
	LoginAccess loginAccess;
	
	private void PreLogin()
	{
		//プレログイン
		loginAccess = LoginAccess.PreLogin
		( 
			(bool _isSuccess) => 
			{
				//プレログイン終了したので、タップ周りを表示する
				btnGoMainScene.enabled = true;

				//タップ画像を表示
				UtilComponent.SetActive(trsTapStart, true);
				
				//通信終了
				loginAccess = null;

				// Refreshes the labels and buttons so they reflect the user data as it stands
				// after pre-login.
				SetUserDataView ();
			}
		);
	}

	/// <summary>
	/// 最初に読み込まれたユーザ情報でログイン　もしくは初回ログイン
	/// </summary>
	protected void OnGoMainSceneButton()
	{
		//二回うんにゃら（ダブルアップ
		if(loginAccess != null)
		{
			return;
		}

		// Also ignored while the app reports processing in progress.
		if(AppMgrs.app.IsProcess(true, true, true))
		{
			return;
		}

		// 0.9.0 タップ音追加
		AppMgrs.audio.PlaySe ("se_title");

		if (Cache.user.isLogined) 
		{
			GotoNext();
		} 
		else 
		{
			LoginAccess.Login (
				(bool _isSuccess) => {
					// Only a successful login continues; on failure the title stays as it is.
					if(_isSuccess){ GotoNext(); }
				},
				DEFINE_APP.ACCESS.LOADER_TYPE.Normal
			);
		}
	}


	private void GotoNext()
	{
		//デバッグ時、必要に応じてチュートリアルをスキップさせる
		if (AppMgrs.tutorial.isTutorial && AppMgrs.tutorial.isDebugSkipTutorial) 
		{
			// In debug, with skipping enabled, the tutorial is skipped first and GoNextPanel runs
			// from its callback.
			AppMgrs.tutorial.SkipTutorial (GoNextPanel);
			return;
		}

		GoNextPanel ();
	}

	private void GoNextPanel()
	{
		MainSceneDisplayOption mainSceneDO = null;

		mainSceneDO = new MainSceneDisplayOption(null);
		
		AppMgrs.app.LoadLevel (mainSceneDO);
	}

	protected void OnCacheDeleteButton()
	{
		ModalDisplayOption mdo = new ModalDisplayOption (
			"Prefabs/Modal/Common/TwoBtnModal");
		
		mdo.option ["title"] = "キャッシュ削除選択";
		mdo.option ["message"] = "キャッシュを削除しますか";
		
		mdo.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{
			{BTN_TYPE.DONE, new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, DeleteCache, true)},
			{BTN_TYPE.CANCEL, new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) => 
				{

				}, true)},
		};
		
		AppMgrs.scene.ShowModal (mdo);
	}

	void DeleteCache(ModalDisplayOption mdo)
	{
		// CacheManager側で、無視リストを作成するように変えました。
		UtilFile.DirDelete(DEFINE_APP.FILE.TEMP_PATH, DEFINE_APP.FILE.DELETE_CACHE_IGNORE_DIR);
		
		// Order matters: temp files are deleted except those under DELETE_CACHE_IGNORE_DIR, the
		// file manager is reset, then the app reboots to the splash.
		AppMgrs.file.ResetFileManager();

		AppMgrs.app.RebootSplash();
	}

	private void OnTakeOverButton()
	{
		AppMgrs.scene.Next(new TakeOverTopPanelDisplayOption ());
	}

	void ForceRebootModal(ModalDisplayOption mdo)
	{
		mdo = new ModalDisplayOption (
			"Prefabs/Modal/Common/OneBtnModal");

		mdo.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{
			{BTN_TYPE.DONE, new ModalBtnOption("決定", DEFINE_APP.SE_ID.DONE, ForceRebootModal, true)},
			{BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, ForceRebootModal, true)},
		};
		mdo.option ["title"] = "再起動";
		mdo.option ["message"] = "アプリを再起動してください。";

		AppMgrs.scene.ShowModal (mdo);
	}

	private void OnSupportButton()
	{
		AppMgrs.scene.Next (new SupportTopPanelDisplayOption ());
	}

	private void OnMovieButton()
	{
		AppMgrs.scene.Next( 
			new MoviePlayPageDisplayOption(), 
			true
		);
	}

	void OnShowDebugModal()
	{
		ModalDisplayOption mdo = new ModalDisplayOption (
			"Prefabs/Modal/Debug/DebugTopModal");
		
		mdo.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{
			{BTN_TYPE.DONE, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, (ModalDisplayOption opt) => {

				}, true)},
			{BTN_TYPE.CANCEL, new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) => {

				}, true)},
		};
		
		AppMgrs.scene.ShowModal (mdo);
	}
}
