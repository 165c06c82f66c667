using UnityEngine;

/// <summary>
/// 部屋にある拠点アクションマスターデータ
/// </summary>
public class MstRoomActionRangeData : MstBaseData
{
	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomActionRangeData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_action_rangeマスタID
	/// </summary>
	public int room_action_range_id { get; protected set; }

	/// <summary>
	/// アクションを起こすマスタID
	/// </summary>
	/// <remarks>
	/// t_room_item.room_item_id
	/// action_typeにより異なる参照先となる場合がある
	/// </remarks>
	public int room_item_id { get; protected set; }

	/// <summary>
	/// アクション範囲始点x座標
	/// </summary>
	public int start_x { get; protected set; }

	/// <summary>
	/// アクション範囲始点z座標
	/// </summary>
	public int start_z { get; protected set; }

	/// <summary>
	/// アクション範囲終点x座標
	/// </summary>
	public int end_x { get; protected set; }

	/// <summary>
	/// アクション範囲終点z座標
	/// </summary>
	public int end_z { get; protected set; }

	/// <summary>
	/// キャラのaction.locationのx座標
	/// </summary>
	public float action_location_x { get; protected set; }

	/// <summary>
	/// キャラのaction.locationのy座標
	/// </summary>
	public float action_location_y { get; protected set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_action_range_id = (int)appData["room_action_range_id"];
		// The meaning of this ID can depend on the action type, so it is not always a room item.
		room_item_id = (int)appData["room_item_id"];
		// The range is a rectangle on the x/z floor grid, given by its start and end corners.
		start_x = (int)appData["start_x"];
		start_z = (int)appData["start_z"];
		end_x = (int)appData["end_x"];
		end_z = (int)appData["end_z"];
		// These are read as integers and widened to float, so the master cannot hold fractional
		// locations.
		action_location_x = (int)appData["action_location_x"];
		action_location_y = (int)appData["action_location_y"];
	}
}
