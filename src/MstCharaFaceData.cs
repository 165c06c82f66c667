/*
 * Holds facial animation settings for one character actor, namely its face type, eye blink and lip
 * sync, either loaded from AppData or filled with fixed defaults.
 */
using UnityEngine;


public class MstCharaFaceData : MstBaseData
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	chara_face_data_param   マスタパラメータ
	 */
	public MstCharaFaceData(AppData data)
	{
		SetData(data);		
	}
	//バシ別データの初期化用
	public MstCharaFaceData ()
	{
		charaActorId = 0;
		faceType = 0;
		isEyeBlink = true;
		eyeBlinkSpeed = 40;
		eyeBlinkInterval = 5000;
		isLipSync = true;
		lipSyncSpeed = 70;
	}

	public int charaActorId{get; private set;}
	public int faceType{get; private set;}
	public bool isEyeBlink{get; private set;}
	public int eyeBlinkSpeed{get; private set;}
	public int eyeBlinkInterval{get; private set;}
	public bool isLipSync{get; private set;}
	public int lipSyncSpeed{get; private set;}


	// IDからSetData
	override public void SetData(AppData appData)
	{	
		charaActorId = (int)appData["chara_actor_id"];
		faceType = (int)appData["face_type"];
		// The blink and lip sync flags are stored as integers; any nonzero value means enabled.
		isEyeBlink = (int)appData["is_eye_blink"] != 0 ? true : false;
		eyeBlinkSpeed = (int)appData["eye_blink_speed"];
		eyeBlinkInterval = (int)appData["eye_blink_interval"];
		isLipSync = (int)appData["is_lip_sync"] != 0 ? true : false;
		lipSyncSpeed = (int)appData["lip_sync_speed"];
	}

}
