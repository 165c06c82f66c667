using MiniJSON;
using UnityEngine;

/// <summary>
/// 部屋のスキルマスタデータ
/// </summary>
public class MstRoomSkillData : MstBaseData
{

	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomSkillData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_skillのスキルマスタID
	/// </summary>
	public int room_skill_id { get; private set; }

	/// <summary>
	/// スキル名
	/// </summary>
	public string skill_name { get; private set; }

	/// <summary>
	/// スキルの説明
	/// </summary>
	public string comment { get; private set; }

	/// <summary>
	/// スキルタイプ
	/// </summary>
	/// <remarks>SKILL_TYPE</remarks>
	public int skill_type { get; private set; }
 
	/// <summary>
	// 計算タイプ
	/// </summary> 
	public int calc_type { get; private set; }

	/// <summary>
	/// 値
	/// </summary>
	public int value { get; private set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_skill_id = (int)appData["room_skill_id"];
		skill_name = (string)appData["skill_name"];
		comment = (string)appData["comment"];
		// skill_type and calc_type are kept as raw integers, and value is read as given.
		skill_type = (int)appData["skill_type"];
		calc_type = (int)appData["calc_type"];
		value = (int)appData["value"];
	}
}
