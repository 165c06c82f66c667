/*
 * Wraps one SQLite connection for a file whose path is a directory joined with a hashed file name.
 * It opens the file lazily and applies a key when one is set. Most public operations note whether
 * a connection was already open, open one if not, and afterwards call CloseDB(false), which only
 * closes when isAutoClose is true. Reads build SELECT text, take primary-key and column lists from
 * a per-instance schema cache, and nest result rows in TreeData maps keyed by primary-key values.
 * Bulk writes walk nested AppData, batch rows into INSERT OR REPLACE statements inside one
 * transaction, and l_kvs stores JSON payloads by key and tag; DbDataUtil supplies quote escaping
 * and hex conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;


public class AppSqlite
{

  /// <summary>
  /// The live connection, or null when closed; isOpenDB and every isOpeningDB check read this
  /// field.
  /// </summary>
  private SQLiteDB db;
  /// <summary>
  /// Set only when OpenDB fails; nothing in this class resets it.
  /// </summary>
  public bool isError;

  private readonly string _workDbDir;
  private readonly string _workDbName;

  private readonly string _key;

  /// <summary>
  /// Row count that triggers a mid-walk INSERT in BulkInsert; with 250 rows, statements of 100, 100
  /// and then 50 are sent.
  /// </summary>
  private int bulkUnitCnt = 100;

  /// <summary>
  /// Both caches are keyed by table name and filled by GetTableShemaInfo; entries stay until Init
  /// replaces the dictionaries.
  /// </summary>
  private IDictionary<string, List<string>> tablePkColumnNameListCaches;
  private IDictionary<string, List<string>> tableColumnNameListCaches;

  /// <summary>
  /// The dir, name and key fields stay null here; the virtual properties below can be overridden to
  /// supply them.
  /// </summary>
  public AppSqlite()
  {
    Init();
  }

  public AppSqlite(string workDbPath, string workDbName, string key = null)
  {
    _workDbDir = workDbPath;
    _workDbName = workDbName;
    _key = key;
    Init();
  }

  

  public virtual string workDbDir {
    get {
      return _workDbDir;
    }
  }

  public virtual string workDbName {
    get {
      return _workDbName;
    }
  }

  public string workDbPath {
    get {
      // The file on disk is named by HashFilename applied to workDbName, not by workDbName itself.
      return System.IO.Path.Combine(workDbDir, AppMgrs.file.HashFilename(workDbName, false));
    }
  }

  public virtual string key {
    get {
      return _key;
    }
  }

  public void Init()
  {
    tablePkColumnNameListCaches = new Dictionary<string, List<string>>();
    tableColumnNameListCaches = new Dictionary<string, List<string>>();
  }

  /// <summary>
  /// The finalizer closes the connection, whatever isAutoClose says.
  /// </summary>
  ~AppSqlite()
  {
    CloseDB();
  }
  /// <summary>
  /// Defaults to 0, so isEnableDb stays false unless a subclass returns a positive number.
  /// </summary>
  public virtual int version {
    get 
    {
      return 0;
    }
  }

  public bool isHaveDb {
    get {
      return System.IO.File.Exists(workDbPath);
    }
  }

  public bool isEnableDb {
    get {
      if (!isHaveDb) return false;
      return version > 0;
    }
  }


  /// <summary>
  /// With no key, connections close after each operation; with a key, CloseDB(false) does nothing
  /// and the keyed connection stays open until CloseDB() or ResetDB.
  /// </summary>
  public virtual bool isAutoClose
  {
    get
    {
      return string.IsNullOrEmpty(key);
    }
  }


  public bool isOpenDB {
    get {
      return (db != null);
    }
  }


  public virtual void ResetDB()
  {
    CloseDB();
  }

  /// <summary>
  /// The default isForceClose of true closes unconditionally; a null db returns quietly, so
  /// repeated calls are harmless.
  /// </summary>
  public void CloseDB(bool isForceClose = true)
  {
    if (!isForceClose && !isAutoClose) {
      return;
    }

    if (db == null) {
      return;
    }
    db.Close();
    db = null;
  }


  /// <summary>
  /// Does nothing when already open, and leaves db null when the file does not exist; GetQueryData
  /// checks for that null and returns null.
  /// </summary>
  public void OpenDB(bool isRekey = false)
  {
    if (db == null) {
      if (!isHaveDb) return;

      db = new SQLiteDB();

      AppDebug.Log(string.Format ("open sqlite file : [{0}]", this.workDbPath), "Sql");
      try{
        db.Open(this.workDbPath);

        if(!string.IsNullOrEmpty(key)){
          if(isRekey){
            db.Rekey(key);
          }
          db.Key(key);
        }
      } catch (Exception e) {
        // The half-opened connection is dropped before the error is wrapped, so a later call
        // starts from a closed state.
        CloseDB();
        isError = true;
        throw new AppException(AppError.FE11200, e);
      }
      
    }
  }

  /// <summary>
  /// Runs the statement with a single Step and ignores any rows; it returns true or throws FE11201,
  /// and closes the connection on both paths when it opened it.
  /// </summary>
  public bool Query(string sql)
  {
    bool isOpeningDB = (db != null);
    if (!isOpeningDB) OpenDB();
    SQLiteQuery ou = CreateOuery(sql);
    bool result = true;
    try {
      ou.Step();
    } catch (Exception e) {
      result = false;
      ou.Release();
      if (!isOpeningDB) CloseDB(false);
      AppDebug.LogError("Error sql is " + sql, "Sql");
      throw new AppException(AppError.FE11201, e);
    }
    ou.Release();
    if (!isOpeningDB) CloseDB(false);
    return result;
  }

  /// <summary>
  /// Does not open the connection itself, so callers open it first. A semicolon is always appended,
  /// so text already ending in one, like the transaction statements, ends with two.
  /// </summary>
  public SQLiteQuery CreateOuery(string sql)
  {
    AppDebug.Log(sql, "Sql");
    try {
      return new SQLiteQuery(db, (sql + ";"));
    } catch (Exception e) {
      throw new AppException(AppError.FE11202, e);
    }
  }

  public bool BulkInsert(string tableName, AppData appData)
  {
    // With no column list, column names come from the keys of the first row that is kept.
    return BulkInsert(tableName, null, appData, false, null);
  }

  public bool BulkInsert(string tableName, List<string> columnList, AppData appData)
  {
    return BulkInsert(tableName, columnList, appData, false, null);
  }

  /// <summary>
  /// pkList sets how deep rows sit: with pkList [a,b], appData maps an a-value to a map of b-values
  /// to rows, so rows are at depth 2; with pkList null they sit one level under the top map. A null
  /// appData returns true without touching the database.
  /// </summary>
  public bool BulkInsert(string tableName, List<string> columnList, AppData appData, bool isDelFlgDataDelete, List<string> pkList)
  {
    if (appData == null) {
      return true;
    }
    string columnName = string.Empty;
    List<string> sqlValues = new List<string>();
    if (columnList != null) {
      // With an explicit list, every row's values are emitted in this list's order.
      columnName = string.Join(",", columnList.ToArray());
    }

    bool isOpeningDB = (db != null);
    if (!isOpeningDB) OpenDB();
    // The connection is open from here on, so the inner Query calls see it open and do not close
    // it mid-transaction.
    Query("BEGIN TRANSACTION;");
    // If an insert throws, the transaction is rolled back before the exception leaves.
    bool result;
    try {
      result = BulkInsertCore(tableName, appData, columnList, isDelFlgDataDelete, 0, pkList, ref sqlValues, ref columnName);
      // The final call passes isInsertRun true so leftover rows below bulkUnitCnt are sent.
      result = result && BulkInsertRunQuery(true, tableName, columnName, sqlValues, result);
    } catch {
      try {
        Query("ROLLBACK TRANSACTION;");
      } finally {
        if (!isOpeningDB) CloseDB(false);
      }
      throw;
    }
    Query("COMMIT TRANSACTION;");
    if (!isOpeningDB) CloseDB(false);
    return result;
  }

  private bool BulkInsertRunQuery(bool isInsertRun, string tableName, string columnName, List<string> sqlValues, bool result)
  {
    if (columnName != null) {
      // Sends when the buffer has reached bulkUnitCnt, or on the final call when anything remains;
      // for example 100 buffered rows flush mid-walk, and 37 left at the end flush with
      // isInsertRun.
      if ((sqlValues.Count >= bulkUnitCnt) || (isInsertRun && (sqlValues.Count > 0))) {
        string[] sqlData = sqlValues.ToArray();
        // Each buffered entry is a quoted value list, so three rows become "SELECT 'a','b'  UNION
        // ALL SELECT 'c','d'  UNION ALL SELECT 'e','f'" under one INSERT OR REPLACE.
        string sql = "INSERT OR REPLACE INTO " + tableName + " (" + columnName + " ) "
          + "SELECT " + string.Join("  UNION ALL SELECT ", sqlData) + ";";
        result = Query(sql);
        if (!result) {
          return false;
        }
        // The buffer is the same List instance BulkInsert passed in, so clearing it here empties
        // the caller's buffer too.
        sqlValues.Clear();
      }
    }
    return result;
  }

  private bool BulkInsertCore(string tableName, AppData appData, List<string> columnList, bool isDelFlgDataDelete, int depth, List<string> pkList, ref List<string> sqlValues, ref string columnName)
  {
    bool result = true;
    // Keeps descending while depth is below the pk count, or only from depth 0 when pkList is
    // null; any other node is treated as a row.
    if (((pkList != null) && (depth < pkList.Count)) || ((pkList == null) && (depth == 0))) {
      foreach (KeyValuePair<object, object> parentData in appData)
      {
        // Children that are not AppData become null and are skipped by the null check in the row
        // branch.
        AppData value = parentData.Value as AppData;
        result = BulkInsertCore(tableName, value, columnList, isDelFlgDataDelete, (depth + 1), pkList, ref sqlValues, ref columnName);
      }
    } else {
      AppData indxData = appData;
      if (indxData != null && !indxData.isNull && indxData.isMap) {
        // del_flg is compared as the string "1"; such rows are never inserted, and are deleted
        // only when isDelFlgDataDelete is set and pkList is given.
        if ((string)indxData["del_flg"] == "1") {
          if (isDelFlgDataDelete && (pkList != null)) {
            DeleteData(tableName, indxData, pkList);
          }
        } else {
          // Column names are taken from the first kept row's key order, and rows without a column
          // list emit values in their own key order, so those rows need matching key order.
          if (columnName == string.Empty) {
            columnName = GetBulkInsertColumnName(indxData);
          }
          sqlValues.Add(GetBulkInsertData(indxData, columnList));
        }
      }
    }
    // Checked after every node, so the shared buffer is sent as soon as it reaches bulkUnitCnt
    // rows.
    result = result && BulkInsertRunQuery(false, tableName, columnName, sqlValues, result);
    return result;
  }

  /// <summary>
  /// Matches every pk column with AND, for example pkList [id,sub] gives "id = '1' AND sub = '2'",
  /// with quote-escaped values.
  /// </summary>
  private bool DeleteData(string tableName, AppData data, List<string> pkList)
  {
    string where = string.Empty;
    for (int i = 0; i < pkList.Count; i++) {
      if (i > 0) {
        where += " AND ";
      }
      where += pkList[i] + " = '" + DbDataUtil.Encode((string)data[pkList[i]]) + "'";
    }
    string sql = "DELETE FROM  " + tableName + " WHERE " + where + ";";
    return Query(sql);
  }

  private string GetBulkInsertColumnName(AppData data)
  {
    string[] columns = new string[data.Count.Value];
    int i = 0;
    foreach (KeyValuePair<object, object> item in data) {
      string key = (string)item.Key;
      columns[i] = key;
      i++;
    }
    return string.Join(",", columns);
  }

  private string GetBulkInsertData(AppData data, List<string> columnList)
  {
    if (columnList == null) {
      return GetBulkInsertData(data);
    }
    string[] columns = new string[columnList.Count];
    int i = 0;
    foreach (string column in columnList) {
      columns[i] = DbDataUtil.Encode((string)data[column]);
      i++;
    }
    // Values are always emitted as quoted text; a null value escapes to null, which string.Join
    // writes as empty, so it is stored as '' rather than SQL NULL.
    return "'" + string.Join("','", columns) + "'";
  }

  private string GetBulkInsertData(AppData data)
  {
    string[] columns = new string[data.Count.Value];
    int i = 0;
    foreach (KeyValuePair<object, object> item in data) {
      string key = (string)item.Key;
      columns[i] = DbDataUtil.Encode((string)data[key]);
      i++;
    }
    return "'" + string.Join("','", columns) + "'";
  }

  private bool GetTableShemaInfo(string tableName, out List<string> pkColumnNameList, out List<string> columnNameList)
  {
    pkColumnNameList = new List<string>();
    columnNameList = new List<string>();

    if (tablePkColumnNameListCaches.ContainsKey(tableName)) {
      pkColumnNameList = tablePkColumnNameListCaches[tableName];
    }
    if (tableColumnNameListCaches.ContainsKey(tableName)) {
      columnNameList = tableColumnNameListCaches[tableName];
    }
    if (pkColumnNameList.Count == 0 || columnNameList.Count == 0) {
      bool isOpeningDB = (db != null);
      if (!isOpeningDB) OpenDB();
      string sql = "PRAGMA table_info('" + tableName + "');";
      SQLiteQuery ou = CreateOuery(sql);
      SortedDictionary<int, string> pkByPos = new SortedDictionary<int, string>();
      while (ou.Step()) {
        columnNameList.Add(ou.GetString("name"));
        // The pk value in table_info is the column's position within the primary key. Every key
        // column is kept, ordered by that position.
        int pkPos = ou.GetInteger("pk");
        if (pkPos > 0) {
          pkByPos[pkPos] = ou.GetString("name");
        }
      }
      // SortedDictionary yields the names in ascending key position, so composite keys come out in
      // declared order.
      pkColumnNameList.AddRange(pkByPos.Values);
      ou.Release();
      if (!isOpeningDB) CloseDB(false);

      if (tablePkColumnNameListCaches.ContainsKey(tableName)) {
        tablePkColumnNameListCaches[tableName] = pkColumnNameList;
      } else {
        tablePkColumnNameListCaches.Add(tableName, pkColumnNameList);
      }
      if (tableColumnNameListCaches.ContainsKey(tableName)) {
        tableColumnNameListCaches[tableName] = columnNameList;
      } else {
        tableColumnNameListCaches.Add(tableName, columnNameList);
      }
    }
    if (pkColumnNameList.Count == 0 || columnNameList.Count == 0) {
      AppDebug.Log(pkColumnNameList.Count, "Sql");
      AppDebug.Log(columnNameList.Count, "Sql");
      AppDebug.LogError("Fatal Error! Table Data Read Failed Name is [" + tableName + "]", "Sql");
      return false;
    }
    return true;
  }

  /// <summary>
  /// Walks or creates nested maps for every pk column except the last, using the row's values, and
  /// then returns the row itself.
  /// </summary>
  private TreeData setQueryRow(TreeData parent, IList<string> pkColumnNameList, int level, TreeData row)
  {
    if (pkColumnNameList.Count - 1 > level) {
      string columnValue = (string)row[pkColumnNameList[level]];
      if (!parent.ContainsKey(columnValue)) {
        parent[columnValue] = TreeData.Map;
      }
      return this.setQueryRow((TreeData)(object)parent[columnValue], pkColumnNameList, (level + 1), row);
    }
    return row;
  }

  /// <summary>
  /// A null column list is filled from the result set's names. With isList false, only the first
  /// row's map is returned, or an empty map if there are no rows. With isList true, rows are nested
  /// by pk values: with pk [a,b], a row with a=1 and b=2 lands at result["1"]["2"], and a repeated
  /// key overwrites the earlier row.
  /// </summary>
  private AppData GetQueryData(string sql, IList<string> pkColumnNameList, List<string> columnNameList = null, bool isList = true)
  {
    TreeData returnData = TreeData.Map;
    TreeData dictData = TreeData.Map;

    bool isOpeningDB = (db != null);
    if (!isOpeningDB) OpenDB();
    if (db == null) {
      return null;
    }
    try {
      SQLiteQuery qr = CreateOuery(sql);
      while (qr.Step()) {
        if (columnNameList == null) {
          columnNameList = new List<string>(qr.Names);
        }

        dictData = TreeData.Map;

        columnNameList.ForEach(
          delegate (string columnName) {
            // Every column is read as a string, whatever its SQLite type.
            dictData[columnName] = (TreeData)qr.GetString(columnName);
          }
        );

        if (!isList)
          break;

        TreeData returnDataCurrent = returnData;
        for (int i = 0; i < pkColumnNameList.Count - 1; i++) {
          string pkColumnName = pkColumnNameList [i];
          string columnValue = (string)dictData [pkColumnName];
          if (!returnDataCurrent.ContainsKey (columnValue)) {
            returnDataCurrent [columnValue] = TreeData.Map;
          }
          returnDataCurrent = (TreeData)(object)returnDataCurrent [columnValue];
        }
        string pkColumnNameLast = pkColumnNameList [pkColumnNameList.Count - 1];
        string columnValueLast = (string)dictData [pkColumnNameLast];
        returnDataCurrent [columnValueLast] = dictData;
      }
      qr.Release();
      if (!isOpeningDB) CloseDB(false);
      
      return (isList) ? returnData : dictData;
    } catch (Exception e) {
      // Forces a close even when the caller already had the connection open.
      CloseDB();
      throw new AppException(AppError.FE11203, e);
    }
  }

  public AppData GetListAll(string tableName)
  {
    List<string> pkColumnNameList = new List<string>();
    List<string> allColumnNameList = new List<string>();
    if (!GetTableShemaInfo(tableName, out pkColumnNameList, out allColumnNameList)) {
      return null;
    }
    string sql = "SELECT * FROM " + tableName + string.Empty;
    return GetQueryData(sql, pkColumnNameList, allColumnNameList);
  }

  public AppData GetListBySQL(string sql, object pkColumnNames)
  {
    IList<string> pkColumnNameList = new List<string>();
    // Accepts either a string[] of key columns or a single string; any other type fails the cast.
    if (pkColumnNames is string[]) {
      pkColumnNameList = new List<string>((string[])pkColumnNames);
    } else {
      pkColumnNameList = new List<string>();
      pkColumnNameList.Add((string)pkColumnNames);
    }
    return GetQueryData(sql, pkColumnNameList);
  }

  public AppData GetListByPKs(string tableName, object pkValues)
  {
    List<string> pkColumnNameList = new List<string>();
    List<string> allColumnNameList = new List<string>();
    if (!GetTableShemaInfo(tableName, out pkColumnNameList, out allColumnNameList))
      return null;

    string sql = "SELECT * FROM " + tableName + string.Empty;
    sql += " WHERE ";
    // Each inner array is one composite key in pk order, and keys are joined with OR; the column
    // count comes from the first array. For example [["1","a"],["2","b"]] gives "( id = '1' AND
    // sub = 'a' ) OR ( id = '2' AND sub = 'b' )".
    if(pkValues is string[][]){
      string[][] pkValueArrays = (string[][])pkValues;
      int lenPks = pkValueArrays.Length;
      int lenCols = pkValueArrays[0].Length;
      for (int p = 0; p < lenPks; p++) {
        if(p!=0){
          sql += " OR ";
        }
        sql += " ( ";
        for (int c = 0; c < lenCols; c++) {
          if(c!=0){
            sql += " AND ";
          }
          sql += pkColumnNameList[c] + " = '" + DbDataUtil.Encode(pkValueArrays[p][c]) + "'";
        }
        sql += " ) ";
      }
      AppDebug.Log("SQL:"+sql, "Sql");
    }else{
      // A flat string[] is matched with IN against the first pk column only.
      string[] pkValueList = (string[])pkValues;
      string[] svalue = new string[pkValueList.Length];
      for (int n = 0; n < pkValueList.Length; n++) {
        svalue[n] = DbDataUtil.Encode(pkValueList[n]);
      }
      sql += pkColumnNameList[0] + " IN ( '" + string.Join("','", svalue) + "' )";
    }
    return GetQueryData(sql, pkColumnNameList, allColumnNameList);
  }

  /// <summary>
  /// keyColumnName is inserted as given and only the values are escaped; results are still nested
  /// by the table's primary key.
  /// </summary>
  public AppData GetListByKeys(string tableName, string keyColumnName, string[] keyValues)
  {
    List<string> pkColumnNameList = new List<string>();
    List<string> allColumnNameList = new List<string>();
    if (!GetTableShemaInfo(tableName, out pkColumnNameList, out allColumnNameList))
      return null;

    string[] svalue = new string[keyValues.Length];
    for (int n = 0; n < keyValues.Length; n++) {
      svalue[n] = DbDataUtil.Encode(keyValues[n]);
    }

    string sql = "SELECT * FROM " + tableName + string.Empty;
    sql += " WHERE " + keyColumnName + " IN ( '" + string.Join("','", svalue) + "' )";

    return GetQueryData(sql, pkColumnNameList, allColumnNameList);
  }

  public AppData GetListByKey(string tableName, string keyColumnName, string keyValue)
  {
    List<string> pkColumnNameList = new List<string>();
    List<string> allColumnNameList = new List<string>();
    if (!GetTableShemaInfo(tableName, out pkColumnNameList, out allColumnNameList))
      return null;

    string sql = "SELECT * FROM " + tableName + string.Empty;
    sql += " WHERE " + keyColumnName + " = '" + DbDataUtil.Encode(keyValue) + "'";
    
    return GetQueryData(sql, pkColumnNameList, allColumnNameList);
  }
  
  /// <summary>
  /// A string[] is matched element by element to the pk columns; any other value is matched to the
  /// first pk column through ToString.
  /// </summary>
  public AppData GetDataByPK(string tableName, object pkValue)
  {
    List<string> pkColumnNameList = new List<string>();
    List<string> allColumnNameList = new List<string>();
    if (!GetTableShemaInfo(tableName, out pkColumnNameList, out allColumnNameList)) {
      return null;
    }
    string sql = "SELECT * FROM " + tableName  + string.Empty;
    sql += " WHERE ";
    if(pkValue is string[]){
      string[] pkValueList = (string[])pkValue;
      for (int i = 0, len = pkValueList.Length; i < len; i++) {
        if(i!=0){
          sql += " AND ";
        }
        sql += pkColumnNameList[i] + " = '" + DbDataUtil.Encode(pkValueList[i]) + "'";
      }
    }else{
      sql += pkColumnNameList[0] + " = '" + DbDataUtil.Encode(pkValue.ToString()) + "'";
    }
    return GetQueryData(sql, pkColumnNameList, allColumnNameList, false);
  }
  
  public AppData GetDataByKey(string tableName, string keyColumnName, string keyValue)
  {
    List<string> pkColumnNameList = new List<string>();
    List<string> allColumnNameList = new List<string>();
    if (!GetTableShemaInfo(tableName, out pkColumnNameList, out allColumnNameList))
      return null;

    string sql = "SELECT * FROM " + tableName + string.Empty;
    sql += " WHERE " + keyColumnName + " = '" + DbDataUtil.Encode(keyValue) + "'";

    return GetQueryData(sql, pkColumnNameList, allColumnNameList, false);
  }

  public AppData GetDataBySQL(string sql, object pkColumnNames)
  {
    IList<string> pkColumnNameList;
    if(pkColumnNames is string[]){
      pkColumnNameList = new List<string>((string[])pkColumnNames);
    }else{
      pkColumnNameList = new List<string>();
      pkColumnNameList.Add((string)pkColumnNames);
    }
    return GetQueryData(sql, pkColumnNameList, null, false);
  }

  public bool SetKVS(string key, AppData val, string tag = "")
  {
    // AppData is converted to a plain object by AppDataDump.GetObject before it is serialized to
    // JSON.
    return SetKVS(key, AppDataDump.GetObject(val), tag);
  }
  public bool SetKVS(string key, object val, string tag = "")
  {
    bool isOpeningDB = (db != null);
    if (!isOpeningDB) OpenDB();
    try{
      // The JSON payload is bound as a parameter, unlike the other methods here, which splice
      // escaped text into the SQL.
      var payload = MiniJSON.Json.Serialize(val);
      string sql = 
        "INSERT OR REPLACE INTO l_kvs "
          + " (key, tag, value ) "
            + "VALUES (?, ?, ?);";
      SQLiteQuery ou = CreateOuery(sql);
      // Bind order follows the placeholders: key, tag, value.
      ou.Bind(key);
      ou.Bind(tag);
      ou.Bind(payload);
      var result = ou.Step();
      ou.Release();
      if (!isOpeningDB) CloseDB(false);
      return result;
    } catch (Exception e) {
      if (!isOpeningDB) CloseDB(false);
      throw new AppException(AppError.FE11204, e);
    }
  }

  /// <summary>
  /// Returns null when no row matches; tag defaults to "", so it must match the tag used when
  /// storing.
  /// </summary>
  public AppData GetKVS(string key, string tag = "")
  {
    bool isOpeningDB = (db != null);
    if (!isOpeningDB) OpenDB();
    try{
      string sql = 
      "SELECT * FROM l_kvs WHERE key = ? AND tag = ?;";
      SQLiteQuery ou = CreateOuery(sql);
      ou.Bind(key);
      ou.Bind(tag);
      var result = ou.Step();
      if(!result){
        ou.Release();
        if (!isOpeningDB) CloseDB(false);
        return null;
      }
      var value = ou.GetString ("value");
      var retData = MiniJsonData.Deserialize (value);
      ou.Release();
      if (!isOpeningDB) CloseDB(false);
      return retData;
    } catch (Exception e) {
      if (!isOpeningDB) CloseDB(false);
      throw new AppException(AppError.FE11205, e);
    }
  }

  public int GetCountTableRows(string tableName, string whereSql = null)
  {
    // whereSql is appended as raw SQL with no escaping.
    string sql = "SELECT COUNT(*) as count FROM " + tableName;
    if (whereSql != null) {
      sql += " WHERE " + whereSql;
    }
    sql += ";";
    return GetCountRows(sql);
  }

  /// <summary>
  /// Reads the column aliased "count", so arbitrary SQL passed here needs that alias; returns 0
  /// when no row comes back.
  /// </summary>
  public int GetCountRows(string sql)
  {
    bool isOpeningDB = (db != null);
    if (!isOpeningDB) OpenDB();
    var ou = CreateOuery(sql);
    int count = 0;
    if(ou.Step()){
      count = ou.GetInteger("count");
    }
    ou.Release();
    if (!isOpeningDB) {
      CloseDB(false);
    }
    return count;
  }

  public int GetMax(string tableName, string columnName = null, string whereSql = null)
  {
    List<string> pkColumnNameList = new List<string>();
    List<string> allColumnNameList = new List<string>();
    if (!GetTableShemaInfo(tableName, out pkColumnNameList, out allColumnNameList)) {
      return 0;
    }
    if (columnName == null) {
      // Defaults to the first pk column; a column not in the table's schema returns 0 without
      // querying.
      columnName = pkColumnNameList[0];
    }
    if (!allColumnNameList.Contains(columnName)) {
      return 0;
    }
    // Casting to integer makes MAX compare numerically, so text values '9' and '10' give 10.
    columnName = "CAST( " + columnName + " as integer)";
    string sql = "SELECT MAX(" + columnName + ") as max FROM " + tableName;
    if (whereSql != null) {
      sql += " WHERE " + whereSql;
    }
    sql += ";";
    bool isOpeningDB = (db != null);
    if (!isOpeningDB) OpenDB();
    var ou = CreateOuery(sql);
    int max = 0;
    if(ou.Step()){
      max = ou.GetInteger("max");
    }
    ou.Release();
    if (!isOpeningDB) {
      CloseDB(false);
    }
    return max;
  }
}

public static class DbDataUtil
{

  /// <summary>
  /// Doubles single quotes for use inside single-quoted SQL literals, for example O'Neil becomes
  /// O''Neil.
  /// </summary>
  public static string Encode(string str)
  {
    if (str == null) {
      return null;
    }
    return str.Replace("'", "''");
  }
  /// <summary>
  /// Returns its input unchanged.
  /// </summary>
  public static string Decode(string str)
  {
    return str;
  }

  /// <summary>
  /// Two uppercase hex digits per byte, so {0x0A, 0xFF} becomes "0AFF".
  /// </summary>
  public static string BytesToHexString(byte[] bytes)
  {
    StringBuilder sb = new StringBuilder();
    for (int i = 0; i < bytes.Length; i++) {
      sb.Append(bytes[i].ToString("X2"));
    }
    return sb.ToString();
  }

  /// <summary>
  /// An odd-length string is left-padded with '0', so "ABC" becomes "0ABC" and then {0x0A, 0xBC};
  /// any pair that is not two hex digits becomes 0.
  /// </summary>
  public static byte[] HexStringToBytes(string byteString)
  {
    if (byteString == null) {
      return null;
    }
    int len = byteString.Length;
    if (len % 2 == 1) {
      byteString = "0" + byteString;
      len += 1;
    }
    List<byte> list = new List<byte>();
    for (int i = 0; i < len - 1; i += 2) {
      string s2 = byteString.Substring(i, 2);
      bool isHexNum = System.Text.RegularExpressions.Regex.IsMatch(s2, "^[0-9a-fA-F]{2}$");
      if (isHexNum) {
        list.Add(Convert.ToByte(s2, 16));
      } else {
        list.Add(Convert.ToByte("00", 16));
      }
    }
    return list.ToArray();
  }
}
