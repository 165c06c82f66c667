/// <summary>
/// LocalSqlite Type Sqlite
/// </summary>
using UnityEngine;

// LocalSqlite SqlComponent
public sealed class LocalSqlite : MyAppSqlite {

	////////////////////////////////////////////////////////////////
	// 初期設定
	////////////////////////////////////////////////////////////////

	// コンストラクタ
	// シングルトンなので同じSQLを2度作成することはできない
	private LocalSqlite () {
	}

	//////////////////////////////////////////////////
	// getter / setter 系

	// workDbNameを書き換え
	public override string workDbName {
		get {
			// The local database keeps the base key, unlike master, system and resource, which
			// override it.
			return DEFINE_APP.FILE.GetFilePathDb("local.db", false);
		}
	}

	// シングルトン用
	private static LocalSqlite _instance = new LocalSqlite ();
	public static LocalSqlite instance {
		get {
			return _instance;
		}
	}

}
