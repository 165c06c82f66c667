/*
 * Keeps device-local settings as a singleton kvs over LocalSqlite under the "local" key. These
 * cover the sign-up and protocol flags, md5 hashes and versions of downloaded JSON tables, read
 * dates of operator info, read-id lists and card-list settings. The md5 and table-version maps are
 * parsed lazily from stored JSON strings into dictionaries and edited in memory behind a dirty
 * flag. They are written back only when SaveMd5Value or SaveTableVersion is called. The read-id
 * lists are parsed once from comma-separated strings and persisted at once on each addition.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class AppKvsLocal : AppKvsBase
{
	/*---------------------------------
	 * シングルトン化
	 ---------------------------------*/
	/// <summary>
	/// インスタンス
	/// </summary>
	private static AppKvsLocal _instance;
	
	/// <summary>
	/// このクラスのインスタンスを返す
	/// </summary>
	public static AppKvsLocal instance
	{
		get
		{
			// Lazily creates the singleton on first access.
			if(_instance != null) return _instance;
			_instance = new AppKvsLocal();
			return _instance;
		}
	}
	
	/// <summary>
	/// 保持しているインスタンスを解放し、インスタンスを空にする
	/// </summary>
	public override void Reset()
	{
		// Clearing the static reference first means the next instance access builds a new object
		// that reloads from storage; base.Reset then runs on this old instance.
		_instance = null;
		base.Reset();
	}

	public static class KEY
	{
		/// <summary>
		/// サインアップ済み YesNo
		/// </summary>
		public static readonly string SIGNUPED				= "SIGNUPED";

		/// <summary>
		/// チェックサム管理用ハッシュ
		/// </summary>
		public static readonly string MD5_VALUE				= "MD5_VALUE";

		/// <summary>
		/// jsonのバージョン管理
		/// </summary>
		public static readonly string TABLE_VERSION			= "TABLE_VERSION";

		/// <summary>
		/// 運営インフォメーショントピックバッジ表示日時
		/// </summary>
		public static readonly string READ_INFO_TOPIC		= "READ_INFO_TOPIC";

		/// <summary>
		/// 運営インフォメーショントピックバッジ表示日時(プッシュ別用)
		/// </summary>
		public static readonly string READ_INFO_WITH_TYPE   = "READ_INFO_WITH_TYPE";
		
		/// <summary>
		/// ルーム中本人パネルのラジオハウス登録キャラID
		/// </summary>
		public static readonly string RADIO_CHARA_ID		= "RADIO_CHARA_ID";

		/// <summary>
		/// プロトコル送信時にシリアルキー付与対象かどうか判定
		/// </summary>
		public static readonly string FIRST_PROTCOL			= "FIRST_PROTCOL";

		/// <summary>
		/// DLチェックのした目安判定
		/// </summary>
		public static readonly string DL_CHECK				= "DL_CHECK";

		/// <summary>
		/// 運営インフォメーションを既読したかのリスト
		/// </summary>
		public static readonly string INFO				    = "INFO";

		/// <summary>
		/// ルーム本人説明パネルを既読したかのリスト
		/// </summary>
		public static readonly string EXPLAIN_PANEL			= "EXPLAIN_PANEL";

		/// <summary>
		/// ルーム本人一覧 ソート設定 (デフォルト引継ぎ用)
		/// </summary>
		public static readonly string CARD_SORT				= "CARD_SORT";

		/// <summary>
		/// ルーム本人一覧 フィルター設定 (デフォルト引継ぎ用)
		/// </summary>
		public static readonly string CARD_FILTER			= "CARD_FILTER";

		/// <summary>
		/// ルーム本人一覧 順序設定 (デフォルト引継ぎ用)
		/// </summary>
		public static readonly string CARD_ORDER			= "CARD_ORDER";

		/// <summary>
		/// ルーム最近の出来事 順序設定 (デフォルト引継ぎ用)
		/// </summary>
		public static readonly string ROOM_RECENT_ORDER		= "ROOM_RECENT_ORDER";
	}

	/// <summary>
	/// db_Sqlite を生成する
	/// </summary>
	public AppKvsLocal() : base(LocalSqlite.instance, "local", string.Empty, false)
	{
	}

	/// <summary>
	/// Extends the base defaults with one entry per KEY constant, using the same value types the
	/// accessors below read back.
	/// </summary>
	protected override TreeData GetDefaultData(){
		TreeData data = base.GetDefaultData();
		data[KEY.SIGNUPED]			= 0;
		data[KEY.FIRST_PROTCOL]		= 0;
		data[KEY.DL_CHECK]			= 0;
		// The two JSON-backed entries start as an empty JSON object, so the lazy dictionary
		// getters start from an empty map.
		data[KEY.MD5_VALUE]			= "{}";
		data[KEY.TABLE_VERSION]		= "{}";
		// The minimum date is written in the same yyyy/MM/dd form that SetViewInfoTopic writes, so
		// the DateTime.Parse calls in the readers accept it.
		data[KEY.READ_INFO_TOPIC]	= DateTime.MinValue.ToString("yyyy/MM/dd");
		data[KEY.READ_INFO_WITH_TYPE]   = TreeData.Map;
		// A character id of -1 stands for no registered character.
		data[KEY.RADIO_CHARA_ID]	= -1;
		data[KEY.INFO]				= TreeData.Array;
		data[KEY.EXPLAIN_PANEL]		= TreeData.Array;

		data[KEY.CARD_SORT]			= 1;			//デフォルト：novelId順
		data[KEY.CARD_FILTER]		= 0;			//デフォルト：フィルターなし
		data[KEY.CARD_ORDER]		= 0;			//デフォルト：昇順

		// Stored as a long to match the GetLong and SetLong calls in recentOrder.
		data[KEY.ROOM_RECENT_ORDER]	= -1L;			//デフォルト：降順

		return data;
	}

	/// <summary>
	/// サインアップ済みかどうか
	/// </summary>
	public int signuped {
		get {
			return GetInt(KEY.SIGNUPED);
		}
		set {
			SetInt(KEY.SIGNUPED, value);
		}
	}

	/*---------------------------------
	 * MD5
	 ---------------------------------*/

	/// <summary>
	/// json の md5ハッシュのディクショナリ。
	/// 初期化されていない場合（初回アクセや、データが正常値でなかった場合）は、
	/// 初期化して、空のディクショナリを返す。
	/// </summary>
	private Dictionary<string,string> md5Value{
		get{
			// Parsed once on first use. A missing or malformed stored string falls back to an
			// empty dictionary through the catch, and later edits stay in memory until
			// SaveMd5Value.
			if(_md5Value == null){
				try{
					_md5Value = JsonUtility.FromJson<UtilJson.Serialization<string, string>>(GetString(KEY.MD5_VALUE)).ToDictionary();
				} catch {
					_md5Value = new Dictionary<string, string>();
				}
			}
			return _md5Value;
		}
	}
	
	/// <summary>
	/// md5ハッシュを設定する
	/// </summary>
	public void SetMd5(string fileName, string md5Value){
		// Empty hashes and unchanged values return early, so the dirty flag is set only on a real
		// change. For example, setting a file to the hash it already has leaves isChangeMd5Value
		// false.
		if(string.IsNullOrEmpty(md5Value)) return;
		if(md5Value.Equals(GetMd5Value(fileName))) return;

		// 値に更新があったことを記録
		isChangeMd5Value = true;

		// データを保存
		if(this.md5Value.ContainsKey(fileName))
		{
			// 対象の既存データを使う
			this.md5Value[fileName] = md5Value;
		}
		else
		{
			// 新規に追加する
			this.md5Value.Add(fileName, md5Value);
		}
	}

	/// <summary>
	/// json の md5ハッシュの配列からファイル名で絞り込んで、md5ハッシュを取得する。
	/// </summary>
	public string GetMd5Value(string fileName){
		if(md5Value.ContainsKey(fileName)){
			return md5Value[fileName];
		}
		// Unknown files give null, so the first hash set for a file always counts as a change in
		// SetMd5.
		return null;
	}

	/// <summary>
	/// md5ハッシュ情報を削除する。主に、更新対象でなくなったファイルを、
	/// チェックの対象からおとすために使う
	/// </summary>
	/// <param name="fileName"></param>
	public void RemoveMd5(string fileName){
		// Only an entry that actually exists marks the map dirty.
		if (md5Value.ContainsKey(fileName))
		{
			md5Value.Remove(fileName);
			isChangeMd5Value = true;
		}
	}

	/// <summary>
	/// 外部から参照される md5Value Tableオブジェクトを AppKvs に 書き戻す
	/// </summary>
	public bool SaveMd5Value()
	{
		// 値の更新があったかどうか。
		// final で弄ったときとかは、更新があるのでちゃんと保存に行く
		if(isChangeMd5Value == false)
		    return true;

		// AppKvsLocal の md5Value をセーブする
		SetTreeData(KEY.MD5_VALUE, JsonUtility.ToJson(new UtilJson.Serialization<string, string>(md5Value)));
		// Clearing the flag after writing lets later saves with no edits skip the write; the
		// method returns true on both paths.
		isChangeMd5Value = false;
		return true;
	}
	
	/// <summary>
	/// Backing cache for md5Value; it stays null until first access triggers parsing.
	/// </summary>
	private Dictionary<string,string> _md5Value;
	private bool isChangeMd5Value;
	/*---------------------------------
	 * テーブルバージョン
	 ---------------------------------*/
	
	/// <summary>
	/// json のバージョンのディクショナリ。
	/// 初期化されていない場合（初回アクセや、データが正常値でなかった場合）は、
	/// 初期化して、空のディクショナリを返す。
	/// </summary>
	private Dictionary<string,int> tableVersion{
		get{
			if(_tableVersion == null){
				try{
					// Same lazy parse-or-empty pattern as md5Value, with integer versions.
					_tableVersion = JsonUtility.FromJson<UtilJson.Serialization<string, int>>(GetString(KEY.TABLE_VERSION)).ToDictionary();
				} catch {
					_tableVersion = new Dictionary<string, int>();
				}
			}
			return _tableVersion;
		}
	}
	
	/// <summary>
	/// テーブルバージョンを設定
	/// </summary>
	/// <param name="tableName">テーブル名</param>
	/// <param name="version">バージョン番号</param>
	public void SetTableVersion(string tableName, int version){
		
		// 変更がないものを比較しないようにして、保存更新処理を軽くする
		if (tableVersion.ContainsKey(tableName) && (tableVersion[tableName] == version)) 
		{
			// An unchanged version returns here without setting the dirty flag, so
			// SaveTableVersion skips the write.
			return;
		}
		
		// 値に更新があったことを記録
		isChangeTableVersion = true;
		
		// データを保存
		if (tableVersion.ContainsKey(tableName))
		{
			// 対象の既存データを使う
			tableVersion[tableName] = version;
		}
		else
		{
			// 新規に追加する
			tableVersion.Add(tableName, version);
		}
	}
	
	/// <summary>
	/// テーブルバージョンを取得する
	/// </summary>
	/// <returns>
	/// テーブルバージョン番号
	/// </returns>
	/// <param name='tableName'>
	/// テーブル名
	/// </param>
	public int GetTableVersion(string tableName){
		if(tableVersion.ContainsKey(tableName)){
			return tableVersion[tableName];
		}
		// Returns -1 for a table with no recorded version.
		return -1;
	}
	
	/// <summary>
	/// 外部から参照される tableVersion Tableオブジェクトを AppKvs に 書き戻す
	/// </summary>
	public bool SaveTableVersion()
	{
		// 値の更新があったかどうか。
		// final で弄ったときとかは、更新があるのでちゃんと保存に行く
		if(isChangeTableVersion == false)
			return true;
		
		// AppKvsLocal の tableVersion をセーブする
		SetTreeData(KEY.TABLE_VERSION, JsonUtility.ToJson(new UtilJson.Serialization<string, int>(tableVersion)));
		// Reset after writing so that only later edits trigger another save.
		isChangeTableVersion = false;
		return true;
	}
	
	private Dictionary<string,int> _tableVersion;
	private bool isChangeTableVersion;
	
	/// <summary>
	/// 再生済みの運営情報を読み込みます。
	/// </summary>
	public bool IsViewInfoTopic () {
		// The stored string must stay parseable, since DateTime.Parse throws on malformed text;
		// the result is whatever AppDateTime.IsFuture reports for that date.
		return AppDateTime.IsFuture(DateTime.Parse(GetString(KEY.READ_INFO_TOPIC)));
	}
	
	/// <summary>
	/// 運営情報を再生済みに設定します。
	/// </summary>
	public void SetViewInfoTopic (DateTime readDateTime) {
		DateTime currentReadDateTime = DateTime.Parse(GetString(KEY.READ_INFO_TOPIC));
		// The new date is written only when AppDateTime.IsFuture holds for the currently stored
		// date; otherwise the record is left unchanged.
		if (AppDateTime.IsFuture(currentReadDateTime)) {
			SetString(KEY.READ_INFO_TOPIC, readDateTime.ToString("yyyy/MM/dd"));
		}
	}

	/// <summary>
	/// 種別ごとの再生済みの運営情報を読み込みます。
	/// </summary>
	public bool IsViewInfoTopic(int infoType)
	{
		// The map is keyed by the info type as a decimal string; the same key form is used by the
		// setter below.
		AppData readInfoWithType = GetAppData(KEY.READ_INFO_WITH_TYPE);
		AppDataDump.DumpData(readInfoWithType, null, "Develop");
		if (readInfoWithType.ContainsKey(infoType.ToString()))
		{
			string readDateTimeStr = (string)readInfoWithType[infoType.ToString()];
			AppDebug.Log(infoType + ":" + readDateTimeStr + ", now=" + AppDateTime.Now, "Develop");
			return AppDateTime.IsFuture(DateTime.Parse(readDateTimeStr));
		}
		// A type with no recorded date returns true.
		return true;
	}

	/// <summary>
	/// 種別ごとの運営情報を再生済みに設定します。
	/// </summary>
	public void SetViewInfoTopic(int infoType, DateTime readDateTime)
	{
		AppData readInfoWithType = GetAppData(KEY.READ_INFO_WITH_TYPE);
		// Dates are kept at day precision, so the time of day is dropped; the whole map is then
		// written back with SetValue.
		readInfoWithType[infoType.ToString()] = readDateTime.ToString("yyyy/MM/dd");
		SetValue(KEY.READ_INFO_WITH_TYPE, readInfoWithType);
	}
	
	/// <summary>
	/// ルーム中本人パネルのラジオハウス登録キャラIDを取得します
	/// </summary>
	public int radioCharaId {
		get {
			return GetInt(KEY.RADIO_CHARA_ID);
		}
		set {
			SetInt(KEY.RADIO_CHARA_ID, value);
		}
	}

	/// <summary>
	/// 最近の出来事での「上限までみる」押下後に再表示された際の一覧表示状態
	/// </summary>
	public long recentOrder {
		get {
			return GetLong(KEY.ROOM_RECENT_ORDER);
		}
		set {
			SetLong(KEY.ROOM_RECENT_ORDER, value);
		}
	}

	/// <summary>
	/// ルーム本人一覧 ソート設定(デフォルト引継ぎ用)
	/// </summary>
	public int CardSort {
		get {
			return GetInt(KEY.CARD_SORT);
		}
		set {
			SetInt(KEY.CARD_SORT, value);
		}
	}

	/// <summary>
	/// ルーム本人一覧 フィルター設定(デフォルト引継ぎ用)
	/// </summary>
	public int CardFilter {
		get {
			return GetInt(KEY.CARD_FILTER);
		}
		set {
			SetInt(KEY.CARD_FILTER, value);
		}
	}

	/// <summary>
	/// ルーム本人一覧 順序設定(デフォルト引継ぎ用)
	/// </summary>
	public int CardOrder {
		get {
			return GetInt(KEY.CARD_ORDER);
		}
		set {
			SetInt(KEY.CARD_ORDER, value);
		}
	}

	/// <summary>
	/// フラグ確認用（プロトコル送信時にシリアルキー付与対象かどうか判定）
	/// </summary>
	public bool isFirstProtcol {
		get {
			// GetBool receives false as its fallback; the default entry for this key is 0.
			return GetBool(KEY.FIRST_PROTCOL,false);
		}
		set {
			SetBool(KEY.FIRST_PROTCOL,value);
		}
	}

	/// <summary>
	/// フラグ確認用（DLチェックの実施目安）
	/// </summary>
	public bool isDLCheck {
		get {
			return GetBool(KEY.DL_CHECK, false);
		}
		set {
			SetBool(KEY.DL_CHECK, value);
		}
	}

	/// <summary>
	/// 既読の運営インフォメーションIDリスト
	/// </summary>
	private List<long> _readInfoIds;
	public List<long> readInfoIds
	{
		get{
			// Built once from the stored comma-separated string, and later calls return the same
			// list. Parts that don't parse as long are skipped, so "3,x,7" yields [3, 7].
			if (_readInfoIds != null)
				return _readInfoIds;

			_readInfoIds = new List<long>() { };
			string val = GetString(KEY.INFO);
			if (string.IsNullOrEmpty(val))
				return _readInfoIds;

			string[] strList = val.Split(',');
			for(int i = 0; i < strList.Length; i++)
			{
				long ret;
				if (long.TryParse(strList[i], out ret))
					_readInfoIds.Add(ret);
			}

			return _readInfoIds;
		}
	}

	//infoIdを既読済みに設定する。即保存(同期的)
	public bool ReadInfo(long infoId)
	{
		// すでに既読の場合、何もしない
		if(readInfoIds.Contains(infoId))
			return true;

		// 情報を追加
		readInfoIds.Add(infoId);
		string val = string.Join(",", readInfoIds.Select(x=>x.ToString()).ToArray() );

		// 永続化
		return SetString(KEY.INFO, val);
	}

	/// <summary>
	/// 既読のルーム本人説明パネルIDリスト
	/// </summary>
	private List<long> _readExplainPanelIds;
	public List<long> readExplainPanelIds
	{
		get
		{
			// Same parse-once pattern as readInfoIds, over the EXPLAIN_PANEL string.
			if (_readExplainPanelIds != null)
				return _readExplainPanelIds;

			_readExplainPanelIds = new List<long>() { };
			string val = GetString(KEY.EXPLAIN_PANEL);
			if (string.IsNullOrEmpty(val))
				return _readExplainPanelIds;

			string[] strList = val.Split(',');
			for (int i = 0; i < strList.Length; i++)
			{
				long ret;
				if (long.TryParse(strList[i], out ret))
					_readExplainPanelIds.Add(ret);
			}

			return _readExplainPanelIds;
		}
	}

	//explainPanelIdを既読済みに設定する。即保存(同期的)
	public bool ReadExplainPanel(long infoId)
	{
		// すでに既読の場合、何もしない
		if(readExplainPanelIds.Contains(infoId))
			return true;

		// 情報を追加
		readExplainPanelIds.Add(infoId);
		// Rewrites the full list as a comma-separated string, in the same format the getter
		// parses.
		string val = string.Join(",", readExplainPanelIds.Select(x => x.ToString()).ToArray());

		// 永続化
		return SetString(KEY.EXPLAIN_PANEL, val);
	}
}
