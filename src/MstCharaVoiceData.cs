/*
 * Builds one character-voice master record from an AppData row: the constructor calls SetData,
 * which reads the columns and normalises them. It also provides the unlock members of
 * IMstUnlockInfo (description, unlockType, releaseMessage). mstCharaData resolves the owning
 * character from Cache.mst.chara on every read rather than storing it.
 */
using UnityEngine;

public class MstCharaVoiceData : MstBaseData , IMstUnlockInfo {

	public MstCharaVoiceData(AppData data) {
		SetData(data);
	}

	/// <summary> キャラクターボイスID. </summary>
	public long charaVoiceId { get; private set; }

	/// <summary> キャラクターID. </summary>
	public int charaId { get; private set; }

	/// <summary> 再生タイミング. </summary>
	public string playType { get; private set; }

	public string[] playTypes { get; private set; }

	/// <summary> アクションタイプ. </summary>
	public string actionType { get; private set; }

	/// <summary> 汎用項目1. </summary>
	public string generalParam1 { get; private set; }

	/// <summary> 汎用項目2. </summary>
	public string generalParam2 { get; private set; }

	/// <summary> 汎用項目3. </summary>
	public string generalParam3 { get; private set; }

	/// <summary> セリフ題名. </summary>
	public string voiceName { get; private set; }

	/// <summary> セリフ. </summary>
	public string voiceWords { get; private set; }

	/// <summary> ファイル名. </summary>
	public string fileName { get; private set; }

	/// <summary> キュー名. </summary>
	public string cueName { get; private set; }

	/// <summary> キャラクター情報画面で再生可能な場合は true. </summary>
	public bool charaDetailDisplayFlg { get; private set; }

	/// <summary> 再生条件. </summary>
	public string condition { get; private set; }

	public string description { get { return voiceName; } }

	/// <summary> 解放条件 hor 	1:初期開放 2:ハートレベル 3:好感度レベル 4:イベント</summary>
	public string releaseCondition { get; private set; }

	public string releaseMessage { get; private set; }

	public string unlockType { get { return "chara_voice"; } }

	public MstCharaData mstCharaData {
		get {
			// Returns null when charaId has no entry in Cache.mst.chara, so callers must check for
			// null instead of expecting an exception.
			if (!(Cache.mst.chara.ContainsKey(this.charaId))) return null ;
			return Cache.mst.chara[this.charaId];
		}
	}

	/// <summary>
	/// MstCharaVoiceデータを詰める
	/// </summary>
	/// <param name="appData">AppData.</param>
	public override void SetData(AppData appData) {
		charaVoiceId = (long)appData["chara_voice_id"];
		charaId = (int)appData["chara_id"];
		playType = (string)appData["play_type"];
		if (string.IsNullOrEmpty(playType)) {
			playTypes = new string[0];
		} else {
			// A play type such as "a&b" splits into ["a","b"]. An empty or null column becomes an
			// empty array, so playTypes can be iterated without a null check.
			playTypes = playType.Split('&');
		}
		actionType = (string)appData["action_type"];
		generalParam1 = (string)appData["general_param1"];
		generalParam2 = (string)appData["general_param2"];
		generalParam3 = (string)appData["general_param3"];
		voiceName = (string)appData["voice_name"];
		voiceWords = (string)appData["voice_words"];
		fileName = (string)appData["file_name"];
		// Appends the extension only when ".acb" appears nowhere in the name, so "voice_01"
		// becomes "voice_01.acb" and "voice_01.acb" is left as is.
		if(!string.IsNullOrEmpty(fileName) && !fileName.Contains(".acb")){
			fileName = fileName + ".acb";
		}
		cueName = (string)appData["cue_name"];
		// The column is cast to int and compared with 1, so any other value, including 2, gives
		// false.
		charaDetailDisplayFlg = ((int)appData["chara_detail_display_flg"]).Equals(1);

		releaseCondition = (string)appData["release_condition"];

		/// 各項目がnullの場合string.Emptyにする
		if (generalParam1 == null) {
			generalParam1 = string.Empty;
		}
		if (generalParam2 == null) {
			generalParam2 = string.Empty;
		}
		if (generalParam3 == null) {
			generalParam3 = string.Empty;
		}

		// The raw release_message is stored first and releaseCondition is already set. Then this
		// object is handed to UtilApp.GetUnlockCharaReleaseMessage, whose return value replaces
		// releaseMessage, so the order of these assignments matters.
		releaseMessage = (string)appData["release_message"];
		releaseMessage = UtilApp.GetUnlockCharaReleaseMessage(this, this.charaId);
	}
	
}
