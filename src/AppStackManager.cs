/*
 * Holds, as one lazily created shared instance, the master table names and read badges that the
 * next server request should report. UpdateTable and AddReadBadge append entries and skip
 * duplicates. GetReadBadgeList groups the badges by table and unique column for sending, and Reset
 * empties both lists. Destory drops the instance, so the next access to instance builds a new one
 * with empty lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// アクセス時のマスターテーブル情報やバッジ情報を管理するクラス
/// </summary>
public class AppStackManager
{

    static AppStackManager _instance;
    public static AppStackManager instance {
        get {
            // The instance is created on first read; after Destory the next read makes a fresh
            // object.
            if (_instance == null)
            {
                _instance = new AppStackManager();
            }
            return _instance;
        }
    }
    private AppStackManager()
    {
        updateTableNameList = new List<string>();
        badgeReadList = new List<IUserBadgeData>();
    }

    /// <summary>
    /// 既読化対象テーブルリスト
    /// </summary>
    public List<string> updateTableNameList { get; private set; }
    /// <summary>
    /// 既読カウント用バッジテーブルリスト
    /// </summary>
    public List<IUserBadgeData> badgeReadList { get; private set; }

    /// <summary>
    /// 解放
    /// </summary>
    public static void Destory() {
        _instance = null;
    }


    /// <summary>
    /// ユーザー情報をリセットする
    /// </summary>
    public void Reset()
    {
        this.updateTableNameList.Clear();
        this.badgeReadList.Clear();
    }

    /// <summary>
    /// 更新対象のテーブル名をスタック管理（テーブル名がダブった場合は除外）
    /// </summary>
    /// <param name="tableName">テーブル名</param>
    public void UpdateTable (string tableName) {
        // The same name added twice is kept once, and the lists keep the order of first addition.
        if ( !this.updateTableNameList.Contains ( tableName ) ) {
            this.updateTableNameList.Add ( tableName );
        }
    }
    /// <summary>
    /// 既読情報をスタック管理（既読情報がダブった場合は除外）
    /// </summary>
    /// <param name="userBadgeData">既読にしたいバッジリソース</param>
    public void AddReadBadge (IUserBadgeData userBadgeData ) {
        // Contains uses the badge object's Equals, so only entries that compare equal are skipped.
        if ( !this.badgeReadList.Contains ( userBadgeData ) ) {
            this.badgeReadList.Add ( userBadgeData );
        }
    }

    /// <summary>
    /// サーバーに送信する既読化対象リスト取得
    /// </summary>
    /// <returns>サーバーに送信する既読リスト</returns>
    public Dictionary<string, Dictionary<string, List<float>>> GetReadBadgeList () {
        // An empty list yields null rather than an empty dictionary.
        if ( this.badgeReadList.Count.Equals ( 0 ) ) {
            return null;
        }
        var readBadgeList       = new Dictionary<string, Dictionary<string, List<float>>> ();
        for ( var i = 0; i < this.badgeReadList.Count; i++ ) {
            var userBadgeData   = this.badgeReadList [ i ];
            // Grouped as table, then unique column, then a list of IDs. Each column entry is made
            // when it is first seen for its table.
            if ( !readBadgeList.ContainsKey ( userBadgeData.tableName ) ) {
                readBadgeList.Add ( userBadgeData.tableName, new Dictionary<string, List<float>> () );
            }
            if ( !readBadgeList[ userBadgeData.tableName ].ContainsKey ( userBadgeData.uniqueColumnName ) ) {
                readBadgeList[ userBadgeData.tableName ].Add ( userBadgeData.uniqueColumnName, new List<float> () );
            }
            // Example: badges (table t, column id, ID 3) and (t, id, 5) give {t: {id: [3, 5]}};
            // each ID is cast to float.
            readBadgeList[ userBadgeData.tableName ][ userBadgeData.uniqueColumnName ].Add ( (float)userBadgeData.uniqueID );
        }
        return readBadgeList;
    }
}
