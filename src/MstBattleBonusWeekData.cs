using System;

/// <summary>
/// 接客チャレンジボーナスデフォルト設定
/// </summary>
public class MstBattleBonusWeekData : MstBaseData
{
    public MstBattleBonusWeekData(AppData data) { SetData(data); }

    /// <summary>
    /// 週番号
    /// </summary>
    public int weekNumber { get; private set; }

    /// <summary>
    /// 開始日時
    /// </summary>
    public DateTime start { get; private set; }

    /// <summary>
    /// 終了日時
    /// </summary>
    public DateTime end { get; private set; }

    /// <summary>
    /// ボーナス種別
    /// </summary>
    public int bonusType { get; private set; }

    public override void SetData(AppData mst)
    {
        weekNumber = (int)mst["week_no"];
        // Unlike the banner dates, these are cast directly, so a missing or non-date value throws
        // instead of falling back.
        start = (DateTime)mst["start_time"];
        end = (DateTime)mst["end_time"];
        bonusType = (int)(mst["bonus_type"]);
    }
}
