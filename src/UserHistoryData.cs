using System;

public class UserHistoryData {

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="historyParam">ユーザー履歴パラメータ</param>
	public UserHistoryData(AppData historyParam)
    {
        // Each field is cast directly, so a missing key or another type throws. is_deleted is 1
        // for deleted.
        userHistoryId = (long)historyParam["user_history_id"];
		userId = (long)historyParam["user_id"];
		historyType = (int)historyParam["history_type"];
		targetId = (int)historyParam["target_id"];
        currentValue = (int)historyParam["current_value"];
		isDeleted = (int)historyParam["is_deleted"] == 1 ? true : false;
        createdAt = (DateTime)historyParam["created_at"];
        updatedAt = (DateTime)historyParam["updated_at"];
    }

	/// <summary>
	/// 履歴ID
	/// </summary>
	public long userHistoryId { get; private set;}
    /// <summary>
    /// ユーザID
    /// </summary>
	public long userId { get; private set;}

	/// <summary>
	/// 履歴種別
	/// </summary>
	public int historyType { get; private set;}

    /// <summary>
    /// ターゲットID
    /// </summary>
	public int targetId { get; private set;}

    /// <summary>
    /// 実行値（回数）
    /// </summary>
    public int currentValue { get; private set;}

    /// <summary>
    /// 削除済かどうか
    /// </summary>
	public bool isDeleted { get; private set;}

    /// <summary>
    /// 作成日
    /// </summary>
    public DateTime createdAt { get; private set;}

	/// <summary>
	/// 更新日
	/// </summary>
	public DateTime updatedAt { get; private set;}
}
