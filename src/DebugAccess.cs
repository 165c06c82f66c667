/*
 * Holds debug-only helpers. DebugAccess sends one login-style request through ApiAccess when its
 * view prepares, and finishes preparation only from the success callback. DebugData reads a start
 * page and panel out of a nested "start" map. DebugLogic rebuilds a JSON array of flat records
 * into a cols/rows table. AppKvsDebug is a lazily created singleton store of debug settings, where
 * each value has a companion "is set" flag. GroupData is a read-only holder of avatar group
 * settings.
 */
using System;
using System.Collections.Generic;

public class DebugAccess : PrefabBehaviour
{
	/// <summary>
	/// Preparation is not finished here. ViewPreped is reached only through the request's success
	/// callback.
	/// </summary>
	protected override void	ViewActionPrep () {
		StartAccess ();
	}

	public void		StartAccess () {
		var api = "203.0.113.26:12080/auth/login/index";

		// The body has a "common" section and an "action" section, each a map of string values.
		var dic = new Dictionary<object, object> {
			{
				"common", new Dictionary<object, object> {
					{ "user_id", "1000000000" },
					{ "token", "YOUR_TOKEN_HERE" },
				}
			},
			{ 
				"action", new Dictionary<object, object> {
					{ "reset_flg", "0" },
					{ "uuid", "10" },
				}
			}
		};

		// ApiAccessSuccess is the only callback passed, so nothing here calls ViewPreped if the
		// request does not succeed.
		var access = new ApiAccess (api, dic, ApiAccessSuccess);
		access.AccessStart ();
	}

	/// <summary>
	/// Logs at error level so the success shows up under the "Develop" tag, then signals that the
	/// view is prepared.
	/// </summary>
	private void	ApiAccessSuccess (ServerAccess access, AppData success) {
		AppDebug.LogError ("ApiAccess Success", "Develop");
		ViewPreped ();
	}
}

public static class DebugData
{
	private static AppData	_appData = null;
	public static AppData	appData {
		get {
			return null;
		}
	}

	private static bool checkedData = false;

	/// <summary>
	/// Clears the cache flag and the cached data so that later reads start again.
	/// </summary>
	public static void	Reset () {
		checkedData = false;
		_appData = null;
	}

	public static string	uuid {
		get {
			return null;
		}
	}

	/// <summary>
	/// Builds an option only when a page id other than NONE was read. page_param defaults to an
	/// empty string, so "start" with page_id but no page_param still yields an option with "". An
	/// explicit null page_param yields null.
	/// </summary>
	public static PageDisplayOption		startPage {
		get {
			var page_id = DEFINE_APP.PAGE_ID.NONE;
			var page_param = string.Empty;
			if ( appData != null && appData.ContainsKey ("start") && appData ["start"].ContainsKey ("page_id") ) {
				page_id = (DEFINE_APP.PAGE_ID)(int)appData ["start"] ["page_id"];
			}
			if ( appData != null && appData.ContainsKey ("start") && appData ["start"].ContainsKey ("page_param") ) {
				page_param = (string)appData ["start"] ["page_param"];
			}
			if ( page_id != DEFINE_APP.PAGE_ID.NONE && page_param != null ) {
				return AppDisplayOptions.GetPageDisplayOption (page_id, page_param);
			}
			return null;
		}
	}

	/// <summary>
	/// A panel is resolved only when a start page also resolves, so this getter evaluates startPage
	/// first.
	/// </summary>
	public static PanelDisplayOption	startPanel {
		get {
			if ( startPage == null ) {
				return null;
			}
			var panel_id = DEFINE_APP.PANEL_ID.NONE;
			var panel_param = string.Empty;
			if ( appData != null && appData.ContainsKey ("start") && appData ["start"].ContainsKey ("panel_param") ) {
				panel_id = (DEFINE_APP.PANEL_ID)(int)appData ["start"] ["panel_id"];
			}
			if ( appData != null && appData.ContainsKey ("start") && appData ["start"].ContainsKey ("panel_param") ) {
				panel_param = (string)appData ["start"] ["panel_param"];
			}
			if ( panel_id != DEFINE_APP.PANEL_ID.NONE && panel_param != null ) {
				return AppDisplayOptions.GetPanelDisplayOption (panel_id, panel_param);
			}
			return null;
		}
	}
}

public class	DebugLogic
{
	public static void	Awake () {
		try{
		} catch ( Exception _e ) {
			UnityEngine.Debug.LogError (_e.Message);
		}

		return;
	}

	/// <summary>
	/// Logs the temp path, then passes a fixed two-record sample to the string overload.
	/// </summary>
	public static void	RemakeJson () {
		UnityEngine.Debug.Log (DEFINE_APP.FILE.TEMP_PATH);
		string	json = string.Empty;
		json += "[";
		json += "{\"item_id\":\"30001001\",\"parent_item_id\":\"30001\",\"offset_z\":\"0\",\"offset_x\":\"0\",\"offset_y\":\"0\",\"depth\":\"5\",\"width\":\"1\",\"height\":\"1\",}";
		json += "{\"item_id\":\"30001002\",\"parent_item_id\":\"30001\",\"offset_z\":\"0\",\"offset_x\":\"1\",\"offset_y\":\"0\",\"depth\":\"1\",\"width\":\"3\",\"height\":\"1\",}";
		json += "\n]";
		RemakeJson ( json );
	}

	/// <summary>
	/// Turns an array of flat records into {"cols": [...], "rows": [[...], ...]}. Column names come
	/// from the first record's keys, in enumeration order. Each row keeps its own record's value
	/// order, so rows with other keys or another key order will not line up with cols.
	/// </summary>
	public static void	RemakeJson ( string _jsonText ) {
		var	list = MiniJsonData.Deserialize ( _jsonText );
		List<object>	colsList = new List<object>();
		List<object>	rowsList = new List<object>();
		var	isFirst = true;
		foreach ( AppData _row in list ) {
			List<object> rowList = new List<object>();
			foreach ( KeyValuePair<object, object> _kvp in _row ) {
				rowList.Add ( (string)(AppData)_kvp.Value );
				// isFirst is true only for the first record, so cols is filled once. With the
				// sample, cols gets the nine keys of item 30001001.
				if ( isFirst ) {
					colsList.Add ((string) _kvp.Key);
				}
			}
			rowsList.Add ( rowList );
			if ( isFirst ) {
				isFirst = false;
			}
		}
		Dictionary<string, object>	setList = new Dictionary<string, object> ();
		setList.Add ("cols", colsList);
		setList.Add ("rows", rowsList);
		// Logs the result at error level rather than returning it.
		UnityEngine.Debug.LogError ( MiniJSON.Json.Serialize ( setList ));
	}
}

/// <summary>
/// 仕様
///     デバック処理を行うためのKVSです。
/// </summary>
public sealed class AppKvsDebug : AppKvsBase
{
	/// <summary>
	/// シングルトン処理
	/// </summary>
	private static AppKvsDebug	_instance = null;
	/// <summary>
	/// Private, so the only way to get an instance is the instance getter.
	/// </summary>
	private AppKvsDebug () : base ( LocalSqlite.instance, "debug", string.Empty, false )
	{
		
	}
	/// <summary>
	/// Creates the store on first access and reuses it until Reset clears the field.
	/// </summary>
	public static AppKvsDebug	instance {
		get {
			if ( _instance != null ) {
				return _instance;
			}
			_instance = new AppKvsDebug ();
			return _instance;
		}
	}
	
	/// <summary>
	/// Only the four "is set" flags get defaults, all 0. The value keys themselves are left unset.
	/// </summary>
	protected override TreeData	GetDefaultData () {
		TreeData	data = base.GetDefaultData ();

		data [KEY.SERVER_TYPE_IS_SET] = 0;

		data [KEY.LOG_FILE_FLG_IS_SET] = 0;

		data [KEY.LOG_ALL_FLG_IS_SET] = 0;

		data [KEY.USE_THREAD_FLG_IS_SET] = 0;
		
		return data;
	}

	/// <summary>
	/// 現在のKVSが持つデータを破棄する関数
	/// </summary>
	public override void	Reset () {
		// Drops the singleton before the base reset, so the next instance access builds a new
		// store.
		_instance = null;
		base.Reset ();
	}

	/// キーの名前空間
	public static class KEY
	{
		/// サーバーの接続タイプ
		public static readonly string SERVER_TYPE = "SERVER_TYPE";

		/// サーバーの接続タイプを設定済みか
		public static readonly string SERVER_TYPE_IS_SET = "SERVER_TYPE_IS_SET";

		/// エラー発生時のログをファイルに出力するか
		public static readonly string LOG_FILE_FLG = "LOG_FILE_FLG";

		/// エラー発生時のログ出力先を設定済みか
		public static readonly string LOG_FILE_FLG_IS_SET = "LOG_FILE_FLG_IS_SET";

		/// 開発用 ログを全て出力するか
		public static readonly string LOG_ALL_FLG = "LOG_ALL_FLG";

		/// 開発用 ログを全て出力するか 設定済みか
		public static readonly string LOG_ALL_FLG_IS_SET = "LOG_ALL_FLG_IS_SET";

		/// 開発用 スレッドを使用するか
		public static readonly string USE_THREAD_FLG = "USE_THREAD_FLG";

		/// 開発用 スレッドを使用するか 設定済みか
		public static readonly string USE_THREAD_FLG_IS_SET = "USE_THREAD_FLG_IS_SET";
	};

	/// サーバーの接続タイプ
	public DEFINE_APP.ACCESS.SERVER_TYPE		serverType {
		// int.MinValue is passed as the fallback for when SERVER_TYPE has no stored value. Check
		// serverTypeIsSet before trusting the result.
		get { return (DEFINE_APP.ACCESS.SERVER_TYPE)GetInt (KEY.SERVER_TYPE, int.MinValue); }
		set {
			// Each setter in this class marks its flag true before it stores the value, so any
			// value written through a property counts as set.
			serverTypeIsSet = true;
			SetInt (KEY.SERVER_TYPE, (int)value);
		}
	}
	
	/// サーバーの接続タイプを設定済みか
	public bool				serverTypeIsSet {
		get { return GetBool (KEY.SERVER_TYPE_IS_SET); }
		set { SetBool (KEY.SERVER_TYPE_IS_SET, value); }
	}

	/// エラー発生時のログをファイルに出力するか
	public bool				isLogFile {
		get { return GetBool (KEY.LOG_FILE_FLG); }
		set {
			isLogFileIsSet = true;
			SetBool (KEY.LOG_FILE_FLG, value);
		}
	}
	
	/// エラー発生時のログ出力先を設定済みか
	public bool				isLogFileIsSet {
		get { return GetBool (KEY.LOG_FILE_FLG_IS_SET); }
		set { SetBool (KEY.LOG_FILE_FLG_IS_SET, value); }
	}

	/// 開発用 ログを全て出力する
	public bool				isLogAll {
		get { return GetBool (KEY.LOG_ALL_FLG); }
		set {
			isLogAllIsSet = true;
			SetBool (KEY.LOG_ALL_FLG, value);
		}
	}
	
	/// 開発用 ログを全て出力するか 設定済みか
	public bool				isLogAllIsSet {
		get { return GetBool (KEY.LOG_ALL_FLG_IS_SET); }
		set { SetBool (KEY.LOG_ALL_FLG_IS_SET, value); }
	}

	/// 開発用 スレッドを使用する
	public bool				isUseThread {
		get { return GetBool (KEY.USE_THREAD_FLG); }
		set {
			isUseThreadIsSet = true;
			SetBool (KEY.USE_THREAD_FLG, value);
		}
	}
	
	/// 開発用 スレッドを使用するか 設定済みか
	public bool				isUseThreadIsSet {
		get { return GetBool (KEY.USE_THREAD_FLG_IS_SET); }
		set { SetBool (KEY.USE_THREAD_FLG_IS_SET, value); }
	}
}

public class	GroupData
{
	/// <summary>
	/// The layers list is stored by reference, so later changes by the caller show through this
	/// object.
	/// </summary>
	public GroupData ( DEFINE_APP.AVATAR.GROUP groupId, List<DEFINE_APP.AVATAR.LAYER> layers, bool equipShop, bool equipCloset ) {
		this.group_id = groupId;
		this.layers = layers;
		this.equipShop = equipShop;
		this.equipCloset = equipCloset;
	}

	public DEFINE_APP.AVATAR.GROUP	group_id { get; private set; }
	public List<DEFINE_APP.AVATAR.LAYER>	layers { get; private set; }
	public bool		equipShop { get;  private set; }
	public bool		equipCloset { get; private set; }
}
