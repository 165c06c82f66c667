using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 端末内ファイル管理
/// Keeps the temp folder (DEFINE_APP.FILE.TEMP_PATH): local file read/write, the master and
/// resource versions the server reports, and bringing the master tables up to date after each
/// API reply (MasterAccess downloads through ResourceDownLoad / AccessMonoManager).
/// </summary>
public class FileManager
{
	private static FileManager _instance = null;
	public static FileManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new FileManager();
			}
			return _instance;
		}
	}

	public bool isReady { get; private set; }
	public bool isError { get; private set; }

	// The versions in the last reply's common (master_version, resource_version).
	public int versionMaster { get; private set; }
	public int versionResource { get; private set; }

	// Files whose write has not finished yet (full paths).
	private readonly HashSet<string> writingFiles = new HashSet<string>();

	private FileManager() {}

	/// <summary>
	/// 初期化: makes the temp folders the databases and downloads go to.
	/// </summary>
	public IEnumerator InitIE()
	{
		isReady = false;
		isError = false;
		try
		{
			Directory.CreateDirectory(DEFINE_APP.FILE.TEMP_PATH);
			Directory.CreateDirectory(Path.Combine(DEFINE_APP.FILE.TEMP_PATH, DEFINE_APP.FILE.RESOURCE_DIRS[DEFINE_APP.FILE.RESOURCE_TYPE.DB]));
			Directory.CreateDirectory(DEFINE_APP.FILE.TEMP_PATH + "mst/");
			// A new install has no key-value stores yet: they start as empty l_kvs tables.
			foreach (AppSqlite kvs in new AppSqlite[] { LocalSqlite.instance, UserSqlite.instance })
			{
				if (kvs.isHaveDb) continue;
				SQLiteDB db = new SQLiteDB();
				db.Open(kvs.workDbPath);
				db.Close();
				kvs.Query("CREATE TABLE IF NOT EXISTS l_kvs (key TEXT NOT NULL, tag TEXT NOT NULL, value TEXT, PRIMARY KEY (key, tag))");
			}
		}
		catch (Exception e)
		{
			AppDebug.LogError("FileManager InitIE: " + e.Message, "File");
			isError = true;
		}
		isReady = true;
		yield break;
	}

	/// <summary>
	/// キャッシュ削除後などに状態を初期化する (InitIE runs again on the next scene load).
	/// </summary>
	public void ResetFileManager()
	{
		isReady = false;
		isError = false;
		versionMaster = 0;
		versionResource = 0;
		writingFiles.Clear();
		MasterDataPack.Reset();
		ResourceDataPack.Reset();
	}

	/// <summary>
	/// サーバーのバージョン情報を保持する
	/// </summary>
	public void SetVersion(AppData common)
	{
		if (common == null)
		{
			return;
		}
		if (common.IsInt("master_version"))
		{
			versionMaster = (int)common["master_version"];
		}
		if (common.IsInt("resource_version"))
		{
			versionResource = (int)common["resource_version"];
		}
	}

	/// <summary>
	/// マスターデータ更新
	/// First the two admin tables when the server's version differs from the one they were
	/// fetched at, then the tables named (or, with none named, every table whose revision in
	/// admin_table_management differs from kvsLocal's TABLE_VERSION). cb(null) once all are in;
	/// a failed download takes ResourceDownLoad's own error path.
	/// </summary>
	public void UpdateDatabase(Action<AppError> cb, DEFINE_APP.ACCESS.LOADER_TYPE loaderType, string[] needResourceNames)
	{
		bool isVersionTable = IsOldAdminTable(MasterAccess.VERSION_TABLE_NAME, versionMaster);
		bool isResourceTable = IsOldAdminTable(MasterAccess.RESOURCE_TABLE_NAME, versionResource);
		if (!isVersionTable && !isResourceTable)
		{
			UpdateMasterTables(cb, loaderType, needResourceNames);
			return;
		}

		int fetchedMaster = versionMaster;
		int fetchedResource = versionResource;
		ResourceDownLoad dl = new ResourceDownLoad((AccessKeeper keeper) => {
			if (isVersionTable)
			{
				Cache.kvsLocal.SetTableVersion(MasterAccess.VERSION_TABLE_NAME, fetchedMaster);
			}
			if (isResourceTable)
			{
				Cache.kvsLocal.SetTableVersion(MasterAccess.RESOURCE_TABLE_NAME, fetchedResource);
			}
			Cache.kvsLocal.SaveTableVersion();
			MasterDataPack.Reset();
			ResourceDataPack.Reset();
			UpdateMasterTables(cb, loaderType, needResourceNames);
		});
		if (isVersionTable)
		{
			dl.AddMaster(MasterAccess.VERSION_TABLE_NAME);
		}
		if (isResourceTable)
		{
			dl.AddMaster(MasterAccess.RESOURCE_TABLE_NAME);
		}
		AppMgrs.access.AccessKeeperSet(dl, loaderType, false);
	}

	private bool IsOldAdminTable(string tableName, int version)
	{
		if (!File.Exists(DEFINE_APP.FILE.GetMasterRootPath(tableName)))
		{
			return true;
		}
		return Cache.kvsLocal.GetTableVersion(tableName) != version;
	}

	private void UpdateMasterTables(Action<AppError> cb, DEFINE_APP.ACCESS.LOADER_TYPE loaderType, string[] needResourceNames)
	{
		string[] tableNames = needResourceNames != null ? needResourceNames : MasterAccess.GetUpdateMasters();
		ResourceDownLoad dl = new ResourceDownLoad((AccessKeeper keeper) => {
			Cache.kvsLocal.SaveTableVersion();
			// Tables are read again from the new files.
			MasterDataPack.Reset();
			cb(null);
		});
		bool isAny = false;
		foreach (string tableName in tableNames)
		{
			if (IsNeedMaster(tableName))
			{
				dl.AddMaster(tableName);
				isAny = true;
			}
		}
		if (!isAny)
		{
			cb(null);
			return;
		}
		AppMgrs.access.AccessKeeperSet(dl, loaderType, false);
	}

	// A table is fetched when the server lists it and the local copy is missing or of another revision.
	private bool IsNeedMaster(string tableName)
	{
		if (tableName == MasterAccess.VERSION_TABLE_NAME || tableName == MasterAccess.RESOURCE_TABLE_NAME)
		{
			return true;
		}
		AdminTableManagement table;
		if (!Cache.mst.tableManagement.TryGetValue(tableName, out table))
		{
			return false;
		}
		if (!File.Exists(DEFINE_APP.FILE.GetMasterRootPath(tableName)))
		{
			return true;
		}
		return Cache.kvsLocal.GetTableVersion(tableName) != table.revision;
	}

	/// <summary>
	/// ダウンロードが必要か: masters by revision; other files only when the server lists them for
	/// this OS (a local copy is then checked by LocalFileIsIn / CheckSum when the access runs).
	/// </summary>
	public bool IsNeedResource(ResourceAccess access)
	{
		if (access is MasterAccess)
		{
			return IsNeedMaster((access as MasterAccess).tableName);
		}
		return Cache.resource.GetResourceFileOne(access.fileName) != null;
	}

	/// <summary>
	/// ACBがダウンロード済みで読み込めるか (path like "cri_acb/se_main.acb").
	/// </summary>
	public bool IsNeedAcb(string path)
	{
		return LocalFileIsIn(DEFINE_APP.FILE.TEMP_PATH, path, false);
	}

	/// <summary>
	/// サーバー/端末上のファイル名. Hashed (MD5 hex of the relative path) when the server setting
	/// hashes resource names or isForce is set; else the path as it is.
	/// </summary>
	public string HashFilename(string path, bool isForce)
	{
		if (!isForce && !DEFINE_APP.ACCESS.serverPathSetting.isResourceNameHash)
		{
			return path;
		}
		return GetMd5(Encoding.UTF8.GetBytes(path));
	}

	/// <summary>
	/// チェックサム: the bytes against the md5 the resource table lists for the file. Files it
	/// does not list, and servers without checksums, pass.
	/// </summary>
	public bool CheckSum(string fileName, byte[] bytes)
	{
		if (!DEFINE_APP.ACCESS.serverPathSetting.isResourceCeckSum)
		{
			return true;
		}
		string md5 = Cache.resource.GetResourceFileMd5Value(fileName);
		if (string.IsNullOrEmpty(md5))
		{
			return true;
		}
		if (bytes == null)
		{
			return false;
		}
		return string.Equals(md5, GetMd5(bytes), StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// ローカルファイル書き込み. A file the resource table lists records its md5 in kvsLocal
	/// (saved by SaveMd5Value), so a later version on the server is seen as new.
	/// </summary>
	public void LocalFileWrite(string dir, string fileName, byte[] bytes, Action<Exception> errorCallback, bool isRealName, Action done)
	{
		string path = GetLocalPath(dir, fileName, isRealName);
		writingFiles.Add(path);
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, bytes ?? new byte[0]);
			if (IsTempDir(dir))
			{
				string md5 = Cache.resource.GetResourceFileMd5Value(fileName);
				if (!string.IsNullOrEmpty(md5))
				{
					Cache.kvsLocal.SetMd5(fileName, md5);
				}
			}
		}
		catch (Exception e)
		{
			AppDebug.LogError("LocalFileWrite " + path + ": " + e.Message, "File");
			if (errorCallback != null)
			{
				errorCallback(e);
			}
		}
		finally
		{
			writingFiles.Remove(path);
		}
		if (done != null)
		{
			done();
		}
	}

	/// <summary>
	/// ローカルファイル読み込み (null when missing or unreadable).
	/// </summary>
	public byte[] LocalFileRead(string dir, string fileName, bool isRealName, Action done)
	{
		string path = GetLocalPath(dir, fileName, isRealName);
		byte[] bytes = null;
		try
		{
			if (File.Exists(path))
			{
				bytes = File.ReadAllBytes(path);
			}
		}
		catch (Exception e)
		{
			AppDebug.LogError("LocalFileRead " + path + ": " + e.Message, "File");
		}
		if (done != null)
		{
			done();
		}
		return bytes;
	}

	/// <summary>
	/// ローカルにあるか: written completely, and for a file the resource table lists, of the md5 it lists now.
	/// </summary>
	public bool LocalFileIsIn(string dir, string fileName, bool isRealName)
	{
		string path = GetLocalPath(dir, fileName, isRealName);
		if (writingFiles.Contains(path) || !File.Exists(path))
		{
			return false;
		}
		if (IsTempDir(dir))
		{
			string md5 = Cache.resource.GetResourceFileMd5Value(fileName);
			if (!string.IsNullOrEmpty(md5) && md5 != Cache.kvsLocal.GetMd5Value(fileName))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// ローカルファイル削除 (relPath is the on-disk name under dir when isRealName).
	/// </summary>
	public void LocalFileDelete(string dir, string relPath, bool isRealName)
	{
		string path = GetLocalPath(dir, relPath, isRealName);
		try
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
		catch (Exception e)
		{
			AppDebug.LogError("LocalFileDelete " + path + ": " + e.Message, "File");
		}
		if (IsTempDir(dir))
		{
			Cache.kvsLocal.RemoveMd5(relPath);
		}
	}

	private string GetLocalPath(string dir, string fileName, bool isRealName)
	{
		string name = isRealName ? fileName : HashFilename(fileName, false);
		return Path.GetFullPath(Path.Combine(dir, name));
	}

	private static bool IsTempDir(string dir)
	{
		return Path.GetFullPath(dir).TrimEnd('/', '\\') == Path.GetFullPath(DEFINE_APP.FILE.TEMP_PATH).TrimEnd('/', '\\');
	}

	private static string GetMd5(byte[] bytes)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(bytes);
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
