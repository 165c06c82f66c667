/// <summary>
/// Item reward entry with an is_new flag, true only for value 1.
/// </summary>
public class ReceptionResultItemInfo : ItemInfo
{
	public ReceptionResultItemInfo(AppData param) : base(param)
	{
        isNew = ((int)param["is_new"]).Equals(1);
    }

	public bool isNew { get; private set; } // 「新規入手」かどうか
}
