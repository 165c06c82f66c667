/*
 * Base for master and user data rows: subclasses override the no-op SetData to fill their
 * properties and read optional dates through GetMinDate and GetMaxDate.
 */
using System;

/// <summary>
/// マスターデータもユーザーデータも共通で管理しなければいけない
/// 上記データをベースクラスとして使い回す
/// </summary>
public class BaseData
{
    public BaseData() { }

    public virtual void SetData(AppData data) { }

    protected DateTime GetMinDate(AppData data, string key)
    {
        return this.GetMinMaxDate(data, key, true);
    }

    protected DateTime GetMaxDate(AppData data, string key)
    {
        return this.GetMinMaxDate(data, key, false);
    }

    private DateTime GetMinMaxDate(AppData data, string key, bool isMin)
    {
        // A null row, or a key that does not hold a date, yields DateTime.MinValue for a start
        // bound and DateTime.MaxValue for an end bound, so a missing date leaves that end open.
        if (data == null || !data.IsDate(key))
        {
            return isMin ? DateTime.MinValue : DateTime.MaxValue;
        }
        return (DateTime)data[key];
    }
}

public class MstBaseData : BaseData
{
    public MstBaseData() { }
}

public class UserBaseData : BaseData
{
    public UserBaseData() { }
}
