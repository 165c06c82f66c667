/// <summary>
/// Unit suffix format strings for years, months, days, hours and minutes; each fills {0}, so 3
/// becomes "3日".
/// </summary>
public static class UTIL_DEFINE
{
    public static readonly string FORMAT_YEAR = "{0}年";
    public static readonly string FORMAT_MONTH = "{0}ヶ月";
    public static readonly string FORMAT_DAY = "{0}日";
    public static readonly string FORMAT_HOUR = "{0}時間";
    public static readonly string FORMAT_MINUTE = "{0}分";
}
