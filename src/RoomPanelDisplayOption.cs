/*
 * Holds the options for the user's own room panel: the target user id, three opening flags, and
 * gauge values used when returning from a reception. An empty user id falls back to the current
 * user's id. The panel always reports PANEL_ID.ROOM, creates no 2D camera and turns off the
 * automatic sub-tutorial.
 */
using UnityEngine;

public class RoomPanelDisplayOption : PanelDisplayOption
{
	public RoomPanelDisplayOption(
		bool isOpenVisitModal = false,
		bool isOpenStorage = false,
		bool isExtendRoomSize = false)
		: this(Cache.user.param.userId, isOpenVisitModal, isOpenStorage, isExtendRoomSize)
	{
	}

	public RoomPanelDisplayOption(
		string userId,
		bool isOpenVisitModal = false,
		bool isOpenStorage = false,
		bool isExtendRoomSize = false)
	{
		this.userId = userId;
		this.isOpenVisitModal = isOpenVisitModal;
		this.isOpenStorage = isOpenStorage;
		this.isExtendRoomSize = isExtendRoomSize;

		// userIdがない場合、自分のidをセットする
		if (string.IsNullOrEmpty(this.userId))
		{
			// For example, both null and "" become the current user's id.
			this.userId = Cache.user.param.userId;
		}
	}

	public RoomPanelDisplayOption(AppData param) : base(param)
	{
		// Only user_id comes from the data in this constructor; the flags stay false.
		this.userId = (string)param["user_id"];

		// userIdがない場合、自分のidをセットする
		if (string.IsNullOrEmpty(this.userId))
		{
			this.userId = Cache.user.param.userId;
		}
	}

	/// <summary>
	/// The room shows the gauge moving from the before value to the after value, for the current
	/// user's own room.
	/// </summary>
	public RoomPanelDisplayOption(float beforeGaugePercentage, float afterGaugePercentage)
	{
		// メインクエストから戻ってくる
		this.userId = Cache.user.param.userId;
		this.isOpenVisitModal = false;
		this.isExtendRoomSize = false;
		this.beforeGaugePercentage = beforeGaugePercentage;
		this.afterGaugePercentage = afterGaugePercentage;

	}

	#region PanelDisplayOption implements

	/// <summary>
	/// サブクラスで利用するパネルIDを返します
	/// </summary>
	public override DEFINE_APP.PANEL_ID panelId
	{
		get { return DEFINE_APP.PANEL_ID.ROOM; }
	}

  /// <summary>
  /// 2Dカメラを有効化するか
  /// </summary>
  public override bool isCreate2DCamera
	{
		get
		{
			// The room panel never asks for a 2D camera.
			return false;
		}
	}

  /// <summary>
  /// サブチュートリアルを自動で再生するか
  /// (デフォルトはTrueですが、タイアップ先チュートリアル途中にタイアップタブから戻ってきた際に
  ///  autoを利用しない指定のチュートリアルの最中に還ってきたらautoチュートリアルが
  ///  始まるのを防ぐため。)
  /// </summary>
  public override bool isAutoSubTutorial
  {
    get
    {
      return false;
    }
  }
  #endregion

  public string userId
	{
		get;
		private set;
	}

	public bool isOpenVisitModal
	{
		get;
		private set;
	}

	public bool isOpenStorage
	{
		get;
		private set;
	}

	public bool isExtendRoomSize
	{
		get;
		private set;
	}

	public AppData notice
	{
		get;
		private set;
	}

	public float beforeGaugePercentage
	{
		get;
		private set;
	}

	public float afterGaugePercentage
	{
		get;
		private set;
	}
}
