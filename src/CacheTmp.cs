/*
 * Holds string-keyed in-memory caches for Unity objects, asset bundles, raw byte resources and
 * audio clips, with audio split into two dictionaries chosen by isShortMusic. The Contains methods
 * treat a stored null, including a destroyed Unity object, as absent and drop that entry. Audio
 * lookups fall back to Resources.Load and cache what they load, and removing an asset bundle
 * unloads and destroys it. ResetCache unloads all bundles and then replaces every dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CacheTmp
{
	private IDictionary<string, AssetBundle> preLoadAssetBundle;
	private IDictionary<string, byte[]> preLoadResource;

	private IDictionary<string, AudioClip> _preLoadAudioClip;
	private IDictionary<string, AudioClip> _preLoadStreamingAudioClip;

	public CacheTmp()
	{
		Initialize();
	}

	public void Initialize()
	{
		preLoadUnityObjects = new Dictionary<string, UnityEngine.Object>();
		preLoadAssetBundle = new Dictionary<string, AssetBundle>();
		preLoadResource = new Dictionary<string, byte[]>();

		_preLoadAudioClip = new Dictionary<string, AudioClip>();
		_preLoadStreamingAudioClip = new Dictionary<string, AudioClip>();
	}

	/// <summary>
	/// UnityObjectはAssetBundleからのLoadObjectも含まれます。
	/// このCacheWorkはシーンが変わるとクリアされます。
	/// 逆に、ShellCacheDataはシーンが変わっても永続的に保守されます。
	/// </summary>
	public Dictionary<string, UnityEngine.Object> preLoadUnityObjects
	{
		get; private set;
	}
	public bool ContainsUnityObject(string key)
	{
		if(preLoadUnityObjects.ContainsKey(key) == false)
			return false;
		// Unity's overloaded equality makes a destroyed object compare equal to null, so stale
		// entries are pruned here and reported as missing.
		if(preLoadUnityObjects[key] == null){
			preLoadUnityObjects.Remove(key);
			return false;
		}
		return true;
	}
	public void AddUnityObject(string key , UnityEngine.Object resource)
	{
		if(ContainsUnityObject(key))
			preLoadUnityObjects[key] = resource;
		else
			preLoadUnityObjects.Add(key , resource);
	}
	public T GetUnityObject<T>(string resourcePath) where T : UnityEngine.Object
	{
		UnityEngine.Object result = null;
		if(ContainsUnityObject(resourcePath)){
			result = preLoadUnityObjects[resourcePath];
			// An entry of another type returns null but stays cached.
			if(result is T == false)
				return null;
			return result as T;
		}
		return null;
	}

	public bool ContainsPreLoadAssetBundle(string fileName)
	{
		if(!preLoadAssetBundle.ContainsKey(fileName))
			return false;
		if(preLoadAssetBundle[fileName] == null){
			preLoadAssetBundle.Remove(fileName);
			return false;
		}
		return true;
	}
	public void AddPreLoadAssetBundle(string fileName, AssetBundle bundle)
	{
		// Plain indexer assignment, so a repeated name replaces the stored bundle.
		preLoadAssetBundle[fileName] = bundle;
	}
	public AssetBundle GetPreLoadAssetBundle(string fileName)
	{
		// Unlike ContainsPreLoadAssetBundle, this lookup does not prune null entries.
		return preLoadAssetBundle.ContainsKey(fileName) ? preLoadAssetBundle[fileName] : null;
	}
	public void RemovePreLoadAssetBundle(string fileName)
	{
		AppDebug.Log("TryReMove:" + preLoadAssetBundle.Count + ":" + fileName, "Develop");
		if(ContainsPreLoadAssetBundle(fileName)){
			AssetBundle bundle = preLoadAssetBundle[fileName];
			// Unload(false) frees the bundle's own data while assets already loaded from it stay
			// alive.
			bundle.Unload(false);
			GameObject.Destroy(bundle);
			preLoadAssetBundle.Remove(fileName);
			AppDebug.Log("Removed" , "Develop");
		}
	}
	public void CheckPreLoadAssetBundle()
	{
		AppDebug.Log("preLoadAssetBundle.Count:" + preLoadAssetBundle.Count , "Develop");
		foreach(KeyValuePair<string , AssetBundle> pair in preLoadAssetBundle){
			AppDebug.Log(pair.Key , "Develop");
		}
	}

	public void RemoveAllPreLoadAssetBundle()
	{
		if(preLoadAssetBundle != null){
			// The names are copied first because RemovePreLoadAssetBundle removes entries, and
			// changing a dictionary during its own foreach throws.
			List<string> assetBundleNames = new List<string>();
			foreach(KeyValuePair<string , AssetBundle> pair in preLoadAssetBundle)
				assetBundleNames.Add(pair.Key);
			foreach(string name in assetBundleNames)
				RemovePreLoadAssetBundle(name);
		}
	}

	public bool ContainsPreLoadResource(string name)
	{
		if(!preLoadResource.ContainsKey(name))
			return false;
		if(preLoadResource[name] == null){
			preLoadResource.Remove(name);
			return false;
		}
		return true;
	}
	public byte[] GetPreLoadResource(string name)
	{
		if(ContainsPreLoadResource(name))
			return preLoadResource[name];
		return null;
	}
	public void AddPreLoadResource(string name , byte[] bytes)
	{
		// Null arrays are ignored.
		if(bytes != null){
			if(preLoadResource.ContainsKey(name))
				preLoadResource[name] = bytes;
			else
				preLoadResource.Add(name, bytes);
		}
	}
	public void RemovePreLoadResource(string name)
	{
		if(preLoadResource.ContainsKey(name))
			preLoadResource.Remove(name);
	}

	private IDictionary<string, AudioClip> preLoadAudioClip(bool isShortMusic=false)
	{
		// True selects the streaming dictionary, and false selects the regular one.
		return isShortMusic ? _preLoadStreamingAudioClip : _preLoadAudioClip;
	}

	public bool ContainsPreLoadAudioClip(string name , bool isShortMusic=false)
	{
		if(!preLoadAudioClip(isShortMusic).ContainsKey(name))
			return false;
		if(preLoadAudioClip(isShortMusic)[name] == null){
			preLoadAudioClip(isShortMusic).Remove(name);
			return false;
		}
		return true;
	}
	public AudioClip GetPreLoadAudioClip(string name, bool isShortMusic=false)
	{
		if(ContainsPreLoadAudioClip(name , isShortMusic))
			return preLoadAudioClip(isShortMusic)[name];
		else {
			// On a miss, the clip is loaded from Resources by the same name. A null load stores
			// nothing and returns null, so the next call tries loading again.
			AudioClip audio = Resources.Load(name) as AudioClip;
			AddPreLoadAudioClip(name, audio, isShortMusic);
			return audio;
		}
	}
	public void AddPreLoadAudioClip(string name, AudioClip audio, bool isShortMusic=false)
	{
		if(audio != null){
			if(ContainsPreLoadAudioClip(name, isShortMusic))
				preLoadAudioClip(isShortMusic)[name] = audio;
			else
				preLoadAudioClip(isShortMusic).Add(name, audio);
		}
	}

	public void ResetCache()
	{
		preLoadUnityObjects = new Dictionary<string, Object>();
		_preLoadAudioClip = new Dictionary<string, AudioClip>();
		_preLoadStreamingAudioClip = new Dictionary<string, AudioClip>();
		preLoadResource = new Dictionary<string, byte[]>();
		// Bundles are unloaded while still reachable through the old dictionary; replacing it
		// first would lose them without any Unload call.
		RemoveAllPreLoadAssetBundle();
		preLoadAssetBundle = new Dictionary<string, AssetBundle>();
	}
}
