/// <summary>
/// ResourceSqlite Type Sqlite
/// </summary>
using UnityEngine;
using System.Collections.Generic;

// ResourceSqlite SqlComponent
public sealed class ResourceSqlite : MyAppSqlite {
	
	////////////////////////////////////////////////////////////////
	// 初期設定
	////////////////////////////////////////////////////////////////
	
	// コンストラクタ
	// シングルトンなので同じSQLを2度作成することはできない
	private ResourceSqlite () {
	}
	
	//////////////////////////////////////////////////
	// 状態
	//////////////////////////////////////////////////
	
	// getter / setter 系
	
	// workDbNameを書き換え
	public override string workDbName {
		get {
			// Builds the path for "resource.db" the same way as the other databases.
			return DEFINE_APP.FILE.GetFilePathDb("resource.db", false);
		}
	}
	
	// keyを書き換え
	public override string key {
		get {
			// Uses the same configured decryption key as the master and system databases.
			return APP_CONFIG.SECURITY.KEY_DB_DECRYPT_STR;
		}
	}
	
	// シングルトン用
	private static ResourceSqlite _instance = new ResourceSqlite ();
	public static ResourceSqlite instance {
		// == 使い方 == 
		// ResourceSqlite.instance
		get {
			return _instance;
		}
	}


	// リソースバージョン
	public override int version {
		// The same caching rule as the master version applies: -1 means not yet read, 0 means a
		// read was attempted and failed, and only ResetDB restores -1 for a fresh read.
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
			
			// Reads "version" from the "RESOURCE" row of resource_version. Any failure is
			// swallowed, leaving 0.
			try {
				// バージョン取得専用SQLで取得する
				AppData d = GetListAll ("resource_version");
				// キャスト失敗したらSqlExceptionになるので、try-catchでExceptionを取り消す
				_version = (int)d ["RESOURCE"] ["version"];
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
