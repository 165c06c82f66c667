/// <summary>
/// SystemSqlite Type Sqlite
/// </summary>
using UnityEngine;
using System.Collections.Generic;

// SystemSqlite SqlComponent
public sealed class SystemSqlite : MyAppSqlite {
	
	////////////////////////////////////////////////////////////////
	// 初期設定
	////////////////////////////////////////////////////////////////
	
	// コンストラクタ
	// シングルトンなので同じSQLを2度作成することはできない
	private SystemSqlite () {
	}
	
	//////////////////////////////////////////////////
	// 状態
	//////////////////////////////////////////////////
	
	// getter / setter 系
	
	// workDbNameを書き換え
	public override string workDbName {
		get {
			// Builds the path for "system.db".
			return DEFINE_APP.FILE.GetFilePathDb("system.db", false);
		}
	}
	
	// keyを書き換え
	public override string key {
		get {
			// Uses the same configured decryption key as the master and resource databases.
			return APP_CONFIG.SECURITY.KEY_DB_DECRYPT_STR;
		}
	}
	
	// シングルトン用
	private static SystemSqlite _instance = new SystemSqlite ();
	public static SystemSqlite instance {
		// == 使い方 == 
		// SystemSqlite.instance
		get {
			return _instance;
		}
	}
	
	// システム用のやつ
	public override int version {
		// Read once and cached like the other versions: -1 means unread, and 0 is kept after a
		// failed read until ResetDB.
		get {
			// データベースファイルを持ってない
			if (!isHaveDb) {
				return _version;
			}
			
			// 取得済み
			if (!_version.Equals (-1)) {
				return _version;
			}
			
			// 再取得のため0にしておく
			_version = 0;
			
			// Reads "version" from the "SYSTEM" row of sys_version. Exceptions are swallowed, so
			// the getter returns 0 on failure.
			try {
				// バージョン取得専用SQLで取得する
				AppData d = GetListAll ("sys_version");
				// キャスト失敗したらSqlExceptionになるので、try-catchでExceptionを取り消す
				_version = (int)d ["SYSTEM"] ["version"];
			}
			catch (AppException ex) {
				ex.Remove ();
			}
			catch {
			}
			
			return _version;
		}
	}
	
}
