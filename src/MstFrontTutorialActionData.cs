/*
 * Describes one tutorial action step: its command and parsed parameters, background style,
 * character presentation, voice and explanation text. SetData turns the parameter text's line
 * breaks into "&" before parsing it into AppData. The detail text is stored raw and has the room
 * name substituted each time it is read. GetCharaType exposes the stored character type only when
 * an actor, a pose and a detail text are all present.
 */
using UnityEngine;
using System;

public class MstFrontTutorialActionData : MstBaseData
{

    public MstFrontTutorialActionData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// チューとリアルアクションTBLのプライマリーキー
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// フロントチュートリアルアクションID
    /// </summary>
    public int frontTutorialActionId { get; private set; }

    /// <summary>
    /// 順番
    /// </summary>
    public int index { get; private set; }

    /// <summary>
    /// コマンド
    /// </summary>
    public string command { get; private set; }

    /// <summary>
    /// コマンドのパラメータ
    /// </summary>
    public AppData parameter { get; private set; }

    /// <summary>
    /// コマンドのパラメータ　フォーマットする前の文字列
    /// </summary>
    public string parameterStr { get; private set; }

    /// <summary>
    /// 背景種別 0 なし 1 クリア 2 クリア背景の黒背景相当
    /// </summary>
    public BG_TYPE bgType { get; private set; }
    /// <summary>
    /// These numbers are the values stored in bg_type and cast into bgType.
    /// </summary>
    public enum BG_TYPE
    {
        NONE = 0,   //!< 背景なし
        CLEAR = 1,  //!< クリア背景
        CLEAR_GRAY = 2, //!< クリア背景の黒ぬり
    }

    public bool isMaskClear { get; private set; }

    /// <summary>
    /// キャラ表示種類
    /// </summary>
    public int charaType { get; private set; }
    /// <summary>
    /// The values are not contiguous (0, 1, 10, 21 to 23), and GetCharaType casts charaType into
    /// this enum without range checks.
    /// </summary>
    public enum CHARA_TYPE
    {
        NONE = 0,   //演出なし
        TAP_SCREEN = 1, //画面はタップしてください
        SILHOUETTE = 10,//シルエット
        THUMB_UP = 21,  //ヨシ
        THUMB_MIDDLE = 22,  //普通
        THUMB_DOWN = 23,    //ナシ
    }

    /// <summary>
    /// キャラＩＤ
    /// </summary>
    public int charaId { get; private set; }

    /// <summary>
    /// シルエット演出用のキャラアクターＩＤ
    /// </summary>
    public int charaActorId { get; private set; }

    /// <summary>
    /// シルエット演出用のポーズID
    /// </summary>
    public int charaActorPoseId { get; private set; }

    /// <summary>
    /// ボイスファイル名
    /// </summary>
    public string voiceFileName { get; private set; }

    /// <summary>
    /// ボイスバンドル名
    /// </summary>
    public string voiceName { get; private set; }


	/// <summary>
	/// Keeps the unreplaced text; the detail getter does the substitution.
	/// </summary>
	string _detail = null;

    /// <summary>
    /// 説明文
    /// 置換情報
    /// ${room_name} 部屋名
    /// </summary>
    /// <value>The detail.</value>
    public string detail
    {
        get
        {
            // Null or empty raw text both come back as null, never as an empty string.
            if (string.IsNullOrEmpty(_detail))
                return null;

            // The replacement runs on every read, so it uses the room name current at that moment;
            // "Go to ${room_name}" with room name "Bar" reads "Go to Bar".
            string result = _detail.Replace("${room_name}", Cache.user.param.roomName);
            return result;
        }
    }

    public CHARA_TYPE GetCharaType
    {
        get
        {
            // The detail getter is evaluated here, so a row whose detail is empty yields NONE even
            // with a valid actor and pose.
            if (charaActorId > 0 && charaActorPoseId > 0 && !string.IsNullOrEmpty(detail))
                return (CHARA_TYPE)charaType;

            return CHARA_TYPE.NONE;
        }
    }

    public override void SetData(AppData data)
    {
        id = (int)data["id"];
        frontTutorialActionId = (int)data["front_tutorial_action_id"];
        index = (int)data["index"];

        command = (string)data["command"];

        // If the column is null or empty, parameter is not assigned and stays null on a fresh
        // instance.
        var ParameterStr = (string)data["parameter"];
        if (!string.IsNullOrEmpty(ParameterStr))
        {
            // "\r\n" is replaced first so each CRLF becomes one "&" rather than two; "a=1\r\nb=2"
            // becomes "a=1&b=2".
            ParameterStr = ParameterStr.Replace("\r\n", "&").Replace("\n", "&").Replace("\r", "&");
            parameter = UtilAppData.GetAppDataParameter(ParameterStr, "&", string.Empty);
        }
        // The stored text is the normalized one with "&" separators, not the row's original line
        // breaks.
        this.parameterStr = ParameterStr;

        this.bgType = (BG_TYPE)(int)data["bg_type"];
        this.charaActorId = (int)data["chara_actor_id"];
        this.charaId = (int)data["chara_id"];
        this.charaActorPoseId = (int)data["chara_actor_pose_id"];

        // The raw text is kept without substitution; the detail getter applies it later.
        _detail = (string)data["detail"];

        this.charaType = (int)data["chara_type"];

        this.voiceFileName = (string)data["voice_file_name"];
        this.voiceName = (string)data["voice_name"];
    }
}
