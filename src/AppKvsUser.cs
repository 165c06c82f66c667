/*
 * Stores per-user values in the UserSqlite-backed "user" store and exposes them as typed accessors
 * over named keys. Most callers share one lazily created static instance. Reset drops it, so the
 * next access builds a new object with a fresh room-shop cache. The map-valued entries (seen
 * panels, purchase log, mini-game suspend data, room-shop visits) start as empty maps from
 * GetDefaultData. Each is updated by fetching the map, changing it, then writing the whole map
 * back through SetValue or SetTreeData. Purchases move from SetPurchaseLog to EndPurchaseLog or
 * ResetPurchaseLog, and isCleanPurchaseLog reports whether any unfinished entry remains.
 */
using static DEFINE_APP;


/// <summary>
/// アプリケーション　ユーザー情報.
/// </summary>
public sealed class AppKvsUser : AppKvsBase
{
    /// <summary>
    /// Holds the storage key strings; each value equals its field name, and GetDefaultData seeds
    /// four of them with empty maps.
    /// </summary>
    public static class KEY
    {
        public const string GM_TEMPORARY_SAVE_DATA = "GM_TEMPORARY_SAVE_DATA"; //ミニゲーム系の一時保存データ.
        public static readonly string LOOKED_SUB_TUTORIAL = "LOOKED_SUB_TUTORIAL";
        public static readonly string PURCHASE_RECORD = "PURCHASE_RECORD"; //購入ログ（課金物の非整合リスト回避に使用）.
        public static readonly string BASE_SELECT_LIST_SORT_TYPE = "BASE_SELECT_LIST_SORT_TYPE"; //拠点ベーススキルリスト ソート値
        public static readonly string MAT_SELECT_LIST_SORT_TYPE = "MAT_SELECT_LIST_SORT_TYPE"; //装備錬成リスト ソート値　　
        public static readonly string LIST_SORT_TYPE = "LIST_SORT_TYPE"; //キャラ所持一覧 ソート値　　
        public static readonly string FORMATION_LIST_SORT_TYPE = "FORMATION_LIST_SORT_TYPE"; //パーティ設定キャラ一覧 ソート値
        public static readonly string ROOM_SHOP_ACCESS = "ROOM_SHOP_ACCESS"; //施設の『訪問』記録.

    }

    #region Field

    /// <summary>
    /// インスタンス.
    /// </summary>
    private static AppKvsUser _instance;

    /// <summary>
    /// ルームショップ『訪問』記録.
    /// Key: (int)shopId.
    /// Data: Map( rank : (int)rank, date : (long)ticks ).
    /// </summary>
    private TreeData _roomShopAccessData;

    #endregion

    #region Constructor

    /// <summary>
    /// Binds to UserSqlite.instance under the "user" column name; unlike AppKvsOption this
    /// constructor is public, so objects besides the cached instance can be made.
    /// </summary>
    public AppKvsUser()
        : base(UserSqlite.instance
            , "user"
            , string.Empty
            , false)
    {

    }

    #endregion

    #region Public Property

    /// <summary>
    /// インスタンス(static)/ユーザーデータKVS.
    /// </summary>
    public static AppKvsUser instance
    {
        get
        {
            // Returns the cached object once it exists; Reset sets the field back to null.
            if (_instance != null)
            {
                return _instance;
            }

            _instance = new AppKvsUser();
            return _instance;
        }
    }

    #endregion

    #region Public Method

    /// <summary>
    /// Seeds four keys with empty maps, so the map-based methods below have a map to start from on
    /// a fresh store.
    /// </summary>
    protected override TreeData GetDefaultData()
    {
        TreeData objRet = base.GetDefaultData();
        objRet[KEY.LOOKED_SUB_TUTORIAL] = TreeData.Map;
        objRet[KEY.PURCHASE_RECORD] = TreeData.Map;
        objRet[KEY.GM_TEMPORARY_SAVE_DATA] = TreeData.Map;
        objRet[KEY.ROOM_SHOP_ACCESS] = TreeData.Map;

        return objRet;
    }


    #endregion

    /// <summary>
    /// リセット.
    /// </summary>
    public override void Reset()
    {
        // Dropping the singleton also discards the _roomShopAccessData cache, which lives on the
        // instance.
        _instance = null;
        base.Reset();
    }

    /// <summary>
    ///  User ID
    /// </summary>
    public string UserID
    {
        get
        {
            // "user_id" is read with a null fallback and written with SetString; it is not among
            // the KEY constants.
            return GetString("user_id", null);
        }
        set
        {
            SetString("user_id", value);
        }
    }

    /// <summary>
    /// 遷移したことがあるかどうか
    /// </summary>
    public bool IsLookedPanel(PANEL_ID panelId)
    {
        AppData objData = GetAppData(KEY.LOOKED_SUB_TUTORIAL);
        AppDebug.Log("===========IsLookedPanel==========");
        AppDataDump.DumpData(objData);
        // Only key presence is checked, not the stored true, and a non-map value counts as never
        // seen. Keys here are the enum member name, while the mini-game methods key by the panel's
        // integer value.
        if (!objData.isMap)
        {
            return false;
        }

        return objData.ContainsKey(panelId.ToString());
    }

    /// <summary>
    /// パネルを見たことがあるかどうかを保存する
    /// </summary>
    public void SetPanelLooked(PANEL_ID panelId)
    {
        AppData objData = GetAppData(KEY.LOOKED_SUB_TUTORIAL);
        // Marks the panel by name and writes the whole map back; repeating the call rewrites the
        // same entry.
        objData[panelId.ToString()] = true;
        SetValue(KEY.LOOKED_SUB_TUTORIAL, objData);
    }

    /// <summary>
    /// ブレイクデータ(TreeData型)をAESにてオブジェクト化、暗号化。保存.
    /// </summary>
    /// <param name="key">KEY.</param>
    /// <param name="treeData"> AESにてオブジェクト化するMiniJsonのデータ</param>
    public void SaveBreakData(string key, TreeData treeData)
    {
        //Serialize:AppData→静的Jsonにオブジェクト化を行う
        string objData = MiniJSON.Json.Serialize(AppDataDump.GetObject(treeData));
        // Order matters: the tree is turned into plain objects, serialized by MiniJSON, then
        // encrypted. GetBreakData undoes these steps in reverse.
        objData = UtilSecurity.EncryptionString(objData, APP_CONFIG.SECURITY.RIJINDAEL_MANAGED);
        AppDebug.Log("Save:" + objData);
        //キー設定～保存
        SetString(key, objData);
    }

    /// <summary>
    /// ブレイクデータ(TreeData型)取得(暗号化)
    /// </summary>
    public TreeData GetBreakData(string key)
    {
        string localData = GetString(key, null);

        // A missing or empty string yields a new empty map instead of null, so callers can index
        // the result.
        if (string.IsNullOrEmpty(localData))
        {
            return TreeData.Map;
        }
        try
        {

            localData = UtilSecurity.DecryptionString(localData, APP_CONFIG.SECURITY.RIJINDAEL_MANAGED);
            AppData objData = MiniJsonData.Deserialize(localData);
            return new TreeData(objData);
        }
        catch
        {
            // Any failure in decryption or parsing is logged and treated as no data, returning an
            // empty map.
            AppDebug.LogError("Error.Convert.Json");
            return TreeData.Map;
        }
    }

    /// <summary>
    /// 購入ログ取得.
    /// </summary>
    public TreeData purchaseLog
    {
        get
        {
            // Callers modify the returned map and pass it back through SetTreeData to persist it.
            return GetAppData(KEY.PURCHASE_RECORD);
        }
    }

    /// <summary>
    /// 購入ログが空か.
    /// </summary>
    public bool isCleanPurchaseLog
    {
        get
        {
            TreeData objData = purchaseLog;
            //最初の取引で異常終了したとき、nullになっているのか.チェック
            if (objData.Count == 0 && objData.Count != null )
            {
                return true;
            }

            AppDebug.Log("Check.CleanPurchaseLog");

            // An entry counts as finished when its "isEnd" is true or when it has no "isEnd" at
            // all, and one false entry makes the result false. Example:
            // {"a":{isEnd:true},"b":{isEnd:false}} gives true && false = false.
            bool isEmpty = true;
            foreach (System.Collections.Generic.KeyValuePair<System.Object, System.Object> kvp in objData)
            {
                TreeData bufData = (TreeData)kvp.Value;
                AppDataDump.DumpData(bufData);

                bool isBuf = false;
                if (bufData.ContainsKey("isEnd"))
                {
                    isBuf = (bool)bufData["isEnd"];
                }
                else
                {
                    isBuf = true;
                }
                isEmpty = isEmpty && isBuf;
            }
            return isEmpty;
        }
    }

    /// <summary>
    /// 購入ログを登録する.
    /// </summary>
    /// <param name="product">Product.</param>
    /// <param name="transactionId">Transaction identifier.</param>
    public void SetPurchaseLog(AppProductInfo product, string transactionId)
    {
        // Each product id holds one pending entry; buying the same product again replaces the
        // earlier transaction id and sets isEnd back to false.
        TreeData objLog = purchaseLog;
        TreeData objBuf = TreeData.Map;
        objBuf["transaction_id"] = transactionId;
        objBuf["isEnd"] = false;
        objLog[product.productId] = objBuf;
        SetTreeData(AppKvsUser.KEY.PURCHASE_RECORD, objLog);
    }

    /// <summary>
    /// 購入終了ログを登録する.
    /// </summary>
    /// <param name="product">Product.</param>
    public void EndPurchaseLog(AppProductInfo product)
    {
        TreeData objLog = purchaseLog;

        // The log is read before this check, but a null product returns without writing anything.
        if (product==null)
        {
            AppDebug.Log("product is null");
            return;
		}
		
		string productId = product.productId;
        // Finishing removes the entry entirely instead of setting isEnd, and an id not in the log
        // leaves the store untouched.
        if (objLog != null && objLog.isMap && objLog.ContainsKey(productId))
        {
            AppDebug.Log("endPurchase:" + productId);
            objLog.RemoveKey(productId);
            SetTreeData(AppKvsUser.KEY.PURCHASE_RECORD, objLog);
        }
    }

    /// <summary>
	/// 購入終了されていないログをリセットする.
	/// </summary>
	public void ResetPurchaseLog()
    {
        TreeData objLog = purchaseLog;



        // Marks each entry that has an "isEnd" key as finished without removing it, so
        // isCleanPurchaseLog then returns true. The map is written back even when it is empty.
        foreach (System.Collections.Generic.KeyValuePair<System.Object, System.Object> kvp in objLog)
        {
            string productId = (string)kvp.Key;
            if (objLog[productId].ContainsKey("isEnd"))
            {
                objLog[productId]["isEnd"] = true;
            }
        }
        SetTreeData(AppKvsUser.KEY.PURCHASE_RECORD, objLog);
    }

    /// <summary>
    /// 拠点ベーススキル選択リストソート値.
    /// </summary>
    public int BaseSelectListSortType
    {
        // Sort values are plain ints with int.MinValue as the read fallback; no range is checked
        // here.
        get { return GetInt(KEY.BASE_SELECT_LIST_SORT_TYPE, int.MinValue); }
        set { SetInt(KEY.BASE_SELECT_LIST_SORT_TYPE, value); }
    }

    /// <summary>
    /// 装備錬成リストソート値.
    /// </summary>
    public int MatSelectListSortType
    {
        get { return GetInt(KEY.MAT_SELECT_LIST_SORT_TYPE, int.MinValue); }
        set { SetInt(KEY.MAT_SELECT_LIST_SORT_TYPE, value); }
    }

    /// <summary>
    /// キャラ所持一覧ソート値.
    /// </summary>
    public int ListSortType
    {
        get { return GetInt(KEY.LIST_SORT_TYPE, int.MinValue); }
        set { SetInt(KEY.LIST_SORT_TYPE, value); }
    }

    /// <summary>
    /// パーティ設定キャラ一覧ソート値.
    /// </summary>
    public int FormationListSortType
    {
        get { return GetInt(KEY.FORMATION_LIST_SORT_TYPE, int.MinValue); }
        set { SetInt(KEY.FORMATION_LIST_SORT_TYPE, value); }
    }

    /// <summary>
    /// ミニゲームの中断データをセットする.
    /// 時限式クエストで再利用.
    /// </summary>
    /// <param name="saveData">Save data.</param>
    public void SetMiniGameTemporarySaveData(PANEL_ID panelId, AppData saveData)
    {
        // Stored under the panel's integer value as a string; a panel whose value is 12 goes under
        // "12". The other mini-game methods build the key the same way.
        int panelNo = (int)panelId;
        string strPanelNo = panelNo.ToString();
        AppData objData = GetAppData(KEY.GM_TEMPORARY_SAVE_DATA);
        objData[strPanelNo] = saveData;
        SetValue(KEY.GM_TEMPORARY_SAVE_DATA, objData);
    }

    /// <summary>
    /// ミニゲームの中断データを消去する.
    /// </summary>
    public void ClearTemporarySaveData(PANEL_ID panelId)
    {
        AppData objData = GetAppData(KEY.GM_TEMPORARY_SAVE_DATA);

        // Lookup here uses the string form of the panel number, the same as saving.
        string strPanelNo = ((int)panelId).ToString();
        if (objData.ContainsKey(strPanelNo))
        {
            // Clearing replaces the entry with an empty map instead of removing the key.
            // IsMiniGameTemporarySaveData(panelId) treats such an entry as no data because it also
            // checks Count > 0.
            objData[strPanelNo] = TreeData.Map;
            SetValue(KEY.GM_TEMPORARY_SAVE_DATA, objData);
        }
    }

    /// <summary>
    /// ミニゲームの中断データを確認する.
    /// </summary>
    /// <returns><c>true</c> if this instance is mini game temporary save data; otherwise, <c>false</c>.</returns>
    public bool IsMiniGameTemporarySaveData()
    {
        AppData objData = GetAppData(KEY.GM_TEMPORARY_SAVE_DATA);

        // Compares the whole mini-game map with a new empty map through Equals, without looking at
        // any particular panel.
        return (!objData.Equals(TreeData.Map));
    }

    /// <summary>
    /// 指定のパネルIDにミニゲームの中断データがあるか確認する.
    /// </summary>
    public bool IsMiniGameTemporarySaveData(PANEL_ID panelId)
    {
        AppData objData = GetAppData(KEY.GM_TEMPORARY_SAVE_DATA);

        string strPanelNo = ((int)panelId).ToString();
        // True only when the entry exists and is non-empty, so a panel cleared by
        // ClearTemporarySaveData reports false.
        return (objData.ContainsKey(strPanelNo) && objData[strPanelNo].Count > 0);
    }

    /// <summary>
    /// ミニゲームの中断データを取得する
    /// 時限式クエストで再利用.
    /// </summary>
    public AppData GetMiniGameTemporarySaveData(PANEL_ID panelId)
    {
        AppData objData = GetAppData(KEY.GM_TEMPORARY_SAVE_DATA);

        string strPanelNo = ((int)panelId).ToString();
        if (objData.ContainsKey(strPanelNo))
        {
            return objData[strPanelNo];
        }
        // A panel with no entry gives null, while a cleared panel returns its empty map.
        return null;
    }



    #region ルームショップ

    private TreeData roomShopAccessData
    {
        get
        {
            // Loaded from the store on first use and then kept; SaveRoomShopAccess edits this
            // cached tree before persisting it.
            if (_roomShopAccessData == null)
            {
                _roomShopAccessData = GetTreeData(KEY.ROOM_SHOP_ACCESS);
            }
            return _roomShopAccessData;
        }
    }

    /// <summary>
    /// ルームショップの訪問状況(指定IDがあるか).
    /// </summary>
    public bool IsRoomShopAccess(int shopId)
    {
        string dataKey = shopId.ToString();

        // The presence of the shopId string key means the shop has a saved visit.
        return roomShopAccessData.ContainsKey(dataKey);
    }


    /// <summary>
    /// ルームショップの訪問状況(入店時の訪問ランク取得).
    /// </summary>
    public int GetRoomShopAccessRank(int shopId)
    {
        string dataKey = shopId.ToString();

        // Expects an entry for shopId, as reported by IsRoomShopAccess; the value is cast back to
        // int.
        return (int)roomShopAccessData[dataKey]["rank"];
    }

    /// <summary>
    /// ルームショップの訪問状況(入店時の訪問日時取得).
    /// </summary>
    public long GetRoomShopAccessDateTicks(int shopId)
    {
        string dataKey = shopId.ToString();

        // Has the same precondition as the rank getter; the value is the ticks passed to
        // SaveRoomShopAccess, cast back to long.
        return (long)roomShopAccessData[dataKey]["date"];
    }

    /// <summary>
    /// ルームショップの訪問状況を保存する.
    /// </summary>
    public bool SaveRoomShopAccess(int shopId, int rank, long dateTicks)
    {
        // 登録済でない場合、何かしら保存しておく.
        string dataKey = shopId.ToString();
        // Creates an empty map on a first visit so rank and date can be written into it; later
        // visits overwrite both fields.
        if (!roomShopAccessData.ContainsKey(dataKey))
        {
            roomShopAccessData[dataKey] = TreeData.Map;
        }

        roomShopAccessData[dataKey]["rank"] = rank; // 入店時の訪問ランクを記録.
        roomShopAccessData[dataKey]["date"] = dateTicks; // 入店時の訪問日時を記録.

        // The whole cached tree is written back, and the result of SetTreeData is returned to the
        // caller.
        return SetTreeData(KEY.ROOM_SHOP_ACCESS, roomShopAccessData);
    }


    #endregion ルームショップ
}
