/*
 * Holds one step of a story playback sequence. SetData reads the row and substitutes fixed
 * defaults for optional numeric columns. It turns the free-form parameter column into key/value
 * AppData. The Get helpers at the end read from that parsed data and fall back to defaults the
 * caller supplies, so scene code never has to check for missing keys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary> ストーリー 再生シーケンスデータ モデル</summary>
public class MstEpisodeSceneData : MstBaseData
{
	public MstEpisodeSceneData(AppData data) 
	{
		SetData(data);
	}

    /// <summary>ストーリー再生シーケンスＩＤ</summary>
	public long id { get; private set; }
    /// <summary>ストーリーデータ識別ID</summary>
	public int sequenceNo { get; private set; }
    /// <summary>ストーリー入力待ち種別</summary>
	public ADVENTURE_DEFINE.INPUT_WAIT_STATE inputWaitState { get; private set; }
    /// <summary>ストーリー入力演出待ち種別</summary>
	public bool isWateEffect { get { return inputWaitState.Equals(ADVENTURE_DEFINE.INPUT_WAIT_STATE.EFFECT); } }
    /// <summary>ストーリー入力演出待ち種別</summary>
	public bool isWateParallel { get { return inputWaitState.Equals(ADVENTURE_DEFINE.INPUT_WAIT_STATE.PARALLEL); } }
    /// <summary>コマンド名称</summary>
	public string commandName { get; set; }
    /// <summary>パラメタ</summary>
	public string parameter { get; private set; }
    /// <summary>パラメタ</summary>
	public AppData parameterData { get; private set; }
    /// <summary>スピード</summary>
	float speed {get;set;}
    /// <summary>画像ファイル名</summary>
	public string imageName { get; set; }
    /// <summary>起点位置</summary>
	public int fromPos { get; set; }
    /// <summary>終点位置(移動先)</summary>
	public int toPos { get; set; }
    /// <summary>キャラ表示位置タイプ</summary>
	public int positionType { get; set; }
	/// <summary> 立ち絵表示種別</summary>
	public DEFINE_APP.EPISODE.PLATE_TYPE plateType { get; private set; }
	/// <summary> 立ち絵表示チェック</summary>
	public bool isPlate{ get {
				// A standing picture is shown only when both conditions hold: the plate type is
				// something other than NONE, and an actor name is present.
				return !plateType.Equals (DEFINE_APP.EPISODE.PLATE_TYPE.NONE) && !string.IsNullOrEmpty(charaActorName);
		}
	}
	/// <summary> キャラ演技名称</summary>
	public string charaActorName { get; private set; }

	/// <summary> マスターキャラID</summary>
	public int charaId { get; private set; }
	/// <summary> キャラ演技ID</summary>
	public int charaActorId {get; set; }
	/// <summary> キャラ演技ポーズID(マスターキャラID)</summary>
	public int charaActorPoseId { get; set; }
	/// <summary> 立ち絵の表示差分</summary>
	public int faceType {get; set; }
	/// <summary> メッセージ</summary>
	public string message { get; set; }
	/// <summary> ボイスタイプ</summary>
	public DEFINE_APP.EPISODE.VOICE_TYPE voiceType { get; private set; }
	/// <summary> ボイスファイル名</summary>
	public string voiceFileName { get; private set; }
	/// <summary> ボイス名</summary>
	public string voiceName { get; private set; }




	/// <summary>
	/// ストーリーシーケンスデータを詰める
	/// </summary>
	/// <param name="appData">AppData.</param>
	public override void SetData(AppData appData) {
		// A null row leaves every property at its type default and parameterData null.
		if( appData == null ) return ;
		this.id = (long)appData["id"];
		this.sequenceNo = (int)appData["sequence_no"];
		// 待機種別
		this.inputWaitState = (ADVENTURE_DEFINE.INPUT_WAIT_STATE)( appData.IsInt("input_wait_state")? (int)appData["input_wait_state"]: (int)ADVENTURE_DEFINE.INPUT_WAIT_STATE.NON);
		// 画像指定用パラメーター
		this.commandName = (string)appData["command_name"];
        var parameter = (string)appData["parameter"];
        if (!string.IsNullOrEmpty(parameter))
        {
            // Line breaks and spaces all become '&' separators before parsing, so "a b\nc" turns
            // into "a&b&c". A value therefore cannot contain a space.
            parameter = parameter.Replace("\r\n", "&").Replace("\n", "&").Replace("\r", "&").Replace(" ", "&");
            // When the column is empty, parameterData stays null. Each Get helper checks for null
            // first and returns the caller's default.
            parameterData = UtilAppData.GetAppDataParameter(parameter, "&", string.Empty);
        }
		// モーション設定
		this.speed = appData.IsFloat("speed"  )? (float)appData["speed"]     : -1f;
		this.imageName = (string)appData["image_name"];
		this.fromPos = appData.IsInt("from_pos"   )? (int)appData["from_pos"]    : 0;
		// When to_pos is absent it falls back to fromPos, giving a move of zero length. This
		// relies on fromPos being assigned on the line before.
		this.toPos = appData.IsInt("to_pos"   )? (int)appData["to_pos"]    : fromPos;
		this.positionType = appData.IsInt("position_type")? (int)appData["position_type"] : 0;
		// 立ち絵モーション設定
		this.plateType = (DEFINE_APP.EPISODE.PLATE_TYPE)( appData.IsInt("plate_type")? (int)appData["plate_type"]: (int)DEFINE_APP.EPISODE.PLATE_TYPE.NONE );
		this.charaActorName = (string)appData["chara_actor_name"];
		// Uses -1 when chara_id is absent, while the other actor fields use 0.
		this.charaId  = appData.IsInt("chara_id"  )? (int)appData["chara_id"]  :-1;
		this.charaActorId= appData.IsInt("chara_actor_id"  )? (int)appData["chara_actor_id"]:0;
		this.charaActorPoseId = appData.IsInt("chara_actor_pose_id"  )? (int)appData["chara_actor_pose_id"]:0;
		this.faceType = appData.IsInt("face_type"  )? (int)appData["face_type"]:0;
		this.message = (string)appData["message"];
		// ボイス設定
		voiceType = (DEFINE_APP.EPISODE.VOICE_TYPE)( appData.IsInt("voice_type")? (int)appData["voice_type"]: (int)DEFINE_APP.EPISODE.VOICE_TYPE.NONE );

		this.voiceFileName = (string)appData["voice_file_name"];

		// Same extension rule as the character voices: "v_10" becomes "v_10.acb", and a name
		// already containing ".acb" is left alone.
		if(!string.IsNullOrEmpty(this.voiceFileName) && !this.voiceFileName.Contains(".acb")){
			this.voiceFileName = this.voiceFileName + ".acb";
		}
		this.voiceName = (string)appData["voice_name"];
	}


	//--------------------------------------------------------
	//	ユーティリティー
	//--------------------------------------------------------
	/// <summary> スピード設定 </summary>
	public float GetSpeed(float def)
	{
		// Only negative values count as unset: -1 returns def, but 0 is returned as 0.
		if (this.speed < 0) { return def;}
		return this.speed;
	}

	/// <summary> カラー設定 </summary>
	public Color GetParamColor( string defColorCode )
	{
		Color color = Color.black;
		// Takes the "color" parameter, or defColorCode when the key is missing or empty. The
		// result is parsed as an HTML colour string such as "#RRGGBB".
		string colorCode = this.GetParamString("color", defColorCode );
		ColorUtility.TryParseHtmlString(colorCode, out color);
		return color;
	}
	/// <summary> アルファ設定 </summary>
	public float GetParamAlpha(float def)
	{
		return this.GetParamFloat("alpha", def);
	}

	/// <summary> スケール設定 </summary>
	public float GetParamScale(float def)
	{
		return this.GetParamFloat("scale", def);
	}
	/// <summary> float型で受取 </summary>
	public float GetParamFloat(string key , float def )
	{
		// The stored value is returned only when parameterData exists and IsFloat accepts the key.
		// A missing or non-float value yields def.
		if( this.parameterData == null || !this.parameterData.IsFloat(key)){ return def;}
		return (float)this.parameterData[key];
	}
	/// <summary> int型で受取</summary>
	public int GetParamInt(string key , int def )
	{
		if( this.parameterData == null || !this.parameterData.IsInt(key)){ return def;}
		return (int)this.parameterData[key];
	}
	/// <summary> string型で受取</summary>
	public string GetParamString (string key , string def = null )
	{
		// An empty string value also falls back to def, not just a missing key.
		if( this.parameterData == null || this.parameterData.IsNullOrEmpty(key)){ return def;}
		return (string)this.parameterData[key];
	}
}
