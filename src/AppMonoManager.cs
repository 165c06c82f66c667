/*
 * Persistent singleton that boots the app and drives every scene change. Awake keeps the first
 * instance across scene loads and destroys later copies. Init waits for the file manager, then
 * shows the startup scene. LoadLevel runs a guarded coroutine that covers the screen, loads an
 * intermediate "Loading" scene and then the target scene, and initialises it. The class also sets
 * audio volumes by scene kind, holds a start page and panel pair that CheckStartDisplayOption
 * consumes after a reboot, defers memory cleanup requests to LateUpdate, and routes master-data
 * transitions either to in-app pages or to a confirmed web page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class AppMonoManager : ContentsBehaviour {
	public AppAudioManager appAudioMgr;
	public AppCriAtom appCriAtom;

	public CriFileManager criFileMgr;
	public AppErrorMonoManager appErrorMgr;
	public ThreadMonoManager threadMgr;
	public CacheFileMonoManager cacheFileMgr;
	public GestureCusom gestureCustom;
	public FelloPush felloPush;
	public GameObject wrapTransition;
	public TransitionComponent transition;

	/// <summary>
	/// Pending cleanup requests, set by the Memory* methods and consumed in the next LateUpdate, so
	/// several requests in one frame still cause only one call of each cleanup.
	/// </summary>
	private bool memoryCleanCache = false;
	private bool memoryUnloadUnusedAssets = false;
	private bool memoryGCCollect = false;

	public static AppMonoManager instance;
	[HideInInspector] public string loadSceneName = string.Empty;

	private AppMonoManager ()
	{
		ResetStartDisplayOption();
	}

	public PageDisplayOption startPageDispOpt {
		get;
		private set;
	} = null;
	public PanelDisplayOption startPanelDispOpt {
		get;
		private set;
	} = null;
	public SceneDisplayOption currentSceneDispOpt {
		get;
		private set;
	} = null;

	public override void Awake()
	{
		// A later copy destroys itself before touching instance, so the first object stays the
		// singleton and keeps its coroutines.
		if(instance != null){
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);

		if(instance == null){
			instance = this;
		}
		StartCoroutine(Init());
		base.Awake();
	}
	private IEnumerator Init()
	{
		//一番最初にファイルサーバーを取得しておく
		StartCoroutine(AppMgrs.file.InitIE());
		// The loop ends only when isReady is true, so a failed init is seen here only if isReady
		// is also set; isError then stops startup without loading any scene.
		while(!AppMgrs.file.isReady){yield return null;}

		if(AppMgrs.file.isError){
			AppDebug.LogError("FileManager InitIE Error", "Develop");
			yield break;
		}

		SceneInit(new StartupSceneDisplayOption());
	}
	public DEFINE_APP.SCENE.TYPE currentLevel {
		get;
		private set;
	}
	public void SceneInit(SceneDisplayOption sceneDispOpt)
	{
		currentSceneDispOpt = sceneDispOpt;
		// ViewWillAppear runs on the loaded scene manager before Init receives the same option.
		SceneMonoManager sceneMM = PrefabBehaviour.Load<SceneMonoManager>(currentSceneDispOpt, null); 
		sceneMM.ViewWillAppear();
		sceneMM.Init(currentSceneDispOpt);
	}

	public void ChangeSceneAudioVolume()
	{
		// Example: when the current option is a MiniGameSceneDisplayOption, BGM, SE and voice take
		// gameBgmVolume, gameSeVolume and gameVoiceVolume; any other option, or null, uses the
		// normal volumes.
		ChangeSceneAudioVolume(currentSceneDispOpt is MiniGameSceneDisplayOption);
	}

	public void ChangeSceneAudioVolume(bool isGame)
	{
		AppMgrs.audio.sourceBgm.volume   = isGame ? Cache.kvsOption.gameBgmVolume : Cache.kvsOption.bgmVolume; 
		AppMgrs.audio.sourceSe.volume    = isGame ? Cache.kvsOption.gameSeVolume : Cache.kvsOption.seVolume;
		AppMgrs.audio.sourceVoice.volume = isGame ? Cache.kvsOption.gameVoiceVolume : Cache.kvsOption.voiceVolume;
	}

	public void LoadLevel(SceneDisplayOption sceneDispOpt, bool isResetCache = false)
	{
		// Calls made while a load is running are dropped, not queued; the counter raised here is
		// lowered only near the end of LoadNext.
		if(isProcess == true){return;}
		ProcessIncrement();

		// With isResetCache (reboots) the whole app cache is cleared; otherwise the code switches
		// to the scene-type cache and resets it.
		if(isResetCache){
			Cache.ResetAppCache();
		}
		else{
			Cache.SwitchCache(Cache.CACHE_TYPE.SCENE);
			Cache.ResetCache(Cache.CACHE_TYPE.SCENE);
		}

		AppMgrs.access.CancelAll();
		StartCoroutine(LoadNext(sceneDispOpt));
	}
	private IEnumerator LoadNext(SceneDisplayOption sceneDispOpt)
	{
		UtilComponent.SetActive(wrapTransition, true);
		// The screen is fully covered before the scene is swapped to "Loading", so the unloading
		// is hidden behind the transition.
		yield return StartCoroutine(transition.OpenIE());
		SceneManager.LoadScene("Loading");

		// If the file manager is not ready, it is initialised again and awaited before any scene
		// resources are requested.
		if(AppMgrs.file.isReady == false){
			StartCoroutine(AppMgrs.file.InitIE());
			while(AppMgrs.file.isReady == false){yield return null;}
		}

		// Resources for the option finish loading before the scene it names is loaded
		// asynchronously; isDone is polled once per frame.
		yield return StartCoroutine(sceneDispOpt.LoadSceneResource());
		AsyncOperation async = SceneManager.LoadSceneAsync(sceneDispOpt.loadSceneName);
		while(async.isDone == false){yield return null;}

		// The transition closes only once the new scene's page manager is idle. The process
		// counter drops only after the close tween ends, so LoadLevel stays blocked until the
		// screen is uncovered.
		SceneInit(sceneDispOpt);
		while(AppMgrs.scene.pageMgr.isProcess){yield return null;}
		transition.Close();
		while(transition.isTween){yield return null;}

		ProcessDecrement();
		UtilComponent.SetActive(wrapTransition, false);
	}
	/// <summary>
	/// Reloads to the title page with the whole app cache reset; RebootSplash does the same with
	/// the splash page.
	/// </summary>
	public void Reboot(){
		//再起動
		LoadLevel(new MainSceneDisplayOption(new TitlePageDisplayOption()), true);
	}
	public void RebootSplash(){
		LoadLevel(new MainSceneDisplayOption(new SplashPageDisplayOption()), true);
	}
	/// <summary>
	/// The pair is stored on this persistent object across the reboot and is consumed once by
	/// CheckStartDisplayOption.
	/// </summary>
	public void RestartDisplayOption(PageDisplayOption startPageDispOpt, PanelDisplayOption startPanelDispOpt){
		this.startPageDispOpt  = startPageDispOpt;
		this.startPanelDispOpt = startPanelDispOpt;

		Reboot();
	}
	public void OpneURL(string url){
		Application.OpenURL(url);
	}

	/// <summary>
	/// Navigates and returns true only when both page and panel are set, then clears them so the
	/// jump happens once; with only one set, nothing changes and false is returned.
	/// </summary>
	public bool CheckStartDisplayOption()
	{
		if(startPageDispOpt != null && startPanelDispOpt != null){
			AppMgrs.scene.Next(startPageDispOpt, startPanelDispOpt);
			ResetStartDisplayOption();
			return true;
		}
		return false;
	}
	private void ResetStartDisplayOption()
	{
		startPageDispOpt  = null;
		startPanelDispOpt = null;
	}

	public void ScreenInit(){
		gestureCustom.Setting();
	}
	public void DeleteCacheFile(){
		StartCoroutine(AppMgrs.fileCache.DeleteStartIE());
	}
	private void LateUpdate(){
		MemoryResetCheck();
	}

	/// <summary>
	/// The cleanups run in a fixed order: Unity's download cache first, then unused assets, then a
	/// forced garbage collection.
	/// </summary>
	private void MemoryResetCheck()
	{
		if(memoryCleanCache){
			memoryCleanCache = false;
			Caching.CleanCache();
		}
		if(memoryUnloadUnusedAssets){
			memoryUnloadUnusedAssets = false;
			Resources.UnloadUnusedAssets();
		}
		if(memoryGCCollect){
			memoryGCCollect = false;
			GC.Collect();
		}
	}
	public void MemoryReset(){
		memoryCleanCache = true;
		memoryUnloadUnusedAssets = true;
		memoryGCCollect = true;
	}
	public void MemoryCleanCache(){
		memoryCleanCache = true;
	}
	public void MemoryUnloadUnusedAssets(){
		memoryUnloadUnusedAssets = true;
	}
	public void MemoryGCCollect(){
		memoryGCCollect = true;
	}

	/// <summary>
	/// Looks up the master transition record by id and uses the default isAccess.
	/// </summary>
	public void Transition(int transitionId){
		//遷移制御に関して、こちらに集約
		Transition(Cache.mst.frontTransition[transitionId]);
	}
	public void Transition(MstFrontTransitionData transitionData, bool isAccess = true){
		// A null record is ignored, and transition types with no case fall through and do nothing.
		if(transitionData == null){return;}

		switch(transitionData.transitionType){
		case DEFINE_APP.TRANSITION_TYPE.APP_PAGE:
			AppMgrs.modal.HideModalAll();
			AppMgrs.scene.Next(transitionData.pageParam);
			break;
		case DEFINE_APP.TRANSITION_TYPE.WEB_PAGE:
			//オープンの確認モーダルを表示する
			//必要なパラメータ
			//遷移Id、URL,遷移名
			Action doneCallback = ()=>{
				var param = new Dictionary<object, object>() { { "transition_id", transitionData.transitionID} };

				Access access = new ApiAccess(
					"mission/transition/index",
					param,
					(_access, _data) =>
					{
						Application.OpenURL(transitionData.webUrl);
					}
				);
				AppMgrs.access.AccessSet(access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
			};
			OpenUrl(transitionData.webUrl, transitionData.webTitle, doneCallback);
			break;
		}
	}
	/// <summary>
	/// Shows a yes/no modal with the title in the message. "はい" runs doneCallback if one is given,
	/// otherwise it opens url directly; "いいえ" hides the modal.
	/// </summary>
	public void OpenUrl(string url, string title, Action doneCallback = null)
	{
        var alertDO = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
        alertDO.option["title"]   = "WEB遷移";
        alertDO.option["message"] = string.Format("{0}に遷移します。\nよろしいですか？", title);

        alertDO.action = new Dictionary<BTN_TYPE, ModalBtnOption>{
			{ BTN_TYPE.DONE, new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption opt) => {
				if(doneCallback != null){
					doneCallback();
				}
				else{
					Application.OpenURL(url);
				}
			}) },
			{ BTN_TYPE.CANCEL, new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) => alertDO.HideModal()) },
		};
		AppMgrs.scene.ShowModal(alertDO);
	}
}
