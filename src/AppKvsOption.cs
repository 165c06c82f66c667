/// <summary>
/// Application kvs option.
/// </summary>
public sealed class AppKvsOption : AppKvsBase
{
    #region Const

    /// <summary>
    /// オプションカラム名.
    /// </summary>
    private const string OPTION_CULUMN_NAME = "option";

    #endregion

    #region Field

    /// <summary>
    /// インスタンス.
    /// </summary>
    private static AppKvsOption _instance;

    #endregion

    #region Constructor

    /// <summary>
    /// Private, so objects come only from the static instance property; it binds this store to the
    /// LocalSqlite database under the "option" column name.
    /// </summary>
    private AppKvsOption()
        : base(LocalSqlite.instance
            , OPTION_CULUMN_NAME
            , string.Empty
            , false)
    {

    }

    #endregion

    #region Public Property

    /// <summary>
    /// インスタンス(static)/設定データKVS.
    /// </summary>
    public static AppKvsOption instance
    {
        get
        {
            // Creates the singleton on first access; later reads return the same object until
            // Reset clears the field.
            if (_instance != null)
            {
                return _instance;
            }

            _instance = new AppKvsOption();
            return _instance;
        }
    }

    /// <summary>
    /// Builds the defaults from the base defaults plus one entry per item in the three
    /// DEFINE_APP.OPTION default tables, each keyed by its enum member's name.
    /// </summary>
    protected override TreeData GetDefaultData()
    {
        TreeData objRet = base.GetDefaultData();

        foreach (System.Collections.Generic.KeyValuePair<DEFINE_APP.OPTION.OPTION_TYPE_BOOL, bool> data in DEFINE_APP.OPTION.DEFAULT_BOOL)
        {
            // Booleans are written as integers, so a default of true becomes 1 and false becomes 0
            // under the enum member's name.
            int intVal = data.Value ? 1 : 0;
            objRet[data.Key.ToString()] = intVal;
        }
        foreach (System.Collections.Generic.KeyValuePair<DEFINE_APP.OPTION.OPTION_TYPE_INT, int> data in DEFINE_APP.OPTION.DEFAULT_INT)
        {
            objRet[data.Key.ToString()] = data.Value;
        }
        // Float defaults, such as the volume entries, are written as floats under their enum
        // member names.
        foreach (System.Collections.Generic.KeyValuePair<DEFINE_APP.OPTION.OPTION_TYPE_FLOAT, float> data in DEFINE_APP.OPTION.DEFAULT_FLOAT)
        {
            objRet[data.Key.ToString()] = data.Value;
        }

        return objRet;
    }

    /// <summary>
    /// Public wrapper so callers outside the class hierarchy can get the same default tree that the
    /// protected override builds.
    /// </summary>
    public TreeData GetDefaultKvsData()
    {
        return GetDefaultData();
    }

    /// <summary>
    /// BGM音量(0～1).
    /// </summary>
    public float bgmVolume
    {
        get
        {
            // Reads with float.MinValue as the fallback argument to GetFloat; values written by
            // the setter have already been clamped by SetVolume.
            return GetFloat(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_BGM_VOLUME.ToString(), float.MinValue);
        }
        set
        {
            // Writes through SetVolume, so the stored value is clamped into 0 to 1 and auto-saved.
            SetVolume(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_BGM_VOLUME.ToString(), value);
        }
    }

    /// <summary>
    /// SE音量(0～1).
    /// </summary>
    public float seVolume
    {
        get { return GetFloat(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_SE_VOLUME.ToString(), float.MinValue); }
        set { SetVolume(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_SE_VOLUME.ToString(), value); }
    }

    /// <summary>
    /// Voice音量(0～1).
    /// </summary>
    public float voiceVolume
    {
        get { return GetFloat(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_VOICE_VOLUME.ToString(), float.MinValue); }
        set { SetVolume(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_VOICE_VOLUME.ToString(), value); }
    }

    /// <summary>
    /// テキスト表示速度.
    /// </summary>
    public int textSpeedVolume
    {
        // Unlike the volumes, text speed is written with SetInt directly, so no range is enforced
        // here.
        get { return GetInt(DEFINE_APP.OPTION.OPTION_TYPE_INT.TEXT_SPEED.ToString(), int.MinValue); }
        set { SetInt(DEFINE_APP.OPTION.OPTION_TYPE_INT.TEXT_SPEED.ToString(), value); }
    }

    /// <summary>
    /// メインBGM再生キュー名.
    /// </summary>
    public string mainBgmCueName
    {
        get
        {
            // The stored integer is not a cue name itself; it is the key into
            // DEFINE_APP.OPTION.BGM_LIST, whose entry supplies cueName. roomBgmCueName resolves
            // its value the same way.
            int key = GetInt(DEFINE_APP.OPTION.OPTION_TYPE_INT.MAIN_BGM.ToString(), int.MinValue);
            //ADX再生BGM名指定
            return DEFINE_APP.OPTION.BGM_LIST[key].cueName;
        }
    }

    /// <summary>
    /// ルームBGM再生キュー名.
    /// </summary>
    public string roomBgmCueName
    {
        get
        {
            int key = GetInt(DEFINE_APP.OPTION.OPTION_TYPE_INT.ROOM_BGM.ToString(), int.MinValue);
            //ADX再生BGM名指定
            return DEFINE_APP.OPTION.BGM_LIST[key].cueName;
        }
    }

    /// <summary>
    /// Game BGM音量(0～1).
    /// </summary>
    public float gameBgmVolume
    {
        // The game-side volumes have only getters in this class, so their values come from the
        // defaults or from writes made elsewhere.
        get { return GetFloat(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.GAME_BGM_VOLUME.ToString(), float.MinValue); }
    }

    /// <summary>
    /// Game SE音量(0～1).
    /// </summary>
    public float gameSeVolume
    {
        get { return GetFloat(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.GAME_SE_VOLUME.ToString(), float.MinValue); }
    }

    /// <summary>
    /// Game Voice音量(0～1).
    /// </summary>
    public float gameVoiceVolume
    {
        get { return GetFloat(DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.GAME_VOICE_VOLUME.ToString(), float.MinValue); }
    }

    /// <summary>
    /// バトルエフェクトの有効化フラグ.
    /// </summary>
    public bool isGameEffect
    {
        // Flags are read through GetBool with false as the fallback, while GetDefaultData writes
        // their defaults as 1 or 0.
        get { return GetBool(DEFINE_APP.OPTION.OPTION_TYPE_BOOL.GAME_EFFECT.ToString(), false); }
    }

    /// <summary>
    /// スキルエフェクトの有効化フラグ.
    /// </summary>
    public bool isGameEffectSkill
    {
        get { return GetBool(DEFINE_APP.OPTION.OPTION_TYPE_BOOL.GAME_EFFECT_SKILL.ToString(), false); }
    }

    /// <summary>
    /// 探索ボイスの有効化フラグ.
    /// </summary>
    public bool isAdventurePlayVoice
    {
        get { return true; }
        set { }
    }

    /// <summary>
    /// PUSH通知フラグ.
    /// </summary>
    public bool isNoticePush
    {
        get { return GetBool(DEFINE_APP.OPTION.OPTION_TYPE_BOOL.NOTICE_PUSH.ToString(), false); }
    }

    /// <summary>
    /// 日課通知フラグ.
    /// </summary>
    public bool isNoticeDairy
    {
        get { return GetBool(DEFINE_APP.OPTION.OPTION_TYPE_BOOL.NOTICE_DAIRY.ToString(), false); }
    }

    /// <summary>
    /// 体力通知フラグ.
    /// </summary>
    public bool isNoticeStamina
    {
        get { return GetBool(DEFINE_APP.OPTION.OPTION_TYPE_BOOL.NOTICE_STAMINA.ToString(), false); }
    }

    #endregion

    #region Private Method

    /// <summary>
    /// 音量設定.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    private void SetVolume(string key, float val, bool isAutoSave = true)
    {
        // Clamps into 0 to 1 before storing: for example, 1.5 becomes 1, -0.2 becomes 0, and 0.4
        // passes through unchanged.
        if (val < 0f)
        {
            val = 0f;
        }

        if (val > 1f)
        {
            val = 1f;
        }

        // isAutoSave is forwarded to SetFloat; the property setters rely on its default of true.
        SetFloat(key, val, isAutoSave);
    }
    #endregion
    /// <summary>
    /// リセット.
    /// </summary>
    public override void Reset()
    {
        // Clears the static singleton before the base reset, so the next access to instance
        // constructs a fresh object.
        _instance = null;
        base.Reset();
    }
}
