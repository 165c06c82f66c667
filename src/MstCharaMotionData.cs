/*
 * Holds one unlockable character motion (type "chara_motion"), with its name used as the
 * description and a release message generated from the character.
 */
using UnityEngine;

public class MstCharaMotionData : MstBaseData, IMstUnlockInfo
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	return_chara_profile_data_param   マスタパラメータ
	 */
	public MstCharaMotionData(AppData data)
	{
		SetData(data);		
	}

	public int charaMotionId { get; private set; }
	public string motionName { get; private set; }
	public int charaId { get; private set; }
	public string description
	{
		get { return motionName; }
	}
	public string releaseCondition { get; private set; }
	public string releaseMessage { get; private set; }
	public string unlockType
	{
		get { return "chara_motion";}
	}
	
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	appData   マスタパラメータ
	 */
	override public void SetData(AppData appData)
	{		
		charaMotionId = (int)appData["chara_motion_id"];
		motionName = (string)appData["motion_name"];
		charaId = (int)appData["chara_id"];
		releaseCondition = (string)appData["release_condition"];
		// The raw release_message is read but replaced on the next line by the message that
		// UtilApp builds for this motion and charaId.
		releaseMessage = (string)appData["release_message"];
		releaseMessage = UtilApp.GetUnlockCharaReleaseMessage(this, charaId);
	}
}
