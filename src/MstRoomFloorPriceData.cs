using MiniJSON;
using UnityEngine;

/// <summary>
/// 部屋の床価格表マスターデータ
/// </summary>
public class MstRoomFloorPriceData : MstBaseData
{
	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomFloorPriceData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_floor_priceマスタID
	/// </summary>
	public int room_floor_price_id { get; private set; }

	/// <summary>
	/// 消費coin
	/// </summary>
	public int value { get; private set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_floor_price_id = (int)appData["room_floor_price_id"];
		// This is the coin cost for the floor price entry.
		value = (int)appData["value"];
	}
}
