/*
 * Scene-level MonoBehaviour that ties the scene's managers together. Init clears the bundle
 * download cache, registers this instance with AppMgrs and starts a coroutine. If the database
 * download has finished, the coroutine waits for the resource preload, caches the scene's asset
 * bundle contents and then opens the first page from the scene option. Header and footer
 * controllers are created on first access and navigation calls go to AppMgrs.page. Modals run
 * inside a process counter, Update polls hardware keys, and pausing the app schedules local
 * notifications.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lanbeno;


public class SceneMonoManager : PrefabBehaviour {
	
	public static int loopCount = 0;

	#region 各マネージャ

	public AccessMonoManager accessMgr;
	public PageMonoManager pageMgr;
	public ModalMonoManager modalMgr;
	public BackGroundMonoManager bgMgr;
	public LocalNotificationManager localNoticeMgr;

	#endregion

	#region ヘッダー

	[Header("HEADER")]
	[SerializeField] private GameObject	headerPrefab;
	[SerializeField] private Transform	headerParent;
	private HeaderController _headerCtrl;
	/// <summary>
	/// The first read instantiates the header prefab under headerParent, and it does so again
	/// whenever the cached controller has been destroyed, since Unity reports destroyed objects as
	/// null; footerCtrl works the same way.
	/// </summary>
	public HeaderController headerCtrl {
		get {
			if (this._headerCtrl == null) {
				GameObject instance = Instantiate(this.headerPrefab, this.headerParent);
				this._headerCtrl = instance.GetComponent<HeaderController>();
			}
			return this._headerCtrl;
		}
	}

	#endregion

	#region フッター
	
	[Header("FOOTER")]
	[SerializeField] private GameObject footerPrefab;
	[SerializeField] private Transform footerParent;
	private FooterController _footerCtrl;
	public FooterController footerCtrl {
		get {
			if (this._footerCtrl == null) {
				GameObject instance = Instantiate(this.footerPrefab, this.footerParent);
				this._footerCtrl = instance.GetComponent<FooterController>();
			}
			return this._footerCtrl;
		}
	}
	
	#endregion

	#region パネルエリア
	[SerializeField] private GameObject _objTouchBlock;
	public GameObject objTouchBlock {
		get { return this._objTouchBlock; }
	}
	[SerializeField] private Transform _wrapFront;
	public Transform wrapFront {
		get { return this._wrapFront; }
	}
	[SerializeField] private Camera _cameraFront;
	public Camera cameraFront {
		get { return this._cameraFront; }
	}
	[SerializeField] private Transform _wrapOther;
	public Transform wrapOther {
		get { return this._wrapOther; }
	}
	[SerializeField] private Transform _parentOther;
	public Transform parentOther {
		get { return this._parentOther; }
	}
	[SerializeField] private Transform _parentFront;
	public Transform parentFront {
		get { return this._parentFront; }
	}
	#endregion

	private bool isError;
	/// <summary>
	/// Sets a flag that StartSceneActionIE reads after the preload; once it is set the coroutine
	/// skips caching bundle contents, and nothing in this class clears it.
	/// </summary>
	public void SetError()
	{
		isError = true;
	}

	public virtual void Init(SceneDisplayOption sceneDispOpt) {

		// Clears Unity's cached asset bundle downloads, then registers this instance so AppMgrs
		// refers to it before any scene action starts.
		Caching.CleanCache();
		AppMgrs.SetSceneMonoManager(this);

		// fpsを高fpsに変更する
		Application.targetFrameRate = Util.GetHighSpecFrameRate();
		
		AppDebug.Log(DEFINE_APP.FILE.TEMP_PATH, "Develop");
		DebugLogic.Awake();

		//  Scene内で動くアクションを開始する
		StartCoroutine(StartSceneActionIE());
	}

	/// <summary>
	/// Shows the front wrapper when the header is visible, the footer is active, or the page
	/// transition is tweening or open, and hides it otherwise; reading headerCtrl and footerCtrl
	/// here instantiates them if needed.
	/// </summary>
	public void CheckFrontActive( bool isForceActive = false )
	{
		if( isForceActive )
		{
			UtilComponent.SetActive( AppMgrs.scene.wrapFront, true );
			return;
		}

		bool headerActive = this.headerCtrl.currentHeader != null && this.headerCtrl.currentHeader.gameObject.activeSelf;
		bool footerActive = this.footerCtrl.gameObject.activeSelf;
		bool tweenActive = this.pageMgr.pageTransition.isTween || this.pageMgr.pageTransition.status == TransitionComponent.Status.OPENED ;
		bool isActive = (headerActive || footerActive || tweenActive);
		UtilComponent.SetActive( this.wrapFront, isActive );
	}

	#region シーン関連

	/** Sceneごとのアクション */
	private IEnumerator StartSceneActionIE() {

		//  リソースを確認してあったら
		if (Cache.isDbDownloadEnd) {
			//  事前ダウンロードを行ってもらう。
			ResourcePreLoad(true);
			// Polls once per frame until the preload finishes, so the steps below run only after
			// it is done.
			while (this.preDownLoad.IsDoing()) {
				yield return null;
			}
			
			Cache.kvsLocal.SaveMd5Value();

			//	エラーがあったら、走らない
			if (this.isError == true)
			{
				// On error the first page is still opened, but no bundle contents are cached.
				StartSceneAction();
				yield break;
			}			
			//  ダウンロードしてきたAssetBundleからキャッシュに保存する
			foreach (string resourcePath in AppMgrs.app.currentSceneDispOpt.needAssetBundlePath) {
				// For each bundle path the current scene option needs, takes the bundle from the
				// cache and asks the asset bundle manager to load every asset in it into the
				// scene-level cache.
				AssetBundle assetBundle = Cache.GetUnityObject<AssetBundle>(resourcePath);
				string[] assetNames = assetBundle.GetAllAssetNames();
				AppMgrs.assetBundle.Load<UnityEngine.Object>(resourcePath, assetNames, (loadObjects) => {
					Cache.AddUnityObjects(loadObjects, Cache.CACHE_TYPE.SCENE);					
				}, null, false, Cache.CACHE_TYPE.SCENE);
			}
		}

		// Also reached directly when the database download has not finished, which skips the
		// preload.
		StartSceneAction();
	}

	/** アクションを開始する */
	protected void StartSceneAction() {

		// 最初に起動するパネルを開く
		if (this.GetOption<SceneDisplayOption>().pageDispOpt != null) {
			this.Next(this.GetOption<SceneDisplayOption>().pageDispOpt);
		}
	}

	#endregion
	
	#region 更新関連

	void Update() {
		// 端末系のイベント処理
		this.CheckEventCode();
		
		AppMgrs.notice?.UpdateCheckNotice();
	}

	#endregion

	#region ページ関連

	/// <summary>
	/// This method, the other Next overloads, NextMulti and BackPanel only pass their arguments on
	/// to AppMgrs.page.
	/// </summary>
	public void Next( AppData pageParam )
	{
		AppMgrs.page.Next(pageParam);
	}
	
	public void Next(DEFINE_APP.PAGE_ID pageId, string pageParam, DEFINE_APP.PANEL_ID panelId, string panelParam, bool isFade = true) {
		AppMgrs.page.Next(pageId, pageParam, panelId, panelParam, isFade);
	}

	public void Next(DEFINE_APP.PANEL_ID panelId, string panelParam, bool isTransition = true) {
		AppMgrs.page.Next(panelId, panelParam, isTransition);
	}

	public void Next(PageDisplayOption pageDispOpt, bool isFade = true) {
		AppMgrs.page.Next(pageDispOpt, isFade);
	}

	public void Next(PanelDisplayOption panelDispOpt) {
		AppMgrs.page.Next(panelDispOpt);
	}

	public void Next(PageDisplayOption pageDispOpt, PanelDisplayOption panelDispOpt, bool isFade = true) {
		AppMgrs.page.Next(pageDispOpt, panelDispOpt, isFade);
	}
	public void NextMulti(PageDisplayOption pageDispOpt, PanelDisplayOption[] panelDispOptList, bool isFade = true) {
		AppMgrs.page.NextMulti(pageDispOpt, panelDispOptList, isFade);
	}
	
	public void BackPanel(DEFINE_APP.PANEL_ID panelId = DEFINE_APP.PANEL_ID.NONE) {
		AppMgrs.page.BackPanel(panelId);
	}

	#endregion

	#region モーダル関連

	public void ShowModal(ModalDisplayOption modalDispOpt) {
		this.StartCoroutine(ShowModalCoroutine(modalDispOpt));
	}
	
	private IEnumerator ShowModalCoroutine(ModalDisplayOption modalDispOpt) {
		// The process counter is raised before the modal starts and lowered only after the modal
		// manager's ShowModal coroutine completes.
		this.ProcessIncrement();
		yield return StartCoroutine(this.modalMgr.ShowModal(modalDispOpt));
		this.ProcessDecrement();
	}

	public void HideModal(ModalController modalController, Action cb = null) {
		// While the app error manager is processing, the call returns without hiding anything and
		// without invoking cb; HideModalAll behaves the same way.
		if (AppMgrs.app.appErrorMgr.isProcess) { return; }
		modalMgr.HideModal(modalController, cb);
	}
	public void HideModalAll(Action cb = null) {
		if (AppMgrs.app.appErrorMgr.isProcess) { return; }
		modalMgr.HideModalAll(cb);
	}

	#endregion
	
	#region 端末イベント関連

	private void CheckEventCode() {
		// GetKeyUp fires once, on the frame the key is released.
		if (Input.GetKeyUp (KeyCode.Home)) {
			this.PushHomeKey();
		}
		if (Input.GetKeyUp (KeyCode.Menu)) {
			this.PushMenuKey();
		}
		if (Input.GetKeyUp (KeyCode.Escape)) {
			this.PushEscapeKey();
		}
	}

	/** 	Homeキー 	*/
	protected virtual void PushHomeKey() {
	}
	/** 	Menuキー	*/
	protected virtual void PushMenuKey() {
	}
	/** 	Escキー		*/
	protected void PushEscapeKey() {

		// 未ログイン/チュートリアル中はバック処理を動かさない
		if (!Cache.user.isLogined) { return; }
		if (Cache.user.param.isTutorial) { return; }
		
		// モーダルが開いていたら閉じてOK終了
		if ((null != AppMgrs.modal) && AppMgrs.modal.BackModal()) { return; }

		// 現在のパネルに戻る処理を行う
		AppMgrs.page.OnBackPanel();
	}

	public void OnBackPanel() {
		AppMgrs.page.OnBackPanel();
	}

	// アプリケーションの一時停止及び再開を実行すると呼ばれる
	protected virtual void OnApplicationPause(bool pause) {

		// Unity passes true when the app is paused and false when it resumes.
		SetNotification(pause);
	}

	private void SetNotification(bool pause) {
		// Logged-out users get no change. Resuming resets local notifications. Pausing schedules
		// them only outside the tutorial: id 1 when isNoticeStamina is on and stamina is still
		// recovering, and id 2 when isNoticeDairy is on.
		if (!Cache.user.isLogined) { return; }

		if (!pause) {
			localNoticeMgr.ResetLocalNotification();
			return;
		}

		// 通知：定時の通知
		DateTime dateTime = DateTime.MinValue;
		DateTime nextDt = DateTime.MinValue;
		if (!Cache.user.param.isTutorial) {
			// スタミナ設定がオンの場合
			if (Cache.kvsOption.isNoticeStamina) {
				// 回復待ちなら
				if(Cache.user.param.staminaLimit.TotalSeconds > 0)
				{
					dateTime = Cache.user.param.staminaMaxDate;
					int notificationId = 1;
					string displayMessage = "スタミナが全回復しました！";
					string messageTitle = "カクプリ";
					string reminderMessage = displayMessage;
					localNoticeMgr.SetLocalNotification(notificationId, dateTime, displayMessage, messageTitle, reminderMessage, 1);
				}

			}


			// 日記の設定がオンの場合
			if (Cache.kvsOption.isNoticeDairy) {
				nextDt = MST_CONFIG.NEXT_RESET_DAY;
				int notificationId = 2;
				string displayMessage = "昨日の売上が確定しました";
				string messageTitle = "カクプリ";
				string reminderMessage = displayMessage;
				localNoticeMgr.SetLocalNotification(notificationId, nextDt, displayMessage, messageTitle, reminderMessage, 1);
			}
		}
	}

	#endregion

	public void ScreenInit() {
		AppMgrs.app.ScreenInit();
	}
}
