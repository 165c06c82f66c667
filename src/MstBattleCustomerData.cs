/// <summary>
/// 接客チャンレンジ顧客テーブル
/// </summary>
public class MstBattleCustomerData : MstBaseData
{
    /// <summary>
    /// The constructor fills the fields at once by calling SetData with the row.
    /// </summary>
    public MstBattleCustomerData(AppData data) { SetData(data); }

    /// <summary>
    /// 顧客ID
    /// </summary>
    public int customerId { get; private set; }

    /// <summary>
    /// 顧客名
    /// </summary>
    public string name { get; private set; }

    /// <summary>
    /// Only customer_id and name are read; any other columns in the row are ignored.
    /// </summary>
    public override void SetData(AppData param)
    {
        customerId = (int)param["customer_id"];
        name = (string)param["name"];
    }
}
