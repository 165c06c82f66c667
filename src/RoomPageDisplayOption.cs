/*
 * Describes the room page and decides which panel option it opens first. An empty user id, or the
 * current user's id, gives a RoomPanelDisplayOption for the user's own room; any other id gives a
 * RoomVisitPanelDisplayOption. The gauge constructor always targets the user's own room panel and
 * leaves userId and the flags unset here.
 */
using UnityEngine;

public class RoomPageDisplayOption : PageDisplayOption
{
	
	private RoomPanelDisplayOption panel;

	#region constructor

	/// <summary>
	/// Chains with the current user's id, so this always leads to the user's own room panel.
	/// </summary>
	public RoomPageDisplayOption(
		bool isOpenVisitModal = false,
		bool isOpenStorage = false,
		bool isExtendRoomSize = false)
		: this(Cache.user.param.userId, isOpenVisitModal, isOpenStorage, isExtendRoomSize)
	{
	}

	public RoomPageDisplayOption(
		string userId,
		bool isOpenVisitModal = false,
		bool isOpenStorage = false,
		bool isExtendRoomSize = false)
	{
		this.userId = userId;
		this.isOpenVisitModal = isOpenVisitModal;
		this.isOpenStorage = isOpenStorage;
		this.isExtendRoomSize = isExtendRoomSize;

		// 指定したユーザのルーム情報を表示

		if (string.IsNullOrEmpty(this.userId) ||
		    this.userId.Equals(Cache.user.param.userId))
		{
			// The id is passed on even when empty, and RoomPanelDisplayOption replaces an empty id
			// with the current user's id.
			this.panel = new RoomPanelDisplayOption(userId, this.isOpenVisitModal, this.isOpenStorage, this.isExtendRoomSize);
		}
		else
		{
			this.panel = new RoomVisitPanelDisplayOption(userId, this.isOpenVisitModal, this.isOpenStorage, this.isExtendRoomSize);
		}
	}

	public RoomPageDisplayOption(
			AppData appData)
	{
		// Only user_id is read here; the flags keep their default values and the panel option
		// parses the rest of the data.
		this.userId = (string)appData["user_id"];

		// 指定したユーザのルーム情報を表示
		if (string.IsNullOrEmpty(this.userId) ||
			this.userId.Equals(Cache.user.param.userId))
		{
			this.panel = new RoomPanelDisplayOption(appData);
		}
		else
		{
			this.panel = new RoomVisitPanelDisplayOption(appData);
		}
	}

	/// <summary>
	/// Used when returning from a reception result; the panel carries the before and after gauge
	/// values.
	/// </summary>
	public RoomPageDisplayOption(float beforeGaugePercentage, float afterGaugePercentage)
	{
		this.panel = new RoomPanelDisplayOption(beforeGaugePercentage, afterGaugePercentage);
	}

	#endregion

	#region PageDisplayOption overrides

	/// <summary>
	/// The page id is ROOM for both own-room and visit panels.
	/// </summary>
	public override DEFINE_APP.PAGE_ID pageId
	{
		get { return DEFINE_APP.PAGE_ID.ROOM; }
	}

	public override PanelDisplayOption firstPnlDispOpt
	{
		get { return this.panel; }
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
}
