/*
 * Holds one unlockable character radio clip (type "chara_radio"), including the audio file path
 * and the cue name needed for playback.
 */
using UnityEngine;

public class MstCharaRadioData : MstBaseData, IMstUnlockInfo
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	const_value_chara_radio_param   マスタパラメータ
	 */
	public MstCharaRadioData(AppData data)
	{
		SetData(data);		
	}

	public int 		chara_radio_id { get; private set; }
	public int 		chara_id { get; private set; }
	public string 	radio_name { get; private set; }
	public string 	audio_path { get; private set; }
	public string 	cue_name { get; private set; }
	public string description
	{
		get { return radio_name; }
	}
	public string releaseCondition { get; private set; }
	public string releaseMessage { get; private set; }
	public string unlockType
	{
		get { return "chara_radio";}
	}

	override public void SetData(AppData appData)
	{	
		chara_radio_id = (int) appData["chara_radio_id"];
		chara_id = (int) appData["chara_id"];
		radio_name = (string) appData["radio_name"];
		// Rows may use either column: audio_path takes precedence, and file_name is used only when
		// audio_path is missing.
		audio_path = appData.ContainsKey("audio_path") ? (string) appData["audio_path"] : (string) appData["file_name"];
		cue_name = (string) appData["cue_name"];
		releaseCondition = (string)appData["release_condition"];
		// release_message is never read here; the message always comes from UtilApp.
		releaseMessage = UtilApp.GetUnlockCharaReleaseMessage(this, chara_id);

		// The check looks for ".acb" anywhere in the path, so "voice_01" becomes "voice_01.acb"
		// while a path that already contains it is left unchanged.
		if(!audio_path.Contains(".acb"))
		{
			audio_path += ".acb";
		}
	}
}
