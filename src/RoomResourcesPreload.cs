/*
 * Serializes asset bundle downloads for rooms through a queue of tasks, each a path list plus a
 * completion callback, with one task active at a time. The public Set, SetRoomItem and SetAvatar
 * methods build paths through RoomResourcesCache and enqueue. Next dequeues a task, marks already
 * cached bundles as used, and starts a download for each remaining distinct path;
 * OnAssetBundleAccessSuccess adds each result to the cache and, once every download has answered,
 * calls Next, which runs the finished task's callback and starts the following task. A task with
 * nothing to download finishes at once through a recursive Next.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class RoomResourcesPreload
{
	/// <summary>
	/// The loader shown while downloading is Normal unless isShowLoader is false, which selects
	/// None.
	/// </summary>
	protected class Task
	{
		public List<string> paths { get; private set; }
		public DEFINE_APP.ACCESS.LOADER_TYPE loaderType {get; private set;}
		private Action onEnded;

		public Task(List<string> preloadPaths, Action onLoadEnded, bool isShowLoader) 
		{
			this.paths = preloadPaths; this.onEnded = onLoadEnded;
			this.loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal;
			if (isShowLoader == false) {
				this.loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.None;
			}
		}

		public void OnPreloadEnded()
		{
			if (this.onEnded != null) {this.onEnded();}
		}
	}

	private static RoomResourcesPreload _instance = null;
	public static RoomResourcesPreload instance
	{
		get { if (_instance == null) { _instance = new RoomResourcesPreload(); } return _instance; }
	}

	private Queue<Task> taskQueue;
	private Task currentTask;
	/// <summary>
	/// Number of download callbacks received for the current task.
	/// </summary>
	private int cursor;
	/// <summary>
	/// Distinct, non-empty, uncached paths of the current task; its count decides when the task is
	/// done.
	/// </summary>
	private List<string> preloadPaths;
	/// <summary>
	/// Kept so Destroy can cancel downloads still running.
	/// </summary>
	private List<Access> accesses;

	public RoomResourcesPreload()
	{
	}

	/// <summary>
	/// Cancels downloads in progress and drops the singleton, so the next instance access builds a
	/// fresh preloader; callbacks of unfinished and queued tasks are not called.
	/// </summary>
	public void Destroy()
	{
		if (this.accesses != null) {
			for (int i = 0; i < this.accesses.Count; i++) {
				if (this.accesses [i].isDoing) {
					this.accesses [i].AccessCancel (true);
				}
			}
		}
		_instance = null;
	}

	/// <summary>
	/// State is reset only when idle, which is safe because Next leaves currentTask null only after
	/// finding the queue empty; while a task runs, the new one just waits in the queue.
	/// </summary>
	private void SetTask(List<string> preloadPaths, Action onLoadEnded, bool isShowLoader)
	{
		if (this.currentTask == null) {
			this.Initialize ();
		}
		this.taskQueue.Enqueue (new Task (preloadPaths, onLoadEnded, isShowLoader));

		if (this.currentTask == null) {
			this.Next ();
		}
	}

	private void Initialize()
	{
		this.taskQueue = new Queue<Task> ();
		this.preloadPaths = new List<string> ();
		this.accesses = new List<Access> ();
		this.currentTask = null;
		this.cursor = 0;
	}

	/// <summary>
	/// The finished task's callback runs while currentTask is still set, so a Set call inside that
	/// callback only enqueues, and this same Next then dequeues it.
	/// </summary>
	private void Next()
	{
		this.preloadPaths.Clear ();
		this.accesses.Clear ();
		if (this.currentTask != null) {
			this.currentTask.OnPreloadEnded ();
			this.currentTask = null;
		}

		this.currentTask = null;
		if (this.taskQueue.Count >= 1) {
			this.currentTask = this.taskQueue.Dequeue ();
		}

		if (this.currentTask != null) {
			string path;
			string assetBundleName;
			for (int i = 0; i < this.currentTask.paths.Count; i++) {
				path = this.currentTask.paths [i];
				if (string.IsNullOrEmpty(path) || this.preloadPaths.Contains (path)) {continue;}
				assetBundleName = System.IO.Path.GetFileNameWithoutExtension (path);
				if (RoomResourcesCache.instance.IsCached (assetBundleName) == true) {
					RoomResourcesCache.instance.Use (assetBundleName);
				} else {
					this.preloadPaths.Add (this.currentTask.paths [i]);
				}
			}

			// Everything was cached or empty, so the task completes now and the next one starts.
			if (this.preloadPaths.Count <= 0) {
				this.Next ();
				return;
			}

			this.cursor = 0;
			for (int i = 0; i < this.preloadPaths.Count; i++) {
				AssetBundleAccess assetBundleAccess = new AssetBundleAccess (this.preloadPaths [i], this.OnAssetBundleAccessSuccess, null, Cache.CACHE_TYPE.PAGE);
				assetBundleAccess.isReadFileBackground = false;
				AppMgrs.access.AccessSet (assetBundleAccess, this.currentTask.loaderType);
				this.accesses.Add (assetBundleAccess);
			}
		}
	}

	/// <summary>
	/// A null bundle is logged but still counted, so the task still finishes. The path logged is
	/// preloadPaths[cursor], chosen by how many callbacks have arrived.
	/// </summary>
	private void OnAssetBundleAccessSuccess(AssetBundleAccess access, AssetBundle assetBundle)
	{
		if (assetBundle != null) {
			RoomResourcesCache.instance.Add (assetBundle);
		} else {
			AppDebug.LogError ("[RoomResourcesPreload] アセットバンドルの読み込みに失敗しました。(" + this.preloadPaths [this.cursor] + ")", "Develop");
		}

		this.cursor++;
		if (this.cursor >= this.preloadPaths.Count) {
			this.Next ();
		}
	}

	/// <summary>
	/// A null or empty list calls the callback at once without queueing.
	/// </summary>
	public void Set(List<string> preloadPaths, Action onPreloadEnded, bool isShowLoader = true)
	{
		if (preloadPaths == null || preloadPaths.Count <= 0) {
			if (onPreloadEnded != null) {onPreloadEnded ();}
		} else {
			this.SetTask (preloadPaths, onPreloadEnded, isShowLoader);
		}
	}

	/// <summary>
	/// A null list returns without calling onLoadEnded; paths of all items are merged into a single
	/// task.
	/// </summary>
	public void SetRoomItem(IList<UserRoomItemData> userItemList, Action onLoadEnded, bool isShowLoader = true)
	{
		if (userItemList == null) {return;}

		List<string> preloadPaths = new List<string>();
		RoomResourcesCache resourceCache = RoomResourcesCache.instance;
		for (int i = 0; i < userItemList.Count; i++) {
			preloadPaths.AddRange (resourceCache.GetPreloadPathsOfRoomItem (userItemList [i].room_item_id));
		}

		this.Set (preloadPaths, onLoadEnded, isShowLoader);
	}

	public void SetRoomItem(long roomItemId, Action onLoadEnded, bool isShowLoader = true)
	{
		RoomResourcesCache resourceCache = RoomResourcesCache.instance;
		List<string> preloadPaths = resourceCache.GetPreloadPathsOfRoomItem (roomItemId);
		this.Set (preloadPaths, onLoadEnded, isShowLoader);
	}

	/// <summary>
	/// A costume that is not found adds no paths; a null list returns without calling onLoadEnded.
	/// </summary>
	public void SetAvatar(IList<AvatarData> avatarDataList, Action onLoadEnded, bool isShowLoader = true)
	{
		if (avatarDataList == null) {return;}

		List<string> preloadPaths = new List<string>();
		RoomResourcesCache resourceCache = RoomResourcesCache.instance;
		for (int i = 0; i < avatarDataList.Count; i++) {
			List<string> avatarPaths = resourceCache.GetPreloadPathsOfAvatar (avatarDataList [i].costumeId);
			if (avatarPaths != null) {
				preloadPaths.AddRange (avatarPaths);
			}
		}

		this.Set (preloadPaths, onLoadEnded, isShowLoader);
	}

	public void SetAvatar(int costumeId, Action onLoadEnded, bool isShowLoader = true)
	{
		RoomResourcesCache resourceCache = RoomResourcesCache.instance;
		List<string> preloadPaths = resourceCache.GetPreloadPathsOfAvatar (costumeId);
		this.Set (preloadPaths, onLoadEnded, isShowLoader);
	}

	public void SetAvatar(int[] costumeIds, Action onLoadEnded, bool isShowLoader = true)
	{
		RoomResourcesCache resourceCache = RoomResourcesCache.instance;
		List<string> preloadPaths = new List<string>();
		for (int i = 0; i < costumeIds.Length; i++) {
			List<string> avatarPaths = resourceCache.GetPreloadPathsOfAvatar (costumeIds [i]);
			if (avatarPaths != null) {
				preloadPaths.AddRange (avatarPaths);
			}
		}
		this.Set (preloadPaths, onLoadEnded, isShowLoader);
	}
}
