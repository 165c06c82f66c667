/// <summary>
/// UserSqlite Type Sqlite
/// </summary>
using UnityEngine;

// UserSqlite SqlComponent
public sealed class UserSqlite : MyAppSqlite {

	////////////////////////////////////////////////////////////////
	// 初期設定
	////////////////////////////////////////////////////////////////

	// コンストラクタ
	// シングルトンなので同じSQLを2度作成することはできない
	private UserSqlite () {
	}

	//////////////////////////////////////////////////
	// getter / setter 系

	// workDbNameを書き換え
	public override string workDbName {
		get {
			// Each singleton points at its own file, so two instances of one class would share and
			// contend for the same database.
			return DEFINE_APP.FILE.GetFilePathDb("user.db", false);
		}
	}

	// シングルトン用
	private static UserSqlite _instance = new UserSqlite ();
	/// <summary>
	/// Created once by the static initializer; the private constructor keeps every caller on this
	/// one object.
	/// </summary>
	public static UserSqlite instance {
		get {
			return _instance;
		}
	}

}
