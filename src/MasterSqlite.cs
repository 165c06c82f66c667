/// <summary>
/// MasterSqlite Type Sqlite
/// </summary>
using UnityEngine;
using System.Collections.Generic;

// MasterSqlite SqlComponent
public sealed class MasterSqlite : MyAppSqlite {

	// マスターデータのクラス変数
	Dictionary<int, MstShopData> _mstShopData = null;

	////////////////////////////////////////////////////////////////
	// 初期設定
	////////////////////////////////////////////////////////////////

	// コンストラクタ
	// シングルトンなので同じSQLを2度作成することはできない
	private MasterSqlite () {
	}

	//////////////////////////////////////////////////
	// 状態
	//////////////////////////////////////////////////
	
	// getter / setter 系
	
	// workDbNameを書き換え
	public override string workDbName {
		// Builds the file path for "master.db" through DEFINE_APP.FILE.GetFilePathDb; the false
		// argument is passed through unchanged.
		get {
			return DEFINE_APP.FILE.GetFilePathDb("master.db", false);
		}
	}

	// keyを書き換え
	public override string key {
		get {
			// Supplies the configured decryption key string in place of the base key.
			return APP_CONFIG.SECURITY.KEY_DB_DECRYPT_STR;
		}
	}

	// シングルトン用
	private static MasterSqlite _instance = new MasterSqlite ();
	public static MasterSqlite instance {
		// == 使い方 == 
		// MasterSqlite.instance
		get {
			return _instance;
		}
	}

	// マスターバージョン
	public override int version {
		// _version is -1 until a read is attempted. Without a database file the cached value comes
		// back unchanged, possibly still -1. Otherwise it is set to 0 before reading, so a failed
		// read leaves 0 and is not retried until ResetDB puts -1 back.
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
			
			// Reads the "version" column of the "MASTER" row from m_version. A failed cast or
			// lookup is swallowed, and an AppException is also dropped with Remove, so the getter
			// returns 0 instead of throwing.
			try {
				// バージョン取得専用SQLで取得する
				AppData d = GetListAll ("m_version");
				// キャスト失敗したらSqlExceptionになるので、try-catchでExceptionを取り消す
				_version = (int)d ["MASTER"] ["version"];
			}
			catch (AppException ex) {
				ex.Remove ();
			}
			catch {
			}

			return _version;
		}
	}

	public Dictionary<int, MstShopData> shop {
		get {
			// Built once on first access from all rows of m_shop and reused afterwards. Each
			// string row key is parsed to an int, so a non-numeric key makes int.Parse throw and a
			// repeated key makes Add throw.
			if (_mstShopData == null) {
				_mstShopData = new Dictionary<int, MstShopData> ();
				AppData d = GetListAll ("m_shop");
				foreach (KeyValuePair<object, object> item in d) {
					_mstShopData.Add (int.Parse ((string)item.Key), new MstShopData (item.Value as AppData));
				}
			}
			return _mstShopData;
		}
	}
	
}
