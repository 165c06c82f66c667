/*
 * Opens the room panel for visiting another user's room: every constructor defers to
 * RoomPanelDisplayOption, and only the panel id differs, ROOM_VISIT.
 */
using UnityEngine;

public class RoomVisitPanelDisplayOption : RoomPanelDisplayOption
{

	#region RoomVisitPanelDisplayOption implementations

	/// <summary>
	/// With no user id given, the current user's id is used, the same as in the base class.
	/// </summary>
	public RoomVisitPanelDisplayOption(bool isOpenVisitModal = false, bool isOpenStorage = false, bool isExtendRoomSize = false) : this(Cache.user.param.userId, isOpenVisitModal, isOpenStorage, isExtendRoomSize) {}

	public RoomVisitPanelDisplayOption(string userId, bool isOpenVisitModal = false, bool isOpenStorage = false, bool isExtendRoomSize = false) : base(userId, isOpenVisitModal, isOpenStorage, isExtendRoomSize) {}

	public RoomVisitPanelDisplayOption(AppData param) : base(param) { }

	/// <summary>
	/// The integer gauge values are cast to float for the base constructor.
	/// </summary>
	public RoomVisitPanelDisplayOption(int beforeGaugePercentage, int afterGaugePercentage) : base((float)beforeGaugePercentage, (float)afterGaugePercentage) { }

	#endregion

	#region PanelDisplayOption implementations

	/// <summary>
	/// サブクラスで利用するパネルIDを返します
	/// </summary>
	public override DEFINE_APP.PANEL_ID panelId
	{
		get { return DEFINE_APP.PANEL_ID.ROOM_VISIT; }
	}

	#endregion

}
