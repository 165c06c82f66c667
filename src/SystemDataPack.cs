/// <summary>
/// SystemDataPack
/// </summary>

public class SystemDataPack : DataPack {

	// シングルトン
	private static SystemDataPack _instance = null;
	/// <summary>
	/// The public constructor allows extra instances beside the shared one returned by instance.
	/// </summary>
	public SystemDataPack () {
	}
	
	//////////////////////////////////////////////////
	// データ
	//////////////////////////////////////////////////
	
	// DBのインスタンス
	public SystemSqlite db {
		get {
			// Always hands back the single SystemSqlite instance, not a new one per pack.
			return SystemSqlite.instance;
		}
	}
	
	//////////////////////////////////////////////////
	// 初期設定
	//////////////////////////////////////////////////
	
	// インスタンスを返す
	public static SystemDataPack instance {
		// Creates the pack on first access. After Reset clears it, the next access creates a new
		// one.
		get {
			if (_instance != null) {
				// すでに作成されたインスタンス
				return _instance;
			} else {
				// 新規作成
				_instance = new SystemDataPack();
				return _instance;
			}
		}
	}
	
	// インスタンスを消す
	public static void Reset () {
		_instance = null;
	}
	
	// 初期化
	private void Init () {
	}
	
}
