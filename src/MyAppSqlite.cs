/// <summary>
/// MyAppSqlite
/// </summary>
using UnityEngine;

/// <summary>
/// Base for the app's database singletons; _version holds -1 until a subclass reads a version, and
/// ResetDB puts it back to -1.
/// </summary>
public class MyAppSqlite : AppSqlite {

	// 携帯端末にデータを閉じ込めるので、定義ファイルを修正しない限り
	// ここは変えない
	protected int _version = -1; // バージョン

	////////////////////////////////////////////////////////////////
	// 初期設定
	////////////////////////////////////////////////////////////////

	// コンストラクタ
	public MyAppSqlite () {
	}

	//////////////////////////////////////////////////
	// getter / setter 系

	// solidのDBファイルのパスを返す
	public override string workDbDir {
		get {
			return DEFINE_APP.FILE.TEMP_PATH;
		}
	}


	//////////////////////////////////////////////////
	// 機能系

	/// <summary>
	/// データベースをリセットする
	/// </summary>
	public override void ResetDB () {
		// データへ依存する情報をnullへセット
		_version = -1;

		// 全体クラスの処理
		base.ResetDB ();

	}
	
}
