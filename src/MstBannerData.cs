/*
 * Maps one banner row to typed fields: ids, image path, display place, transition target,
 * priority, OS type and an open and close window. The dates are read through the base-class
 * helpers, so a missing date leaves that end of the window open.
 */
using System;

public class MstBannerData : MstBaseData
{
	/// <summary>
	/// The values are powers of two, so they can be combined as bit flags; for example HOME | ROOM
	/// is 9.
	/// </summary>
	public enum DISPLAY_PLACE_ID
	{
		/// ホーム
		HOME                = 1,

		/// お知らせ一覧
		INFO_TOP            = 2,

		/// ホームイベント
		HOME_EVENT          = 4,

		/// ルーム
		ROOM                = 8,

		/// メニュー
		MENU                = 16,

		/// メニュー下部
		MENU_BUTTOM         = 32,
	}

	public MstBannerData(AppData data) { SetData(data); }

    /// <summary>
    /// バナーID
    /// </summary>
    public int bannerId { get; private set; }

    /// <summary>
    /// 画像パス
    /// </summary>
    public string imagePath { get; private set; }

    /// <summary>
    /// 表示場所ID
    /// </summary>
    public int displayPlaceId { get; private set; }

    /// <summary>
    /// 遷移種別ID
    /// </summary>
    public int transitionId { get; private set; }

    /// <summary>
    /// 遷移情報ID
    /// </summary>
    public int transitionInfoId { get; private set; }

	/// <summary>
	/// 表示優先度
	/// </summary>
	public int priority { get; private set; }

	/// <summary>
	/// OS種別ID
	/// </summary>
	public DEFINE_APP.OS_TYPE osType { get; private set; }

    /// <summary>
    /// 公開開始日
    /// </summary>
    public DateTime openDate { get; private set; }

    /// <summary>
    /// 公開終了日
    /// </summary>
    public DateTime closeDate { get; private set; }

    /// <summary>
    /// データの設定
    /// </summary>
    /// <param name="infoParam"></param>
    public override void SetData(AppData infoParam)
    {
        bannerId = (int)infoParam["banner_id"];
        imagePath = (string)infoParam["image_path"];
        displayPlaceId = (int)infoParam["diplay_place_id"];
        transitionId = (int)infoParam["transition_id"];
        transitionInfoId = (int)infoParam["transition_info_id"];
        priority = (int)infoParam["priority"];
		// The int is cast to DEFINE_APP.OS_TYPE without a range check, so a number outside the
		// enum becomes a value with no name.
		osType = (DEFINE_APP.OS_TYPE)(int)infoParam["os_type"];

        if (string.IsNullOrEmpty(this.GetMinDate(infoParam, "open_date").ToString()))
        {
            // 公開開始なし
            openDate = DateTime.MinValue;
        }
        else
        {
            // GetMinDate returns DateTime.MinValue when open_date holds no date, which makes the
            // banner open from the start.
            openDate = this.GetMinDate(infoParam, "open_date");
        }

        if (string.IsNullOrEmpty(this.GetMaxDate(infoParam, "close_date").ToString()))
        {
            // 公開終了なし
            closeDate = DateTime.MaxValue;
        }
        else
        {
            // In the same way, a missing close_date becomes DateTime.MaxValue, so the banner has
            // no end.
            closeDate = this.GetMaxDate(infoParam, "close_date");
        }

    }
}
