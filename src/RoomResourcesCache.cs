/*
 * Keeps assets loaded from asset bundles in memory, keyed by bundle file name without extension
 * and then by asset name without extension. Each entry carries isOwner, stamped from the cache's
 * owner mode on Add and Use, and isCurrent, set on Add and Use and cleared by SetOwner.
 * Unload(false) drops only entries that are neither, so calling SetOwner, then Use or Add for what
 * is needed next, then Unload keeps just the needed bundles plus owner ones. It also builds the
 * bundle path lists for a room item or avatar costume from master data, which RoomResourcesPreload
 * downloads and passes back to Add.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class RoomResourcesCache
{
	private static RoomResourcesCache _instance;
	public static RoomResourcesCache instance
	{
		get { if (_instance == null) { _instance = new RoomResourcesCache(); } return _instance; }
	}

	public int count { get { return cache != null ? cache.Count : 0; } }
	/// <summary>
	/// Running total of assets in all entries: Add raises it, Remove lowers it, Unload(true) zeroes
	/// it.
	/// </summary>
	public int assetsCount { get; private set; }

	private Dictionary<string, CacheData> cache;
	/// <summary>
	/// Current owner mode, stamped onto entries by Add and Use.
	/// </summary>
	private bool isOwner;
	/// <summary>
	/// Counts removals requested with isUnloadUnusedAssets; on reaching 10 it resets and Unity's
	/// unused assets are unloaded.
	/// </summary>
	private int removeCount;

	public RoomResourcesCache()
	{
		this.cache = new Dictionary<string, CacheData> ();
		this.assetsCount = 0;
		this.removeCount = 0;
	}

	public bool IsCached(string assetBundleName)
	{
		return this.cache.ContainsKey (assetBundleName);
	}

	/// <summary>
	/// Marks every entry not current. In non-owner mode it also clears every entry's owner flag, so
	/// the next Unload(false) can drop any entry not Used or Added since; in owner mode existing
	/// owner flags stay.
	/// </summary>
	public void SetOwner(bool isOwner)
	{
		this.isOwner = isOwner;
		foreach (CacheData cacheData in this.cache.Values) {
			cacheData.isCurrent = false;
			cacheData.isOwner = (this.isOwner == true) ? cacheData.isOwner : false;
		}
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException for a bundle not cached, so callers check IsCached
	/// first as RoomResourcesPreload.Next does. The OR keeps an owner flag once set.
	/// </summary>
	public void Use(string assetBundleName)
	{
		CacheData cacheData = this.cache [assetBundleName];
		cacheData.isCurrent = true;
		cacheData.isOwner |= this.isOwner;
	}

	/// <summary>
	/// The non-total path collects names first and removes afterwards, because removing from the
	/// dictionary while enumerating Values would throw. Both paths end by unloading unused Unity
	/// assets and forcing a garbage collection.
	/// </summary>
	public void Unload(bool isUnloadAll)
	{
		if (isUnloadAll) {
			this.cache.Clear ();
			this.assetsCount = 0;
		} else {
			List<string> removelist = new List<string> ();
			foreach (CacheData cacheData in this.cache.Values) {
				if (cacheData.isOwner == false && cacheData.isCurrent == false) {
					removelist.Add (cacheData.assetBundleName);
				}
			}
			for (int i = 0; i < removelist.Count; i++) {
				this.Remove (removelist [i], false);
			}
		}
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	/// <summary>
	/// An unknown name is ignored and leaves removeCount unchanged.
	/// </summary>
	public void Remove(string assetBundleName, bool isUnloadUnusedAssets)
	{
		if (this.cache.ContainsKey (assetBundleName)) {
			this.assetsCount -= this.cache [assetBundleName].assets.Count;
			this.cache.Remove (assetBundleName);
			if (isUnloadUnusedAssets) {
				++this.removeCount;
			}
			if (this.removeCount >= 10) {
				this.removeCount = 0;
				Resources.UnloadUnusedAssets ();
			}
		}
	}

	/// <summary>
	/// Returns null for an empty name, an unknown bundle or asset, or an asset that is not a T,
	/// since the as cast yields null.
	/// </summary>
	public T Get<T>(string assetBundleName, string assetName) where T : class
	{
		if (string.IsNullOrEmpty (assetBundleName) ||
		    string.IsNullOrEmpty (assetName)) {
			return null;
		}

		if (this.cache.ContainsKey (assetBundleName) == false) {
			return null;
		}

		CacheData assetData = this.cache [assetBundleName];
		if (assetData.assets.ContainsKey (assetName) == false) {
			return null;
		}

		return assetData.assets [assetName] as T;
	}

	/// <summary>
	/// Sprites come through the bundle's RoomAssets asset named "reference" rather than by asset
	/// name; null when either is missing.
	/// </summary>
	public Sprite GetSprite(string assetBundleName, string assetName)
	{
		var reference = this.Get<RoomAssets> (assetBundleName, "reference");
		RoomAssets.SpriteData spriteData = null;
		if (reference != null) {
			spriteData = reference.GetSpriteData (assetName);
		}

		return spriteData != null ? spriteData.sprite : null;
	}

	/// <summary>
	/// The key is the file name without extension, so "room/123.unity3d" is stored as "123". A
	/// bundle already cached is skipped without loading its assets; otherwise every asset is loaded
	/// synchronously, and of two assets with the same base name only the first is kept.
	/// </summary>
	public void Add(AssetBundle assetBundle)
	{
		string assetBundleName = System.IO.Path.GetFileNameWithoutExtension (assetBundle.name);

		if (IsCached (assetBundleName) == true) {
			return;
		}

		CacheData cacheData = new CacheData (assetBundleName, this.isOwner);

		string[] assetNames = assetBundle.GetAllAssetNames ();
		for (int index = 0; index < assetNames.Length; ++index) {
			object item = assetBundle.LoadAsset (assetNames [index]);
			string assetName = System.IO.Path.GetFileNameWithoutExtension (assetNames [index]);
			this.AddAsset (cacheData, assetName, item);
		}

		this.cache.Add (assetBundleName, cacheData);
		this.assetsCount += cacheData.assets.Count;
	}

	private void AddAsset(CacheData cacheData, string assetName, object item)
	{
		if (cacheData.assets.ContainsKey (assetName) == false) {
			cacheData.assets.Add (assetName, item);
		}
	}

	/// <summary>
	/// The item bundle path comes first and is returned even without master data, e.g. item 1050
	/// gives "room/1050.unity3d". Special character actions are added only when special_chara_id is
	/// above 0, and action animations once per distinct character type among the main room avatars.
	/// Paths can repeat; Next skips duplicates.
	/// </summary>
	public List<string> GetPreloadPathsOfRoomItem(long itemId)
	{
		List<string> result = new List<string> ();

		result.Add (string.Format ("room/{0}.unity3d", itemId));

		string format;
		MstRoomItemData mstRoomItem = null;
		if (Cache.mst.room.item.ContainsKey (itemId)) {
			mstRoomItem = Cache.mst.room.item [itemId];
		}

		if (mstRoomItem == null) {
			return result;
		}

		if (string.IsNullOrEmpty (mstRoomItem.normal_action_name) == false) {
			format = "animations/item/{0}.unity3d";
			result.Add (string.Format (format, mstRoomItem.normal_action_name));
		}

		if (mstRoomItem.special_chara_id > 0) {
			if (string.IsNullOrEmpty (mstRoomItem.special_chara_action) == false) {
				format = "animations/avatar/{0}.unity3d";     
				result.Add (string.Format (format, mstRoomItem.special_chara_action));
			}
			if (string.IsNullOrEmpty (mstRoomItem.spetial_furniture_action) == false) {
				format = "animations/item/{0}.unity3d";               
				result.Add (string.Format (format, mstRoomItem.spetial_furniture_action));
			}
		}

		int actionId = mstRoomItem.action_id;
		if (actionId > 0 && Cache.mst.room.action.ContainsKey (actionId)) {
			MstRoomActionData mstRoomAction;
			//アイテム操作用のアニメーション
			IList<AvatarData> avatarDatas = Cache.user.room.GetMainRoomAvatarData ();
			// Distinct types only, so each action table lookup happens once per character type.
			List<int> charaTypes = new List<int> ();
			for (int i = 0; i < avatarDatas.Count; i++) {
				int charaType = avatarDatas [i].mstChara.charaType;
				if (charaTypes.Contains (charaType) == false) {
					charaTypes.Add (charaType);
				}
			}

			for (int i = 0; i < charaTypes.Count; i++) {
				mstRoomAction = null;
				if (Cache.mst.room.action [actionId].ContainsKey (charaTypes [i])) {
					mstRoomAction = Cache.mst.room.action [actionId] [charaTypes [i]];
				}
				if (mstRoomAction == null) {continue;}

				if (string.IsNullOrEmpty (mstRoomAction.avatar_action) == false) {
					format = "animations/avatar/{0}.unity3d";     
					result.Add (string.Format (format, mstRoomAction.avatar_action));
				}
				if (string.IsNullOrEmpty (mstRoomAction.item_action) == false) {
					format = "animations/item/{0}.unity3d";               
					result.Add (string.Format (format, mstRoomAction.item_action));
				}
			}

		}

		return result;
	}

	/// <summary>
	/// An unknown costume is logged and yields null, which the SetAvatar overloads skip. D3 pads to
	/// three digits: charaId 7 with costumeNo 2 gives "avatar/007_002.unity3d". The neutral base
	/// animation always follows, then the costume's own animation names.
	/// </summary>
	public List<string> GetPreloadPathsOfAvatar(int costumeId)
	{
		if (Cache.mst.charaCostume.ContainsKey (costumeId) == false) {
			AppDebug.LogError ("invalid is costume id. (" + costumeId + ")", "Develop");
			return null;
		}
		List<string> result = new List<string> ();

		MstCharaCostumeData mstCharaCostume = null;
		if (Cache.mst.charaCostume.ContainsKey (costumeId)) {
			mstCharaCostume = Cache.mst.charaCostume [costumeId];
		}

		result.Add (string.Format ("avatar/{0:D3}_{1:D3}.unity3d", mstCharaCostume.charaId, mstCharaCostume.costumeNo));
		string format = "animations/avatar_base/{0}.unity3d";
		result.Add (string.Format (format, "neutral"));

		if (mstCharaCostume != null) {
			string[] names = mstCharaCostume.GetAnimationNames ();
			for (int i = 0; i < names.Length; i++) {
				result.Add (string.Format (format, names [i]));
			}
		}

		return result;
	}

	/// <summary>
	/// Lists bundle and asset counts, then each bundle with its assets and their runtime types,
	/// marking owner bundles.
	/// </summary>
	public string Dump()
	{
		string result = string.Empty;
		result += ("アセットバンドル " + this.count + "個 アセット " + this.assetsCount + "個\n");
		result += "==================================================\n";
		foreach (CacheData cacheData in this.cache.Values) {
			result += ("[" + cacheData.assetBundleName + ".unity3d] " + ((cacheData.isOwner == true) ? "<owner>\n" : "\n"));
			foreach(KeyValuePair<string, object> set in cacheData.assets) {
				result += (set.Key + " (" + set.Value.GetType().Name + ")\n");
			}
			result += "\n";
		}
		return result;
	}

	/// <summary>
	/// A new entry starts current, so an Unload(false) right after Add keeps it.
	/// </summary>
	private class CacheData {
		public string assetBundleName;
		public Dictionary<string, object> assets;
		public bool isOwner;
		public bool isCurrent;

		public CacheData(string assetBundleName, bool isOwner)
		{
			this.assetBundleName = assetBundleName; this.assets = new Dictionary<string, object>(); 
			this.isOwner = isOwner;
			this.isCurrent = true;
		}
	}
}
