/*
 * Loads an AssetBundle from a locally stored file and hands it to a success callback. OnSuccess
 * either returns a bundle already in the preload cache or starts LoadBundleFromMemory on the scene
 * manager. ReadFileBackground reads the bytes through the file manager, stores them in result and
 * starts the same coroutine. The coroutine builds the bundle from result, optionally keeps it in
 * the preload cache and optionally loads named assets into a caller-supplied dictionary. It then
 * calls the callback and unloads the bundle a frame later unless it was cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleAccess : ResourceAccess {
	/// <summary>
	/// Cache category used when isMemoryCache adds the bundle to the preload cache; the constructor
	/// taking needAssets does not assign it, so it stays PANEL there.
	/// </summary>
	Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL;

	private System.Action<AssetBundleAccess, AssetBundle> accessSuccess = null;

	// プリロードするか否か
	public bool isMemoryCache = false;
	private string assetName;

	/// <summary>
	/// Filled by LoadBundleFromMemory under keys of the form assetName + "/" + asset name; the
	/// constructor stores the caller's dictionary here, so entries appear in it directly.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> assetsResult;
	private Dictionary<string, System.Type> needAssets;

	public AssetBundleAccess(string assetName,  System.Action<AssetBundleAccess, AssetBundle> accessSuccess, System.Action<Access> giveupCallback, Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL) {
		this.assetName = assetName;
		this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET, assetName, false);
		this.accessSuccess = accessSuccess;
		this.giveupCallback = giveupCallback;
		this.cacheType = cacheType;
	}

	public AssetBundleAccess(string assetName, System.Action<AssetBundleAccess, AssetBundle> accessSuccess, Dictionary<string, System.Type> needAssets, ref Dictionary<string, UnityEngine.Object> assetsResult, System.Action<Access> giveupCallback, Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL) {
		this.assetName = assetName;
		this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET, assetName, false);
		this.accessSuccess = accessSuccess;
		this.giveupCallback = giveupCallback;
		this.assetsResult = assetsResult;
		this.needAssets = needAssets;
	}

	/** プリロードデータのチェック */
	protected override bool CheckPreLoadData() {
		if (Cache.ContainsPreLoadAssetBundle(this.fileName)) { return true; }
		return false;
	}
	
	/** 正常時処理 */
	protected override void OnSuccess() {
	    bool isPreLoadData = this.CheckPreLoadData();
		// With no callback, a preloaded bundle or a download-only access ends here without
		// building anything from memory.
		if (accessSuccess == null && isPreLoadData) {
			return;
		}

		if (accessSuccess == null && isOnlyDownLoad)
		{
			return;
		}

		// A preloaded bundle is handed over as is and is never unloaded by this class.
		if (isPreLoadData) {
			this.accessSuccess(this, Cache.GetPreLoadAssetBundle(this.fileName));
			return;
		}

		// 非同期で処理するならメモリに読み込み
		if (!this.isReadFileBackground) {

			//  読み込みが終わったら(アセットバンドルの展開
            AppMgrs.scene.StartCoroutine(this.LoadBundleFromMemory());
			return;
		}
	}
	
	public override void ReadFileBackground() {
		this.isReadFileBackgroundDoing = true;

		// ファイルから読み込むか非同期での読み込み
        byte[] fileBytes = AppMgrs.file.LocalFileRead(this.localPath, this.fileName, false, () => { });
        // When the file read returns null, the doing flag is cleared and the give-up callback runs.
        if (fileBytes == null) {
            this.isReadFileBackgroundDoing = false;
            if (this.giveupCallback != null) {
                this.giveupCallback(this);
            }
            return;
        }

		GetBytes(fileBytes, (_bytes) => {
			// The coroutine reads result, so it is assigned before the coroutine starts.
			this.result = _bytes;
			
			//  読み込みが終わったら(アセットバンドルの展開
            AppMgrs.scene.StartCoroutine(this.LoadBundleFromMemory());
		}, true);
	}

	/** メモリからバンドルデータを展開する */
	private IEnumerator LoadBundleFromMemory() {
		string tkey = "Assetbundle.Load" + this.fileName;
		TimeMeasurement.instance.CheckTime(tkey);

		AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromMemoryAsync(this.result);
        while (!bundleRequest.isDone) {
            yield return null;
        }

		AssetBundle bundle = bundleRequest.assetBundle;
		AppDebug.Log("Load.Time=" + TimeMeasurement.instance.CheckTime(tkey), "Develop");

        if (this.isMemoryCache) {
			// ローカルのリソースをキャッシュに保存しておく
			Cache.AddPreLoadAssetBundle( this.fileName, bundle, cacheType);
		}
		
		//  アセットを読み込んでいく場合は
		if(this.needAssets != null && (this.assetsResult != null)) {
			// Assets load one at a time, each awaited across frames; a null asset is skipped, and
			// a key already present is logged as an error and keeps its first value. Example:
			// assetName "ui/menu" with entry "icon" gives the key "ui/menu/icon".
			foreach (KeyValuePair<string, System.Type> kvp in this.needAssets) {
				AssetBundleRequest reqA = bundle.LoadAssetAsync(kvp.Key, kvp.Value);
				while (!reqA.isDone) {
					yield return null;
				}
				if (reqA.asset != null) {
					string key = this.assetName + "/" + kvp.Key;
					if (!this.assetsResult.ContainsKey(key)) {
						this.assetsResult.Add(key, reqA.asset);
					}
                    else {
                        Debug.LogError(key);
                    }
				}
			}

			if (this.accessSuccess != null) {
				this.accessSuccess(this, bundle);
				// Waits one frame after the callback before Unload(false), so loaded assets stay
				// usable. The bundle is unloaded only when a callback exists and it is not cached.
				yield return null;
				if (!this.isMemoryCache) {
					bundle.Unload(false);
				}
			}
			// Cleared whether or not a callback exists, and the asset-list path stops here without
			// reaching the plain callback below.
			this.isReadFileBackgroundDoing = false;
            yield break;
        }

		if (this.accessSuccess != null) {
			this.accessSuccess(this, bundle);
			//	マネージャに通知を投げて1フレーム返しておいてからUnload
			yield return null;

			if (!this.isMemoryCache) {
				bundle.Unload(false);
			}
		}
		this.isReadFileBackgroundDoing = false;
	}
}
