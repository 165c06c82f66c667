using UnityEngine;

/// <summary>
/// 部屋にある拠点アクションマスターデータ
/// </summary>
public class MstRoomActionData : MstBaseData
{

	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomActionData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_actionマスタID
	/// </summary>
	public int room_action_id { get; private set; }

	/// <summary>
	/// t_room_itemカラムのaction_id
	/// </summary>
	public int action_id { get; private set; }

	/// <summary>
	/// 行動キャラの種類
	/// </summary>
	public int action_chara_type { get; private set; }

	/// <summary>
	/// アバターの行動制御を行うアクション名
	/// </summary>
	public string avatar_action { get; private set; }

	/// <summary>
	/// 行動するアイテム自身の行動制御を行うアクション名
	/// </summary>
	public string item_action { get; private set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		// Each cast needs the column to exist with a matching type, or loading this row fails.
		room_action_id = (int)appData["room_action_id"];
		action_id = (int)appData["action_id"];
		action_chara_type = (int)appData["action_chara_type"];
		avatar_action = (string)appData["avatar_action"];
		item_action = (string)appData["item_action"];
	}
}
