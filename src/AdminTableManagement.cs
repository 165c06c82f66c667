/// <summary>
/// Holds one table-management row: the table name, its revision and whether the client must refresh
/// that table, all read from the row by SetData in the constructor.
/// </summary>
public class AdminTableManagement : MstBaseData
{
    public AdminTableManagement(AppData data) { SetData(data); }

    /// <summary>
    /// テーブル名
    /// </summary>
    public string table_name { get; private set; }

    /// <summary>
    /// リビジョン
    /// </summary>
    public int revision { get; private set; }

    /// <summary>
    /// フロント側で更新する必要があるか（ない場合は触らない）
    /// </summary>
    public bool isFrontNeed { get; private set; }

    public override void SetData(AppData appData)
    {
        table_name = (string)appData["table_name"];
        revision = (int)appData["revision"];

        // A missing front_need_flg column means an update is needed; when the column is present,
        // only the value 1 gives true.
        if (appData.ContainsKey("front_need_flg"))
        {
            isFrontNeed = (((int)appData["front_need_flg"]) == 1 ? true : false);
        }
        else
        {
            isFrontNeed = true; // 取得できなかったらデフォルトでUP要
        }

        // 作成日時がない = ダウンロード０のものについては更新しない
        if (string.IsNullOrEmpty((string)appData["txt_create_date"]))
        {
            // This check runs last, so it overrides the flag: a row with front_need_flg 1 but an
            // empty txt_create_date still ends with isFrontNeed false.
            isFrontNeed = false;
        }
    }
}
