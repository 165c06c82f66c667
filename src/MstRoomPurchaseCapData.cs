using UnityEngine;

/// <summary>
/// 部屋購入上限設定マスターデータ
/// </summary>
public class MstRoomPurchaseCapData : MstBaseData
{
	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomPurchaseCapData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_purchase_capマスタID
	/// </summary>
	public int room_purchase_cap_id { get; protected set; }

	/// <summary>
	/// 購入制限アイテムタイプ
	/// </summary>
	public DEFINE_APP.ROOM.CAP_TYPE cap_type { get; protected set; }

	/// <summary>
	/// 制限値
	/// </summary>
	public int cap_value { get; protected set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appdata)
	{
		room_purchase_cap_id = (int)appdata["room_purchase_cap_id"];
		// cap_type is cast straight to the enum, so unknown numbers keep their raw value.
		cap_type = (DEFINE_APP.ROOM.CAP_TYPE)(int)appdata["cap_type"];
		cap_value = (int)appdata["cap_value"];
	}
}
