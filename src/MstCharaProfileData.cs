/*
 * Holds one character profile row: the profile id, the character id and the display name, copied
 * from AppData.
 */
using UnityEngine;

public class MstCharaProfileData : MstBaseData
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	return_chara_profile_data_param   マスタパラメータ
	 */
	public MstCharaProfileData(AppData data)
	{
		SetData(data);		
	}

	public int charaProfileId { get; private set; }
	public string charaName { get; private set; }
	public int charaId { get; private set; }

	override public void SetData(AppData appData)
	{		
		charaProfileId = (int)appData["chara_profile_id"];
		charaName = (string)appData["chara_name"];
		charaId = (int)appData["chara_id"];
	}


}
