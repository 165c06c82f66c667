/// <summary>
/// 中断系アプリケーションデータ保存クラス
/// 各種定数 + 以下の機能を提供する
/// データベースはl_kvsテーブルを使用する 
/// </summary>
public sealed class AppKvsBreak
{
	/*---------------------------------
	 * シングルトン化
	 ---------------------------------*/
	/// <summary>
	/// インスタンス
	/// </summary>
	private static AppKvsBreak _instance;
	
	/// <summary>
	/// このクラスのインスタンスを返す
	/// </summary>
	public static AppKvsBreak instance
	{
		get
		{
			// Lazily creates the singleton; Reset only clears this static reference, so the next
			// access builds a fresh instance.
			if(_instance != null) return _instance;
			_instance = new AppKvsBreak();
			return _instance;
		}
	}
	
	/// <summary>
	/// 保持しているインスタンスを解放し、インスタンスを空にする
	/// </summary>
	public void Reset()
	{
		_instance = null;
	}
	
	private AppSqlite sqlite { get { return UserSqlite.instance; } }

	private string sqliteKeyName		= "break";
	
	public GM_BREAK_STATUS breakDataStatus;

	public enum GM_BREAK_STATUS
	{
		NONE = 0,
		BEFORE_GAME,
		ON_PLAYING,
		ON_PAUSE,
		BEFORE_SEND
	}

	/// <summary>
	/// 指定したパネルの中断データを削除する
	/// </summary>
	/// <param name="panelId"></param>
	public void ClearTemporarySaveData(DEFINE_APP.PANEL_ID panelId){
		// Each row is identified by the "break" key plus a tag holding the panel id as an integer,
		// giving one row per panel.
		string query = $"DELETE FROM l_kvs WHERE key = '{sqliteKeyName}' AND tag = '{(int)panelId}'";
		sqlite.Query(query.ToString());
	}

	//ミニゲームの中断データがあるかどうか
	public bool IsMiniGameTemporarySaveData(){
		string query = $"SELECT * FROM l_kvs WHERE key = '{sqliteKeyName}'";
		AppData result = sqlite.GetListBySQL(query , new string[] {"key","tag"});
		// True when the list result holds at least one row under the "break" key, whatever its
		// panel.
		if(result.ContainsKey(sqliteKeyName) == false) return false;
		return result[sqliteKeyName].Count > 0;
	}

	//中断データを保存しているパネルのパネルIdを取得する
	public DEFINE_APP.PANEL_ID GetMiniGameTemporarySaveDataTag(){
		// Without any saved row, this returns NONE before the second query runs.
		if (!IsMiniGameTemporarySaveData()) return DEFINE_APP.PANEL_ID.NONE;

		string query = $"SELECT tag FROM l_kvs WHERE key = '{sqliteKeyName}'";
		AppData result = sqlite.GetDataBySQL(query , new string[] {"key","tag"});
		AppDataDump.DumpData(result , "GetMiniGameTemporarySaveDataTag", "Develop");
		if(result.ContainsKey("tag")){
			// The tag column is cast straight to the panel id; a result without a tag entry falls
			// through to NONE.
			int id = (int)result["tag"];
			return (DEFINE_APP.PANEL_ID)id;
		}
		return DEFINE_APP.PANEL_ID.NONE;
	}

	//指定したパネルの中断データがあるかどうか
	public bool IsMiniGameTemporarySaveData(DEFINE_APP.PANEL_ID panelId){
		string query = $"SELECT * FROM l_kvs WHERE key = '{sqliteKeyName}' AND tag = '{(int)panelId}'";
		AppData queryResult = sqlite.GetDataBySQL(query, new string[] {"key", "tag"});
		return queryResult.Count > 0;
	}

	/// <summary>
	/// 中断データを登録する
	/// </summary>
	/// <param name="panelId"></param>
	/// <param name="saveData"></param>
	public void SetMiniGameTemporarySaveData(DEFINE_APP.PANEL_ID panelId , AppData saveData){
		// Writes under the same key and tag pair that the queries above read, with the panel id as
		// a decimal string.
		sqlite.SetKVS(sqliteKeyName, saveData, ((int)panelId).ToString());
	}

	//指定したパネルの中断データを取得する
	public AppData GetMiniGameTemporarySaveData(DEFINE_APP.PANEL_ID panelId){
		// Loads through AppKvsBase using the same key and panel tag as
		// SetMiniGameTemporarySaveData, and returns its kvsData.
		AppKvsBase kvs = new AppKvsBase(sqlite , sqliteKeyName , ((int)panelId).ToString(), false);
		return kvs.kvsData;
	}
}
