using UnityEngine;
using System;

/// <summary>
/// 部屋状態データ
/// </summary>
public class UserRoomStatusData
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public UserRoomStatusData()
    {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public UserRoomStatusData(AppData roomStatusParam)
    {
        // The parameter arrives as a list, and only its first element is read.
        roomStatusParam = roomStatusParam[0];

        userRoomStatusId = (int)roomStatusParam["user_room_status_id"];
        userId = (int)roomStatusParam["user_id"];
        mainRoomId = (int)roomStatusParam["main_room_id"];
        boxExtensionCount = (int)roomStatusParam["box_count"];
        // Total slots are the initial storage plus extensions times the per-extension amount, both
        // from MST_CONFIG.
        boxCount = GetBoxCount(boxExtensionCount);
        favoriteCount = (int)roomStatusParam["favorite_count"];
        dailySalesMax = (int)roomStatusParam["daily_sales_max"];
        isAlreadyOrdered = false;
        // Optional field; absent means not ordered.
        if (roomStatusParam.ContainsKey("is_already_ordered"))
        {
            isAlreadyOrdered = ((int)roomStatusParam["is_already_ordered"]).Equals(1) ? true : false;
        }

		// なければ白
		radioColor = Color.white;
		Color color;
		// A value that does not parse keeps white.
		if (ColorUtility.TryParseHtmlString((string)roomStatusParam["radio_color"], out color))
		{
			radioColor = color;
		}
    }

    /// <summary>
    /// 部屋ユニークID
    /// </summary>
    public int userRoomStatusId { get; private set; }

    /// <summary>
    /// ユーザー
    /// </summary>
    public int userId { get; private set; }

    /// <summary>
    /// アクティブなルーム
    /// </summary>
    public int mainRoomId { get; private set; }

    /// <summary>
    /// 収納ボックス数
    /// </summary>
    public int boxCount { get; private set; }

	/// <summary>
	/// ボックスの増設回数
	/// </summary>
	public int boxExtensionCount { get; private set; }

    /// <summary>
    /// 見学者数
    /// </summary>
    public int favoriteCount { get; private set; }

    /// <summary>
    /// 1日の最大売上数
    /// </summary>
    public int dailySalesMax { get; private set; }

    /// <summary>
    /// 日付更新時に注文したかどうか
    /// </summary>
    public bool isAlreadyOrdered { get; private set; }

	/// <summary>
	/// ラジオ色
	/// </summary>
	public Color radioColor { get; private set; }

    /// <summary>
    /// 枠数情報の更新
    /// </summary>
    private int GetBoxCount(int boxAddCount)
    {
        return MST_CONFIG.INITIAL_STORAGE + (boxAddCount * MST_CONFIG.EXTENSION_COUNT_REPOSITORY);
    }

    /// <summary>
    /// ラジオの色を設定
    /// </summary>
    /// <param name="color">色</param>
    public void SetRadioColor(Color color)
	{
		radioColor = color;
	}

	/// <summary>
	/// 売上収集を実行した
	/// </summary>
	public void Ordered ()
	{
		isAlreadyOrdered = true;
	}
}
