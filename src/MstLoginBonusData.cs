/*
 * Holds one login bonus master record, copying each field out of an AppData row when it is
 * constructed. SetData converts the raw values into enums, a boolean flag, resource paths and open
 * and close dates.
 */
using System;

public class MstLoginBonusData : MstBaseData {

	public MstLoginBonusData (AppData data) {
        SetData (data);
    }

    public int loginBonusId { get; private set; }
    public DEFINE_APP.LOGIN_BONUS.BONUS_TYPE bonusType { get; private set; }
    public DEFINE_APP.LOGIN_BONUS.CATEGORY category { get; private set; }
    public bool repeatFlg { get; private set; }
    public string assetBundlePath { get; private set; }
    public string assetBundleName { get; private set; }
    public string bgImagePath { get; private set; }
    public string voiceAudioPath { get; private set; }
    public string voiceCueName { get; private set; }
    public int gridTotalCount { get; private set; }
    public DateTime openDate { get; private set; }
    public DateTime closeDate { get; private set; }

    public override void SetData (AppData appData) {
        loginBonusId = (int)appData ["login_bonus_id"];
        bonusType = GetBonusType( (int)appData ["type"] );
        category = (DEFINE_APP.LOGIN_BONUS.CATEGORY)((int)appData ["category"]);
        // Any non-zero repeat_flg counts as true; for example, 2 gives true and 0 gives false.
        repeatFlg = (((int)appData ["repeat_flg"]) == 0) ? false : true;

        assetBundleName = (string)appData ["asset_bundle_name"];
        // The bundle name is kept as given, and the path adds the login_bonus/ folder in front;
        // for example, the name abc gives login_bonus/abc.
        assetBundlePath = "login_bonus/" + ((string)appData ["asset_bundle_name"]);

        gridTotalCount = (int)appData ["grid_total_count"];
        
        // When bg_image_name exists, the path is built under login_bonus/bg/, but a null or empty
        // name leaves bgImagePath unset; only rows without that key fall back to bg_path as it is.
        if (appData.ContainsKey ("bg_image_name")) {
            if (!string.IsNullOrEmpty((string)appData ["bg_image_name"])) {
                bgImagePath = "login_bonus/bg/" + ((string)appData ["bg_image_name"]);
            }
        } else {
            bgImagePath = (string)appData ["bg_path"];
        }
        
        voiceAudioPath = (string)appData ["voice_audio_path"];
        voiceCueName = (string)appData ["voice_cue_name"];
        openDate = GetMinDate (appData, "open_date");
        closeDate = GetMaxDate (appData, "close_date");
    }

    public DEFINE_APP.LOGIN_BONUS.BONUS_TYPE GetBonusType( int bonusType ) {
        // Parses the number's decimal text, so 3 becomes "3"; Enum.Parse accepts a numeric string
        // even when no member has that value, so an unknown type gives an unnamed enum value
        // rather than an error.
        return (DEFINE_APP.LOGIN_BONUS.BONUS_TYPE)Enum.Parse(typeof(DEFINE_APP.LOGIN_BONUS.BONUS_TYPE), bonusType.ToString());
    }

    public DEFINE_APP.LOGIN_BONUS.DEST_TYPE GetDestType( int destType ) {
        return (DEFINE_APP.LOGIN_BONUS.DEST_TYPE)Enum.Parse(typeof(DEFINE_APP.LOGIN_BONUS.DEST_TYPE), destType.ToString());
    }
}
