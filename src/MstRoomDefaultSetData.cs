using UnityEngine;

/// <summary>
/// 部屋マスターデータ
/// </summary>
public class MstRoomDefaultSetData : MstBaseData
{
	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomDefaultSetData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_default_setマスタID
	/// </summary>
	public int room_default_set_id { get; private set; }

	/// <summary>
	/// 家具配置セット名
	/// </summary>
	public string set_name { get; private set; }

	/// <summary>
	/// リソースパス
	/// </summary>
	public string set_image_path { get; private set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		// All three columns must be present, or loading this row fails.
		room_default_set_id = (int)appData["room_default_set_id"];
		set_name = (string)appData["set_name"];
		set_image_path = (string)appData["set_image_path"];
	}
}
