/// <summary>
/// ResourceDataPack
/// </summary>
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the resource file list read from the admin resource table. It is reached through a lazily
/// created shared instance, and Reset drops that instance so the next access starts a fresh load.
/// </summary>
public class ResourceDataPack : DataPack {

	// シングルトン
	private static ResourceDataPack _instance = null;
	public ResourceDataPack () {
	}

	//////////////////////////////////////////////////
	// データ
	//////////////////////////////////////////////////

	// リソースファイルデータ
	private IDictionary<string, ResourceFileData> _resourceFileData = null;
	
	// DBのインスタンス
	public ResourceSqlite db {
		get {
			return ResourceSqlite.instance;
		}
	}
	
	//////////////////////////////////////////////////
	// 初期設定
	//////////////////////////////////////////////////
	
	// インスタンスを返す
	public static ResourceDataPack instance {
		get {
			if (_instance != null) {
				// すでに作成されたインスタンス
				return _instance;
			} else {
				// 新規作成
				_instance = new ResourceDataPack();
				return _instance;
			}
		}
	}
	
	// インスタンスを消す
	public static void Reset () {
		_instance = null;
	}


	// 全体の初期化
	public IEnumerator Init () {
		// Wraps InitResourceFile between two waits started as coroutines on AppMgrs.scene, so the
		// table load runs between them rather than at the first frame of Init.
		yield return AppMgrs.scene.StartCoroutine (UtilComponent.WaitForFPS (0f, 5));

		InitResourceFile ();

		yield return AppMgrs.scene.StartCoroutine (UtilComponent.WaitForFPS (0f, 5));

		yield return null;
	}

	// リソースファイル一覧
	private List<ResourceFileData> _fileAll = null;
	/// <summary>
	/// All three list getters first call InitResourceFile. They return null while the resource
	/// table does not exist.
	/// </summary>
	public List<ResourceFileData> fileAllList {
		get {
			// 取得してなかったら基本情報取得
			InitResourceFile ();
			return _fileAll;
		}
	}

	// リソースファイル必要なやつだけ
	private List<ResourceFileData> _fileMustList = null;
	public List<ResourceFileData> fileMustList {
		get {
			// 取得してなかったら基本情報取得
			InitResourceFile ();
			return _fileMustList;
		}
	}

	// リソースファイル削除するやつだけ
	private List<ResourceFileData> _fileRemoveList = null;
	public List<ResourceFileData> fileRemoveList {
		get {
			// 取得してなかったら基本情報取得
			InitResourceFile ();
			return _fileRemoveList;
		}
	}

	// リソースファイル一覧を返す
	public void InitResourceFile () {

		// 取得済みだったら返す
		if (_resourceFileData != null) {
			// A non-null _resourceFileData marks the load as done. If the table is missing it
			// stays null, so every later call checks Exists again.
			return;
		}

		// ////////////////////////////////////////////////////////////
		// テーブル存在チェック

		if (!Exists (DEFINE_APP.ACCESS.serverPathSetting.adminResourceTableName)) {
			// テーブルがない
			return;
		}

		// ////////////////////////////////////////////////////////////
		// テーブル存在してたら処理

		// リストの初期化
		_fileAll = new List<ResourceFileData> ();

		// マストのリソースリストの作成はマストリークエストの作成に依存する形に
		_fileMustList = new List<ResourceFileData> (DEFINE_APP.FILE.FILE_NAME.MUST_FILES);
		// The must list starts with the entries of MUST_FILES, and flagged table rows are appended
		// after them.
		_fileRemoveList = new List<ResourceFileData> ();
		
		// JSON取得
		IList<ResourceFileData> fData = null;
		// LoadDataList fills fData through the ref argument from the table named in the server
		// path setting.
		LoadDataList (DEFINE_APP.ACCESS.serverPathSetting.adminResourceTableName, ref fData);
		
		_resourceFileData = new Dictionary<string, ResourceFileData> ();
		
		// 展開
		for (int i = 0; i < fData.Count; ++ i) {
			
			// The checks run in this order: master rows are skipped, then remove-flagged rows go
			// only to the remove list (whatever their OS), then rows for another OS are skipped.
			// Only the remaining rows reach the all list, the must list when flagged, and the name
			// lookup.
			ResourceFileData f = fData [i];
			
			// master情報は飛ばす
			if (f.resourceType == DEFINE_APP.FILE.RESOURCE_TYPE.MASTER) {
				continue;
			}
			
			// 削除するファイルの作成
			if (f.isFrontRemove) {
				_fileRemoveList.Add (f);
				continue;
			}

			// 自分のOSアセットでなかったら飛ばす
			if (!f.isSelfOS) {
				continue;
			}

			// 必要なリストの作成
			if (f.isDLMust) {
				_fileMustList.Add (f);
			}

			// 一覧リストの作成
			_fileAll.Add (f);

			// キー対応付け
			_resourceFileData.Add (f.fileName, f);

		}

	}

	//////////////////////////////////////////////////////////
	// リソースファイル一覧を返す

	public ResourceFileData GetResourceFileOne (string fileName) {
		// 取得してなかったら基本情報取得
		InitResourceFile ();
		
		// This is null only when the resource table was not found.
		if (_resourceFileData == null) {
			// 何も登録されてない
			return null;
		}
		
		if (_resourceFileData.ContainsKey (fileName)) {
			return _resourceFileData [fileName];
		} else {
			return null;
		}
	}

	// 指定したファイルの情報を返す
	public string GetResourceFileMd5Value (string fileName) {

		// A null or empty name returns null before any table load is attempted.
		if (string.IsNullOrEmpty (fileName)) {
			return null;
		}

		// Returns null both for an unknown file name and for a known file with no row, so callers
		// can't tell the two apart.
		ResourceFileData d = GetResourceFileOne (fileName);

		if (d == null) {
			return null;
		}

		return d.md5Value;
	}
	
}
