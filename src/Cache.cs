/*
 * Holds static shortcuts to the app's data singletons and three tiers of temporary asset caches:
 * scene, page and panel. Each tier is a two-slot array, and an id that flips between 0 and 1 picks
 * its current slot. Lookups go through cacheList, which searches the current panel, page and scene
 * slots in that order and stops at the first hit, while additions go to one chosen tier, the panel
 * by default. Switching a tier flips its id, puts a fresh CacheTmp in the new slot and also
 * switches each tier below it. The previous slot stays filled until a ResetCache call clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Cache
/// </summary>
public static class Cache
{
	/// <summary>
	/// The slot the current id does not point to holds the previous cache until ResetCache clears
	/// it and sets it to null.
	/// </summary>
	static CacheTmp[] cacheTmpScene = new CacheTmp[2];
	static CacheTmp[] cacheTmpPage  = new CacheTmp[2];
	static CacheTmp[] cacheTmpPanel = new CacheTmp[2];

	/// <summary>
	/// Each id starts at 0 and is toggled with ^= 1, so it is 0 or 1 at all times.
	/// </summary>
	static int currentSceneCacheId = 0;
	static int currentPageCacheId  = 0;
	static int currentPanelCacheId = 0;

	/// <summary>
	/// Built lazily by cacheList and set back to null whenever a panel switch or a full reset
	/// happens, so the next read sees the current slots.
	/// </summary>
	static List<CacheTmp> _cacheList;

	static public List<CacheTmp> cacheList
	{
		get
		{
			if(_cacheList != null) return _cacheList;
			
			// Order matters here: the panel is searched before the page and the scene, so a key
			// present in several tiers resolves to the panel entry.
			var list = new List<CacheTmp>();
			list.Add(cacheTmpPanel[currentPanelCacheId]);
			list.Add(cacheTmpPage [currentPageCacheId ]);
			list.Add(cacheTmpScene[currentSceneCacheId]);
			
			_cacheList = list;
			return _cacheList;
		}
	}

	/// <summary>
	/// タイプに応じた一時キャッシュの取得
	/// </summary>
	static public CacheTmp GetSetCacheTmp(Cache.CACHE_TYPE cacheType)
	{
		// Returns null for any value outside the three enum members.
		switch(cacheType)
		{
		case Cache.CACHE_TYPE.SCENE: return      cacheTmpScene[currentSceneCacheId];
		case Cache.CACHE_TYPE.PAGE : return      cacheTmpPage [currentPageCacheId ];
		case Cache.CACHE_TYPE.PANEL: return      cacheTmpPanel[currentPanelCacheId];
		}
		return null;
	}

	/// <summary>
	/// デバッグフラグ
	/// </summary>
	static public bool isStartUpFlg = false;

	/// <summary>
	/// ログインボイスID
	/// </summary>
	static public int playLoginVoiceId = 0;

	/// <summary>
	/// Fills both slots of all three tiers so that lookups and adds work before any switch happens.
	/// </summary>
	static Cache()
	{
		for(int i = 0; i < cacheTmpScene.Length; i ++)
		{
			cacheTmpScene[i] = new CacheTmp();
		}

		for(int i = 0; i < cacheTmpPage.Length; i ++)
		{
			cacheTmpPage[i] = new CacheTmp();
		}

		for(int i = 0; i < cacheTmpPanel.Length; i ++)
		{
			cacheTmpPanel[i] = new CacheTmp();
		}
	}

	/// <summary>
	/// マスターデータから検索テーブルを取得
	/// </summary>
	static public MasterDataPack mst
	{
		get { return MasterDataPack.instance; }
	}

	/// <summary>
	/// ユーザー情報から検索テーブルを取得
	/// </summary>
	static public UserDataPack user
	{
		get { return UserDataPack.instance; }
	}

	/// <summary>
	/// リソース管理テーブルを取得
	/// </summary>
	static public ResourceDataPack resource
	{
		get { return ResourceDataPack.instance; }
	}

	/// <summary>
	/// システム情報
	/// </summary>
	static public SystemDataPack sysinfo
	{
		get { return SystemDataPack.instance; }
	}

	/// <summary>
	/// オプション情報
	/// </summary>
	static public AppKvsOption kvsOption
	{
		get { return AppKvsOption.instance; }
	}

	/// <summary>
	/// ユーザー情報
	/// </summary>
	static public AppKvsUser kvsUser
	{
		get { return AppKvsUser.instance; }
	}

	/// <summary>
	/// ギャラリー開放済フラグ
	/// </summary>
	static public AppKvsBreak kvsBreak
	{
		get { return AppKvsBreak.instance; }
	}
	
	static public AppKvsLocal kvsLocal
	{
		get
		{
			return AppKvsLocal.instance;
		}
	}

	/// <summary>
	/// 課金管理
	/// </summary>
	static public PurchaseBase purchase
	{
		get { return PurchaseBase.instance; }
	}

	/// <summary>
	/// Reads as false at all times and ignores any assignment.
	/// </summary>
	static public bool isDbDownloadEnd
	{
		get { return false; }
		set { }
	}

	///<summary>
	/// データベース（マスターのデータ削除用）
	///</summary>
	static public void ResetAppCache()
	{
		MasterSqlite.instance.ResetDB();
		ResourceSqlite.instance.ResetDB();

		MasterDataPack.Reset();
		UserDataPack.Reset();
		kvsOption.Reset();
		kvsUser.Reset();
		kvsBreak.Reset();

		NoticeManager.Reset();
		TutorialManager.Reset();

		Cache.ResetCacheAll();

		PurchaseManager.Reset();

	}

	// ================================================================================
	// Public Method
	// ================================================================================

	/// <summary>
	/// UnityObject キーを持ってるか
	/// </summary>
	static public bool ContainsUnityObject(string key)
	{
		// True if the current slot of any tier has the key.
		foreach(var cache in cacheList)
		{
			if(cache.ContainsUnityObject(key)) return true;
		}
		return false;
	}

	/// <summary>
	/// UnityObject を追加
	/// </summary>
	static public void AddUnityObject(string key, UnityEngine.Object resource, CACHE_TYPE cacheType = CACHE_TYPE.PANEL)
	{
		GetSetCacheTmp(cacheType).AddUnityObject(key, resource);
	}

	/// <summary>
	/// UnityObject を追加
	/// </summary>
	static public void AddUnityObjects(Dictionary<string, UnityEngine.Object> resources, CACHE_TYPE cacheType = CACHE_TYPE.PANEL)
	{
		foreach(var res in resources)
		{
			AddUnityObject(res.Key, res.Value, cacheType);
		}
	}

	/// <summary>
	/// UnityObject を取得する パスで取る
	/// </summary>
	static public T GetUnityObject<T>(string resourcePath) where T : UnityEngine.Object
	{
		// 直接キーで検索
		foreach(var cache in cacheList)
		{
			if(cache.ContainsUnityObject(resourcePath))
			{
				return cache.GetUnityObject<T>(resourcePath);
			}
		}

		// リソースロード（非推奨）
		var obj = Resources.Load<T>(resourcePath);
		// Stores the loaded object under its path in the current panel slot, so a later call with
		// the same path is served from the cache by the loop above.
		GetSetCacheTmp(Cache.CACHE_TYPE.PANEL).AddUnityObject(resourcePath, obj);

		return obj;
	}

	/// <summary>
	/// プリロードアセットを持ってるか
	/// </summary>
	static public bool ContainsPreLoadAssetBundle(string fileName)
	{
		foreach(var cache in cacheList)
		{
			if(cache.ContainsPreLoadAssetBundle(fileName)) return true;
		}
		return false;
	}

	/// <summary>
	/// プリロードアセットを追加
	/// </summary>
	static public void AddPreLoadAssetBundle(string fileName, AssetBundle bundle, CACHE_TYPE cacheType = CACHE_TYPE.PANEL)
	{
		GetSetCacheTmp(cacheType).AddPreLoadAssetBundle(fileName, bundle);
	}

	/// <summary>
	/// プリロードアセットを取得する
	/// </summary>
	static public AssetBundle GetPreLoadAssetBundle(string fileName)
	{
		// 直接キーで検索
		foreach(var cache in cacheList)
		{
			// Unlike GetUnityObject, this tests the returned value for null instead of asking
			// Contains first, and it does not fall back to loading.
			var bundle = cache.GetPreLoadAssetBundle(fileName);
			if(bundle != null) return bundle;
		}
		return null;
	}

	/// <summary>
	/// プリロードアセットを削除
	/// </summary>
	static public void RemovePreLoadAssetBundle(string fileName)
	{
		foreach(var cache in cacheList)
		{
			// Removes the entry from the current slot of every tier, not just the first tier that
			// has it.
			cache.RemovePreLoadAssetBundle(fileName);
		}
	}

	/// <summary>
	/// プリロードアセット全部削除
	/// </summary>
	static public void RemoveAllPreLoadAssetBundle()
	{
		foreach(var cache in cacheList)
		{
			cache.RemoveAllPreLoadAssetBundle();
		}
	}

	/// <summary>
	/// プリロードオーディオクリップを持ってるか
	/// </summary>
	static public bool ContainsPreLoadAudioClip(string name, bool isShortMusic = false)
	{
		foreach(var cache in cacheList)
		{
			// isShortMusic is passed unchanged to each slot's lookup.
			if(cache.ContainsPreLoadAudioClip(name, isShortMusic)) return true;
		}
		return false;
	}

	/// <summary>
	/// プリロードオーディオクリップを取得
	/// </summary>
	static public AudioClip GetPreLoadAudioClip(string name, bool isShortMusic = false)
	{
		foreach(var cache in cacheList)
		{
			var audio = cache.GetPreLoadAudioClip(name, isShortMusic);
			if(audio != null) return audio;
		}
		return null;
	}

	/// <summary>
	/// プリロードオーディオクリップを追加
	/// </summary>
	static public void AddPreLoadAudioClip(string name, AudioClip audio, bool isShortMusic = false, CACHE_TYPE cacheType = CACHE_TYPE.PANEL)
	{
		GetSetCacheTmp(cacheType).AddPreLoadAudioClip(name, audio, isShortMusic);
	}

	/// <summary>
	/// プリロードリソース追加
	/// </summary>
	static public void AddPreLoadResource(string name, byte[] bytes, CACHE_TYPE cacheType = CACHE_TYPE.PANEL)
	{
		GetSetCacheTmp(cacheType).AddPreLoadResource(name, bytes);
	}

	/// <summary>
	/// プリロードリソース破棄
	/// </summary>
	static public void RemovePreLoadResource(string name)
	{
		foreach(var cache in cacheList)
		{
			cache.RemovePreLoadResource(name);
		}
	}

	/// <summary>
	/// 指定プリロードリソースが存在するか
	/// </summary>
	static public bool ContainsPreLoadResource(string name)
	{
		foreach(var cache in cacheList)
		{
			if(cache.ContainsPreLoadResource(name)) return true;
		}
		return false;
	}

	/// <summary>
	/// プリロードリソース取得
	/// </summary>
	static public byte[] GetPreLoadResource(string name)
	{
		foreach(var cache in cacheList)
		{
			var bytes = cache.GetPreLoadResource(name);
			if(bytes != null) return bytes;
		}
		return null;
	}

	/// <summary>
	/// データ切り替え
	/// </summary>
	static public void SwitchCache(CACHE_TYPE cacheType)
	{
		// A value outside the three members does nothing.
		if     (cacheType == CACHE_TYPE.SCENE) SwitchSceneCache();
		else if(cacheType == CACHE_TYPE.PAGE ) SwitchPageCache();
		else if(cacheType == CACHE_TYPE.PANEL) SwitchPanelCache();
	}

	/// <summary>
	/// データ切り替え シーン
	/// </summary>
	static void SwitchSceneCache()
	{
		// With id 0, the scene id becomes 1 and slot 1 gets an empty CacheTmp. Slot 0 keeps the
		// previous scene's assets until ResetCache(SCENE) clears it. Because of the cascade, a
		// scene switch also starts fresh page and panel caches.
		currentSceneCacheId ^= 1;
		cacheTmpScene[currentSceneCacheId] = new CacheTmp();
		SwitchPageCache();
	}

	/// <summary>
	/// データ切り替え ページ
	/// </summary>
	static void SwitchPageCache()
	{
		currentPageCacheId ^= 1;
		cacheTmpPage[currentPageCacheId] = new CacheTmp();
		SwitchPanelCache();
	}

	/// <summary>
	/// データ切り替え パネル
	/// </summary>
	static void SwitchPanelCache()
	{
		currentPanelCacheId ^= 1;
		cacheTmpPanel[currentPanelCacheId] = new CacheTmp();
		// Every switch path ends in this method, so the lookup list is rebuilt after any switch.
		_cacheList = null;
	}

	/// <summary>
	/// データ破棄
	/// </summary>
	static public void ResetCacheAll()
	{
		// Clears the contents of each non-null slot in both positions of every tier, but leaves
		// the ids and the slot objects in place.
		ResetCache(cacheTmpScene);
		ResetCache(cacheTmpPage);
		ResetCache(cacheTmpPanel);
		_cacheList = null;
	}

	/// <summary>
	/// データ破棄
	/// </summary>
	static void ResetCache(CacheTmp[] cacheTmp)
	{
		for(int i = 0; i < cacheTmp.Length; i ++)
		{
			if(cacheTmp[i] != null)
			{
				cacheTmp[i].ResetCache();

			}
		}
	}

	/// <summary>
	/// データ破棄
	/// </summary>
	static public void ResetCache(CACHE_TYPE cacheType)
	{
		if     (cacheType == CACHE_TYPE.SCENE) ResetCacheScene();
		else if(cacheType == CACHE_TYPE.PAGE ) ResetCachePage();
		else if(cacheType == CACHE_TYPE.PANEL) ResetCachePanel();
	}

	/// <summary>
	/// データ破棄 シーン
	/// </summary>
	static void ResetCacheScene()
	{
		// Targets the slot the current id does not point to, which is the previous cache after
		// SwitchCache(SCENE). With id 1, slot 0 is cleared.
		var sceneCacheId = currentSceneCacheId;
		sceneCacheId ^= 1;
		
		// If the previous slot is already null, the method returns here without touching the page
		// or panel tiers.
		if(cacheTmpScene[sceneCacheId] == null) return;
		
		cacheTmpScene[sceneCacheId].ResetCache();
		
		// Nulling the slot marks it as cleared; the next scene switch fills it again with a new
		// CacheTmp.
		cacheTmpScene[sceneCacheId] = null;
		// Cascades down so the old page and panel leftovers are freed too.
		ResetCachePage();
	}

	/// <summary>
	/// データ破棄 ページ
	/// </summary>
	static void ResetCachePage()
	{
		var pageCacheId = currentPageCacheId;
		pageCacheId ^= 1;
		
		if(cacheTmpPage[pageCacheId] == null) return;
		
		cacheTmpPage[pageCacheId].ResetCache();
		
		cacheTmpPage[pageCacheId] = null;
		ResetCachePanel();
	}

	/// <summary>
	/// データ破棄 パネル
	/// </summary>
	static void ResetCachePanel()
	{
		var panelCacheId = currentPanelCacheId;
		panelCacheId ^= 1;

		if(cacheTmpPanel[panelCacheId] == null) return;
		cacheTmpPanel[panelCacheId].ResetCache();
		
		cacheTmpPanel[panelCacheId] = null;
	}

	// ================================================================================
	// Classes
	// ================================================================================

	/// <summary>
	/// キャッシュ分割タイプ
	/// </summary>
	public enum CACHE_TYPE
	{
		SCENE,				// シーン
		PAGE ,				// ページ
		PANEL,				// パネル
	}

}
