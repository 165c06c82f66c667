/*
 * Static shortcuts to the app's managers. App-wide ones come from AppMonoManager.instance or from
 * each manager's own instance. Per-scene ones are read through the scene set by
 * SetSceneMonoManager, so until that call access, page, bg, modal, sceneMain and sceneGM cannot be
 * used.
 */
using UnityEngine;

/// <summary>
/// アプリケーションで利用するマネージャーにアクセスすることができる
/// キャリアシステムの関係でclassのままにしています
/// </summary>
public static class AppMgrs
{

	public static AppMonoManager app
	{
		get {
			return AppMonoManager.instance;
		}
	}


	//Pushにアクセスするためのもの
	public static FelloPush felloPush
	{
		get {
			// Reads through AppMonoManager.instance, like app, so that instance must exist.
			return AppMonoManager.instance.felloPush;
		}
	}

	/// <summary>
	///シーンマネージャ
	///シーンが切り替わる、もしくは
	///> AppMgrs.SetSceneMonoManager
	///でマネージャーを指定する
	/// </summary>
	public static SceneMonoManager scene
	{
		get;
		private set;
	}

	public static void SetSceneMonoManager ( SceneMonoManager mgr )
	{
		scene = mgr;
		// Switching the scene manager also resets memory through the app manager.
		app.MemoryReset();
	}

	//通信に関するマネージャー
	public static AccessMonoManager access
	{
		get {
			// Resolved on every read, so callers always get the access manager of whichever scene
			// manager is current.
			return scene.accessMgr;
		}
	}

	//シーンの中のページ切り替えに関するもの
	public static PageMonoManager page
	{
		get {
			return scene.pageMgr;
		}
	}

	public static BackGroundMonoManager bg
	{
		get {
			return scene.bgMgr;
		}
	}

	public static ModalMonoManager modal
	{
		get {
			return scene.modalMgr;
		}
	}


	//Threadに関するマネージャー
	public static ThreadMonoManager thread
	{
		get {
			return app.threadMgr;
		}
	}

	//Audioに関するマネージャー
	public static AppAudioManager audio
	{
		get {
			return app.appAudioMgr;
		}
	}

	public static AppCriAtom criAtom
	{
		get {
			return app.appCriAtom;
		}
	}

	//Cacheに関するマネージャー
	public static CacheFileMonoManager fileCache
	{
		get {
			return app.cacheFileMgr;
		}
	}

	public static FileManager file
	{
		get {
			return FileManager.instance;
		}
	}

	//CPKファイルに関するもの
	public static CriFileManager fileCri
	{
		get {
			return app.criFileMgr;
		}
	}

	//UnityAssetBundleファイルに関するもの
	public static AssetBundleManager assetBundle
	{
		get {
			return AssetBundleManager.instance;
		}
	}


	//画像表示に関するもの
	public static AppScreenManager screen
	{
		get {
			return AppScreenManager.instance;
		}
	}

	public static MainSceneMonoManager sceneMain
	{
		get {
			// Explicit cast, so it throws InvalidCastException if the current scene manager is not
			// a MainSceneMonoManager; sceneGM does the same for MiniGameSceneMonoManager.
			return ( MainSceneMonoManager )scene;
		}
	}

	public static MiniGameSceneMonoManager sceneGM
	{
		get {
			return ( MiniGameSceneMonoManager )scene;
		}
	}

	public static AppVoiceManager voice
	{
		get {
			return AppVoiceManager.instance;
		}
	}

	public static BadgeManager badge
	{
		get {
			return BadgeManager.instance;
		}
	}

	//階層引数付き画面スタック
	public static AppStackManager stack
	{
		get {
			return AppStackManager.instance;
		}
	}

	public static TutorialManager tutorial
	{
		get {
			return TutorialManager.instance;
		}
	}
	
	public static NoticeManager notice
	{
		get {
			return NoticeManager.instance;
		}
	}
}
