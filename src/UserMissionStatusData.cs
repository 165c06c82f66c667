/*
 * Holds one mission's status and progress from server data and looks up its master in
 * Cache.mst.mission. achievedRate turns progress into a 0 to 100 percentage. Received marks the
 * mission claimed and fills progress up to the master target.
 */
using UnityEngine;

/// <summary>
/// ミッション中間テーブルデータ
/// </summary>
public class UserMissionStatusData {

	private string _progressTxt;					// 進捗文字

	/// <summary>
	/// ステータス
	/// </summary>
	public enum STATUS
	{
		RECEIVED 			= 1,			// 受領済み
        ACHIEVED            = 2,            // 達成済み
		NON_COMPLETION 		= 3				// そもそも完了不可能
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UserMissionStatusData(AppData missionStatusParam)
	{
    	missionId = (int)missionStatusParam["mission_id"];
		status = (STATUS)(int)missionStatusParam["status"];

		// An empty current_value is stored as 0.
		if (string.IsNullOrEmpty((string)missionStatusParam["current_value"]))
		{
			currentValue = 0;
		}
		else
		{
			currentValue = (int)missionStatusParam["current_value"];
		}
	}

	/// <summary>
	/// ミッションID
	/// </summary>
	public int missionId { get; private set;}

	/// <summary>
    /// ステータス
    /// </summary>
	public STATUS status { get; private set;}

	/// <summary>
	/// 現在値
	/// </summary>
	public int currentValue { get; private set;}

	/// <summary>
	/// ミッションマスターデータ
	/// </summary>
	public MstMissionData mst { get { return Cache.mst.mission[missionId]; } }

    /// <summary>
    /// 達成率
    /// </summary>
    public int achievedRate
    {
        get
        {
            var targetValue = mst.targetValue;

			// 期間指定のログインミッションの場合は動的に算出する
            if (mst.historyType == 901 && mst.periodType == 1)
            {
                // For history type 901 with period type 1, the target becomes the number of
                // period-1 missions minus one.
                targetValue = Cache.mst.missionByPeriodType[1].Count - 1;
            }

			int current = currentValue;
            float rate = 0f;
            if(targetValue != 0)
            {
                rate = current / (float)targetValue;
            }
            if (rate > 1f)
            {
                rate = 1f;
            }
            // Progress 3 of 7 gives 0.428, which floors to 42. A zero target gives 0, and progress
            // beyond the target is capped at 100.
            return Mathf.FloorToInt(rate * 100);
        }
    }

	/// <summary>
    /// 進捗文字
    /// </summary>
	public string progressTxt
	{
		get
		{
			return _progressTxt;
		}
	}

	/// <summary>
	/// 報酬を受領した
	/// </summary>
	public void Received ()
	{
		status = STATUS.RECEIVED;
		// Uses the master targetValue, not the adjusted target that achievedRate may use.
		currentValue = mst.targetValue;
	}

}
