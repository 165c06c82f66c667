/*
 * Holds the game's shared constants, lookup tables and a few helpers in nested classes that the
 * rest of the program reads by name. Most members are fixed data: enums, API route strings, sound
 * cue names, asset path formats, colors and error definitions, and many tables are keyed by enums
 * declared in this same class. The logic sits in a few places. ACCESS picks a ServerPathSetting by
 * APP_CONFIG.SERVER_TYPE and builds API or versioned resource base paths from it. FILE turns a
 * resource type and file name into temp and server paths, and decides encryption and master file
 * naming from that same setting. UNLOCK turns a JSON release-condition string into display
 * sentences using the master cache, while the calendar culture and temp path are built lazily and
 * cached in private static fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

//
//	アプリケーションで使用する定数を定義します
//
public class DEFINE_APP {
	/// <summary>
	/// Backing field for cultureInfo; it stays null until the first read of that property builds
	/// it.
	/// </summary>
	private static CultureInfo _cultureInfo = null;

	/// <summary>
	/// Lower and upper bounds of a random character-voice number; they are plain mutable statics,
	/// so any code can change them at run time.
	/// </summary>
	public static int CHARA_VOICE_RANDOM_MIN = 6;
	public static int CHARA_VOICE_RANDOM_MAX = 26;

	/// <summary>
	/// Maps a few SE_ID values to cue names. Only DONE, CANCEL and SELECT have entries; indexing
	/// with NONE, TAB_SELECT, PANEL_TAP or UI throws KeyNotFoundException, so those need
	/// TryGetValue or ContainsKey.
	/// </summary>
	public static Dictionary<SE_ID, string> SE_CUE_NAME = new Dictionary<SE_ID, string> {
		{SE_ID.DONE,	"se_0001"},
		{SE_ID.CANCEL,	"se_0002"},
		{SE_ID.SELECT,	"se_0003"},
	};

	/// <summary>
	/// Ordered BGM choices pairing a label with a cue name. OPTION.BGM_LIST returns this same array
	/// instance, so changing an element through either name changes both. The sixth cue number does
	/// not follow the run of the first five, so array position and cue number cannot be assumed to
	/// match.
	/// </summary>
	public static BGM_OPTION[] BGM_OPTION_LIST = new BGM_OPTION[] {
		new BGM_OPTION() {name = "♪BGM1", cueName = "bgm_0001"},
		new BGM_OPTION() {name = "♪BGM2", cueName = "bgm_0002"},
		new BGM_OPTION() {name = "♪BGM3", cueName = "bgm_0003"},
		new BGM_OPTION() {name = "♪BGM4", cueName = "bgm_0004"},
		new BGM_OPTION() {name = "♪BGM5", cueName = "bgm_0005"},
		new BGM_OPTION() {name = "♪BGM6", cueName = "bgm_0015"},
	};

	/// <summary>
	/// Mutable global flag, initially true; as a static field it is shared by every reader for the
	/// life of the app domain.
	/// </summary>
	public static bool bgDotFlg = true;
	
	/// <summary>
	/// Builds a ja-JP culture on first access and caches it. Passing false as the second
	/// constructor argument ignores user overrides of the OS regional settings, and replacing the
	/// calendar with JapaneseCalendar makes dates formatted with this culture show era-based years
	/// instead of Gregorian ones.
	/// </summary>
	public static CultureInfo cultureInfo {
		get {
			// 和暦で年号を取得する
			if(_cultureInfo == null) {
				_cultureInfo = new CultureInfo("ja-JP", false);
				_cultureInfo.DateTimeFormat.Calendar = new JapaneseCalendar();
			}
			return _cultureInfo;
		}
	}

	/// <summary>
	/// The getter returns OS_TYPE.Android unconditionally, so every build, including iOS ones, sees
	/// Android here.
	/// </summary>
	public static OS_TYPE currentOSType {
		get {
			return OS_TYPE.Android;
		}
	}

	/// <summary>
	/// Option keys, their default values, the text-speed table and the BGM list alias.
	/// </summary>
	public class OPTION {
		/// <summary>
		/// Frame-rate choices; HALF_FPS is exactly half of DEFAULT_FPS.
		/// </summary>
		public const int HALF_FPS		= 30;
		public const int DEFAULT_FPS	= 60;
		/// <summary>
		/// Private list of every option key. The three public enums below split it by value type
		/// but reuse the same numbers, so casting a typed key to int gives the same value as the
		/// matching member here (MAIN_BGM_VOLUME is 11 in both). The tens digit groups them: 1x
		/// main screen, 2x in-game, 3x notices.
		/// </summary>
		private enum OPTION_TYPE {
			MAIN_BGM_VOLUME		= 11,
			MAIN_SE_VOLUME		= 12,
			MAIN_VOICE_VOLUME	= 13,
			MAIN_BGM			= 14,
			ROOM_BGM			= 15,
			TEXT_SPEED			= 16,

			GAME_BGM_VOLUME		= 21,
			GAME_SE_VOLUME		= 22,
			GAME_VOICE_VOLUME	= 23,
			GAME_EFFECT			= 24,
			GAME_EFFECT_SKILL	= 25,

			NOTICE_PUSH			= 31,
			NOTICE_STAMINA		= 32,
			NOTICE_DAIRY		= 33,
		}

		/// <summary>
		/// Boolean option keys; each value equals its OPTION_TYPE counterpart, e.g. GAME_EFFECT is
		/// 24 in both.
		/// </summary>
		public enum OPTION_TYPE_BOOL {
			GAME_EFFECT			= 24,
			GAME_EFFECT_SKILL	= 25,

			NOTICE_PUSH			= 31,
			NOTICE_STAMINA		= 32,
			NOTICE_DAIRY		= 33,
		}

		/// <summary>
		/// Float volume keys. Main and game volumes sit ten apart: MAIN_SE_VOLUME 12 pairs with
		/// GAME_SE_VOLUME 22.
		/// </summary>
		public enum OPTION_TYPE_FLOAT {
			MAIN_BGM_VOLUME		= 11,
			MAIN_SE_VOLUME		= 12,
			MAIN_VOICE_VOLUME	= 13,

			GAME_BGM_VOLUME		= 21,
			GAME_SE_VOLUME		= 22,
			GAME_VOICE_VOLUME	= 23,
		}

		/// <summary>
		/// Integer option keys; TEXT_SPEED holds the step that GetTextSpeed turns into a value.
		/// </summary>
		public enum OPTION_TYPE_INT {
			MAIN_BGM	= 14,
			ROOM_BGM	= 15,
			TEXT_SPEED	= 16,
		}

		/// <summary>
		/// Default for each boolean key; every OPTION_TYPE_BOOL member has an entry and all start
		/// as true.
		/// </summary>
		public static Dictionary<OPTION_TYPE_BOOL, bool> DEFAULT_BOOL = new Dictionary<OPTION_TYPE_BOOL, bool> {
			{OPTION_TYPE_BOOL.GAME_EFFECT,			true},

			{OPTION_TYPE_BOOL.GAME_EFFECT_SKILL,	true},

			{OPTION_TYPE_BOOL.NOTICE_PUSH,			true},
			{OPTION_TYPE_BOOL.NOTICE_STAMINA,		true},
			{OPTION_TYPE_BOOL.NOTICE_DAIRY,			true}
		};

		/// <summary>
		/// Default volumes; every OPTION_TYPE_FLOAT member has an entry. BGM and SE start at 0.5
		/// and voice at 1 in both the main and game groups.
		/// </summary>
		public static Dictionary<OPTION_TYPE_FLOAT, float> DEFAULT_FLOAT = new Dictionary<OPTION_TYPE_FLOAT, float> {
			{OPTION_TYPE_FLOAT.MAIN_BGM_VOLUME,		0.5f},
			{OPTION_TYPE_FLOAT.MAIN_SE_VOLUME,		0.5f},
			{OPTION_TYPE_FLOAT.MAIN_VOICE_VOLUME,	1f},

			{OPTION_TYPE_FLOAT.GAME_BGM_VOLUME,		0.5f},
			{OPTION_TYPE_FLOAT.GAME_SE_VOLUME,		0.5f},
			{OPTION_TYPE_FLOAT.GAME_VOICE_VOLUME,	1f},
		};

		/// <summary>
		/// TEXT_SPEED defaults to 3, the same key GetTextSpeed falls back to. ROOM_BGM defaults to
		/// BGM_ID.NONE cast to int, which is 0; MAIN_BGM defaults to 5.
		/// </summary>
		public static Dictionary<OPTION_TYPE_INT, int> DEFAULT_INT = new Dictionary<OPTION_TYPE_INT, int> {
			{OPTION_TYPE_INT.TEXT_SPEED,	3},
			{OPTION_TYPE_INT.MAIN_BGM,		5},
			{OPTION_TYPE_INT.ROOM_BGM,		(int)DEFINE_APP.BGM_ID.NONE},
		};

		/// <summary>
		/// Text-speed steps 1 to 5, with values shrinking as the step rises: 1/6 ≈ 0.167, 1/12 ≈
		/// 0.083, about 0.0556 (close to 1/18), 1/24 ≈ 0.042 and 1/30 ≈ 0.033. It is exposed as
		/// IDictionary, so other code can add or replace entries at run time.
		/// </summary>
		public static IDictionary<int, float> TEXT_SPEED_DIC = new Dictionary<int, float>() {
			{1, 1.0f / 6},
			{2, 1.0f / 12},
			{3, 0.055555552f},
			{4, 1.0f / 24},
			{5, 1.0f / 30},
		};

		/// <summary>
		/// Returns the table value for idx, or the step-3 value for any key the table lacks.
		/// Example: GetTextSpeed(2) gives 1/12, while GetTextSpeed(0) and GetTextSpeed(7) both give
		/// about 0.0556. If entry 3 were removed from TEXT_SPEED_DIC, an unknown idx would throw
		/// KeyNotFoundException.
		/// </summary>
		public static float GetTextSpeed(int idx) {
 			if(TEXT_SPEED_DIC.ContainsKey(idx)) {
				return TEXT_SPEED_DIC[idx];
			}
			return TEXT_SPEED_DIC[3];
		}

		/// <summary>
		/// Alias of DEFINE_APP.BGM_OPTION_LIST; it returns the shared array itself, not a copy.
		/// </summary>
		public static DEFINE_APP.BGM_OPTION[] BGM_LIST {
			get { return DEFINE_APP.BGM_OPTION_LIST; }
		}
	}


	//	API関連の設定
	public class APPLICATION {
		/// <summary>
		/// Version text and a token length of 16; both are static fields that other code can
		/// overwrite.
		/// </summary>
		public static string	VERSION		= "1.0.1";
		public static int		tokenLength	= 16;
	}

	//	ファイルアクセス関連の設定
	public class ACCESS {
		/// <summary>
		/// Server environments keyed by SERVER_TYPE. Only PRODUCT and CUSTOM have entries, so
		/// serverPathSetting throws KeyNotFoundException whenever APP_CONFIG.SERVER_TYPE holds any
		/// other member. PRODUCT is built with isDev false (encrypted resources, masters read from
		/// the resource path). CUSTOM is built with isDev true (masters through the API, no
		/// encryption) and uses the same base for API calls and resources, with "{0}/{1}/" appended
		/// for the version folder.
		/// </summary>
		public static IDictionary<SERVER_TYPE, ServerPathSetting> SERVER_PATH_LIST
		= new Dictionary<SERVER_TYPE, ServerPathSetting> {
			// 本番
			{SERVER_TYPE.PRODUCT,new ServerPathSetting(
			 	SERVER_TYPE.PRODUCT,
			 	"本番",
			 	"https://prod-game.example/", 		// api path
			 	"https://cdn.example/prod/{0}/{1}/",			// resource path
			 	Color.white,// debug menu 色
			 	false			// 開発環境
			 )},
			// The address the Player passes in (PlayerPrefs "SERVER_URL"): the local server stand-in.
			{SERVER_TYPE.CUSTOM,new ServerPathSetting(SERVER_TYPE.CUSTOM, "custom", APP_CONFIG.CUSTOM_SERVER_URL, APP_CONFIG.CUSTOM_SERVER_URL + "{0}/{1}/", Color.white, true)},
		};
		private static ServerPathSetting	_serverPathSetting = null;
		/// <summary>
		/// Looks the setting up anew on each read, so a change to APP_CONFIG.SERVER_TYPE takes
		/// effect on the next call with no reset. PATH_API_BASE, GetServerPath and the FILE helpers
		/// that depend on the environment all read through this property.
		/// </summary>
		public static ServerPathSetting		serverPathSetting	{
			get {
				return SERVER_PATH_LIST [APP_CONFIG.SERVER_TYPE];
			}
		}

		/// <summary>
		/// Retry count and time-outs for API and resource requests; the resource time-out is forty
		/// times the API one (1200 against 30), in whatever unit the requester applies.
		/// </summary>
		public static readonly	int		RETRY_COUNT_API		= 5;
		public static readonly	float	TIME_OUT_API		= 30f;
		public static readonly	float	TIME_OUT_RESOURCE	= 1200f;

		/// <summary>
		/// Shortcut to the current environment's API base, re-read through serverPathSetting on
		/// each access.
		/// </summary>
		public static string			PATH_API_BASE	{get{return serverPathSetting.apiPathBase;}}

		// 鯖タイプが変わった場合のみ設定をリセットして再ロードさせる(鯖タイプからパスを組み立てる用途のみ用)
		public static void ResetServerPathSetting() {
			// Clearing the cached temp path makes FILE.TEMP_PATH recompute from
			// Application.persistentDataPath on its next read.
			FILE.ResetTempPath();
			_serverPathSetting = null;
		}

		/// <summary>
		/// Picks the base path for a request by its runtime type. A ServerAccess gets the API base.
		/// A ResourceAccess gets a versioned resource folder, except master access on an
		/// environment with isResourceMasterAPI set, which also gets the API base. Anything else
		/// gets null, so callers must handle a null base. The type tests run in this order, so an
		/// object matching several takes the first branch that fits.
		/// </summary>
		public static string GetServerPath(Access access) {
			if(access is ServerAccess) {
				return serverPathSetting.apiPathBase;
			}
			if(access is ResourceAccess) {
				// resource
				if(access is MasterAccess && serverPathSetting.isResourceMasterAPI) {
					return serverPathSetting.apiPathBase;
				}
				// Chooses which version names the folder. A MasterAccess for any table other than
				// MasterAccess.RESOURCE_TABLE_NAME uses the master version under "master"; that
				// resource table and every other resource access use the resource version under
				// "resource".
				int version;
				string versionName;
				if(access is MasterAccess && (access as MasterAccess).tableName != MasterAccess.RESOURCE_TABLE_NAME) {
					version		= AppMgrs.file.versionMaster;
					versionName	= "master";
				} else {
					version		= AppMgrs.file.versionResource;
					versionName	= "resource";
				}
				// Fills the two placeholders of resourcePahBase with the folder name and version
				// number. Example on PRODUCT with versionMaster 12: a master access gets the
				// resource base with "{0}/{1}/" replaced by "master/12/".
				string path		= string.Format(serverPathSetting.resourcePahBase, versionName, version);

				return path;
			}
			return null;
		}
		
		/// <summary>
		/// Environment ids with gapped numbers; SERVER_PATH_LIST holds settings for PRODUCT and
		/// CUSTOM only.
		/// </summary>
		public enum SERVER_TYPE {
			NONE		= -1,
			PRODUCT		= 0,
			STG		= 10,
			DEV01		= 21,
			DEV01_DB2	= 22,
			DEV01_DB3	= 23,
			DEV02_DB2	= 24,
			TMP01		= 26,
			CUSTOM		= 30,
		}
		/// <summary>
		/// Per-environment settings; every field is readonly, and most flags are derived from isDev
		/// in the constructor rather than passed in.
		/// </summary>
		public class ServerPathSetting {
			public readonly SERVER_TYPE serverType;
			public readonly string		serverName;
			public readonly string		apiPathBase;
			public readonly string		apiPathSSLBase;
			public readonly string		resourcePahBase;
			public readonly bool		isVertionDir;
			public readonly bool		isCDNServer;
			public readonly bool		isResourceNameHash;
			public readonly bool		isResourceEncrypted;
			public readonly bool		isResourceCeckSum;
			public readonly bool		isResourceMasterAPI;
			public readonly string		adminResourceTableName;
			public readonly string		debugDBEnvName;
			public readonly Color		color;

			/// <summary>
			/// isDev defaults to true and debugDBEnvName to null, so a caller that omits them gets
			/// the development flag set.
			/// </summary>
			public ServerPathSetting(
				SERVER_TYPE serverType,
				string serverName,
				string apiPathBase,
				string resourcePahBase,
				Color color,
				bool isDev = true,
				string debugDBEnvName = null
			) {
				this.serverType		= serverType;
				this.serverName		= serverName;
				this.apiPathBase		= apiPathBase;
				this.resourcePahBase	= resourcePahBase;
				// A non-development environment is marked as a CDN with encrypted resources;
				// FILE.GetResourceCodeType returns AES only when isResourceEncrypted is set.
				isCDNServer 			= ! isDev;	// cdn server
				// Name hashing is off for every environment, whatever isDev is.
				isResourceNameHash 		= false;
				isResourceEncrypted 	= ! isDev;
				isResourceCeckSum		= true;		// すべての環境でチェックサム実施
				// Read by GetServerPath and FILE.GetMasterPath: with this set, master requests go
				// to the API base and master files are named without a ".json" suffix.
				isResourceMasterAPI 	= isDev;	//	開発環境のみAPI経由でマスターを取得する
				// The admin resource table name differs between development and production
				// settings.
				adminResourceTableName	= isDev ? "admin_resource_dev" : "admin_resource";
				this.debugDBEnvName		= debugDBEnvName;
				this.color				= color;
			}
		}

		/// <summary>
		/// Loader overlay flags meant to be combined bitwise. Normal is 5 = COLLIDER (1) | LOADING
		/// (4), and LOADING_GLAY is 7 = COLLIDER | GLAY | LOADING. BackGound is -1, which in two's
		/// complement has every bit set, so masking any flag against it returns that flag.
		/// </summary>
		public enum LOADER_TYPE {
			BackGound = -1,
			None		= 0,
			COLLIDER	= 1 << 0,
			GLAY		= 1 << 1,
			LOADING		= 1 << 2,
			
			Normal = 5,
			
			LOADING_GLAY = 7,
			TIPS		= 1 << 3,
			
			MANGA	= 1 << 4,
			CHARA	= 1 << 5,
		}
		
		/// <summary>
		/// Response status values: 2xx covers success and account states, 400 is NG and 500 a
		/// warning. BAN 230 and NO_CREATE_UUID 240 equal, as text, the strings in STATUS.
		/// </summary>
		public enum SERVER_STATUS {
			SUCCESS		= 200,		// success
			
			VERSION		= 211,
			MAINTENANCE	= 210,
			NO_AUTH		= 220,
			
			BAN					= 230,
			NO_CREATE_UUID		= 240,

			// Warning
			WARNING		= 500,	// warning

			NG			= 400,
		}
	}

	// APIクラス
	public class API {

		//	初回起動が必要なuser系テーブル
		public const string FIRST_NEED_USER_TABLES	= "user_item,user_card,user_chara,user_chara_voice,user_chara_costume,user_chara_radio,user_story_main_episode,user_story_chara_episode,user_story_event_episode,user_photo";
		/// <summary>
		/// Empty array, so any membership test against it finds nothing.
		/// </summary>
		public static string[ ] SSL_LIST = new string[ ]{

		};

		/// <summary>
		/// Master tables needed at first launch. Unlike FIRST_NEED_USER_TABLES above, which is one
		/// comma-joined string, these are arrays. m_chara and m_card also appear in
		/// BEFORE_DL_NEED_MASTER_TABLES, so merging the two lists gives those names twice.
		/// </summary>
		public static string[] FIRST_NEED_MASTER_TABLES = new string[ ]{
			"m_config",
			"m_user_rank",
			"m_card",
			"m_chara",
			"m_front_tutorial_transition"
		};

		public static string[ ] BEFORE_DL_NEED_MASTER_TABLES = new string[ ]{
			"m_front_loading_manga",
			"m_banner",
			"m_front_explain",
			"m_story_main_chapter",
			"m_plate",
			"m_chara",
			"m_chara_voice",
			"m_chara_costume",
			"m_card",
			"m_room_job_obj_type"
		};

		//	api コード
		public const string DEBUG_USER_GAIN_ITEM = "debug/user/gain_item";
		/// <summary>
		/// API route strings relative to the API base. HOME_INDEX, SCENARIO_LIST and SCENARIO_START
		/// end with "/" while most routes do not, so code appending parameters cannot assume a
		/// trailing slash.
		/// </summary>
		public const string API_INDEX = "api/index";
		public const string HOME_INDEX = "user/home/index/";
		public const string MASTER = "util/get_master_new";
		public const string SHOP_TRANSACTION = "shop/transaction";
		public const string SHOP_TRANSACTION_CHECK = "shop/transaction/check";
		/// <summary>
		/// Same route string as ROOM.EXTEND_CAPACITY below; both names send the same request path.
		/// </summary>
		public const string SHOP_EXTEND_CAPACITY = "room/status/extend_capacity";
		public const string SHOP_RECOVER_BY_COIN = "util/recover/recover_by_coin";
		public const string SHOP_RECOVER_BY_ITEM = "util/recover/recover_by_item";
		public const string BLANK = "util/blank";
		public const string TUTORIAL = "util/tutorial";
		public const string RESUME = "util/resume";
		public const string AUTH_LOGIN_INDEX = "auth/login/index";
		public const string USER_RESET_INDEX = "user/reset/index";
		public const string SCENARIO_LIST = "scenario/list/";
		public const string SCENARIO_LIST_STORY_LIST = "scenario/list/story_list";
		public const string SCENARIO_START = "scenario/start/";
		public const string SCENARIO_RESULT = "scenario/result";
		public const string SCENARIO_EPISODE_LIST = "scenario/episode/list/index";
		public const string SCENARIO_EPISODE_RESULT = "scenario/episode/result/index";
		public const string TRAINING_START_CHECK = "training/start/check";
		public const string TRAINING_TOP = "training/top/index";
		public const string TRAINING_GET_SUPPORT_LIST = "training/supporter/index";
		public const string TRAINING_START = "training/start/index";
		public const string TRAINING_RESULT = "training/result/index";
		public const string TRAINING_WEEKLY_RANKING_INDEX = "training/ranking/weekly/index";
		public const string TRAINING_WEEKLY_RANKING_RANGE = "training/ranking/weekly/range";
		public const string TRAINING_TOTAL_RANKING_INDEX = "training/ranking/index";
		public const string TRAINING_TOTAL_RANKING_RANGE = "training/ranking/range";
		public const string FOLLOW_REQUEST = "user/follow/request/index";
		public const string FOLLOW_TOP = "user/follow/list/index";
		public const string FOLLOW_RELEASE = "user/follow/release/index";
		public const string FOLLOW_SEARCH = "user/follow/search";
		public const string COCKTAILROAD_TOP = "panel/panel/get_user_sheet";
		public const string COCKTAILROAD_RELEASE_PANEL = "panel/panel/release_panel";
		public const string CARD_DATA = "card/top/index";
		public const string DECK_EDIT = "deck/edit/index";
		public const string DECK_NAME = "deck/name/index";
		public const string DECK_SELECT = "deck/select/index";
		public const string DECK_EDIT_RESET = "deck/edit/reset";
		public const string CARD_LEVELUP_RESULT = "card/levelup/result/index";
		public const string CARD_ILLUST_CHANGE = "card/illust/change/index";
		public const string CHARA_GIFT_INDEX = "chara/gift/index";
		public const string GACHA_LIST_INDEX = "gacha/list/index";
		public const string GACHA_LIST_DETAIL = "gacha/list/detail";
		public const string GACHA_EXEC_INDEX = "gacha/exec/index";
		public const string RECIEVE_TWITTER_REWARD = "portal/manage/recieve_twitter_reward";
		public const string PROFILE_CHANGE = "user/param/change_profile";
		public const string PROFILE_BIRTHDAY = "user/birthday";
		public const string PROFILE_IMG_CHANGE = "user/param/change_profile_img";
		public const string PROFILE_ILLUST_TYPE = "user/param/change_illust_type";
		public const string GET_OTHER_PROFILE = "user/param/get_other_profile";
		public const string TAKE_OVER_TOP = "portal/manage/top";
		public const string TAKE_OVER_CREATE = "portal/manage/create";
		public const string TAKE_OVER_CONNECT = "portal/manage/connect";
		public const string TAKE_OVER_CHANGE_PASSWORD = "portal/manage/change_password";
		public const string INQUIRY_INDEX = "menu/inquiry/index";
		public const string BATTLE_PREPARE_INDEX = "battle/prepare/index";
		public const string BATTLE_LIST_INDEX = "battle/list/index";
		public const string BATTLE_SUPPORTER_INDEX = "battle/supporter/index";
		public const string BATTLE_GIVEUP_INDEX = "battle/giveup/index";
		public const string BATTLE_START_INDEX = "battle/start/index";
		public const string BATTLE_START_SPECIAL = "battle/start/special";
		public const string BATTLE_START_CHECK = "battle/start/check";
		public const string BATTLE_RESULT_INDEX = "battle/result/index";
		public const string BATTLE_RESULT_SPECIAL = "battle/result/special";
		public const string EVENT_REGISTER = "event001/manage/register";
		public const string EVENT_TOP = "event001/manage/top";
		public const string EVENT_RANKING = "event001/manage/get_ranking_data";
		public const string EPISODE_TOP = "episode/top/index";
		public const string EPISODE_MAIN_START = "episode/start/index";
		public const string EPISODE_MAIN_RESULT = "episode/result/index";
		public const string EPISODE_CHARA_START = "episode/chara/start/index";
		public const string EPISODE_CHARA_RESULT = "episode/chara/result/index";
		public const string EPISODE_EVENT_START = "episode/event/start/index";
		public const string EPISODE_EVENT_RESULT = "episode/event/result/index";
		public const string EPISODE_PHOTO_INDEX = "episode/photo/index";
		public const string EPISODE_PHOTO_READ = "episode/photo/read";
		public const string EPISODE_EVENT_OPEN = "episode/event/open/index";
		public const string EPISODE_DEBUG_START = "debug/notice/episode_test";
		public const string MISSION_LIST_INDEX = "mission/list/index";
		public const string MISSION_RECEIVE_ALL = "mission/receive/receive_all";
		public const string MISSION_RECEIVE_ONE = "mission/receive/receive_one";
		/// <summary>
		/// Server error numbers checked for specially; they are ints, unlike the string codes in
		/// STATUS and CODE.
		/// </summary>
		public class ERROR_CODE
		{
			public const int USER_PAIDCOIN_OVER_LIMIT		= 6247;
			public const int NOT_USE_WORD					= 6801;
			public const int USER_FOLLOW_REQUEST_MAX		= 6655;
			public const int ERR_FW_EXIST_PORTAL_ID			= 4014;
			public const int GOLD_LIMIT_OVER				= 7704;
			public const int ITEM_LIMIT_OVER				= 7705;
		}
		/// <summary>
		/// Room routes: most sit under "room/status/", the favorite-room group under
		/// "room/favorite/", and buying or selling under "room/shop/".
		/// </summary>
		public class ROOM
		{
			public const string GET_USER_ROOM				= "room/status/get_user_room";
			public const string ACT_LIKE 					= "room/status/act_like";
			public const string GET_LIKE_LIST 				= "room/status/get_like_list";
			public const string OTHERS						= "room/status/others";
			public const string CHANGE_ITEM					= "room/status/change_item";
			public const string CHANGE_ROOM_DECK			= "room/status/change_room_deck";
			public const string CHANGE_AVATAR				= "room/status/change_avatar";
			public const string PURCHASE_SHOP_ITEM			= "room/shop/purchase_shop_item";
			public const string SELL_SHOP_ITEM				= "room/shop/sell_shop_item";
			public const string UPDATE_ROOM					= "room/status/update_room";
			public const string SAVE_JOB_OBJECT				= "room/status/save_job_object";
			public const string GET_VISIT_LIST				= "room/status/get_visit_list";
			public const string VISIT_OTHER_ROOM			= "room/status/visit_other_room";
			public const string ACT_ORDER					= "room/status/act_order";
			public const string EXTEND_CAPACITY				= "room/status/extend_capacity";
			public const string GET_ORDERED_HISTORY			= "room/status/get_ordered_history";
			public const string UP_CHARA_TRUST				= "room/status/up_chara_trust";
			public const string COLLECT_ORDER_SALES			= "room/status/collect_order_sales";
			public const string GET_FAVORITE_ROOM			= "room/favorite/get_favorite_room";
			public const string SAVE_FAVORITE_ROOM			= "room/favorite/save_favorite_room";
			public const string EXTEND_FAVORITE_FRAME		= "room/favorite/extend_favorite_frame";
			public const string READ_FAVORITE_ROOM			= "room/favorite/read_favorite_room";
			public const string EDIT_FAVORITE_ROOM_NAME		= "room/favorite/edit_favorite_room_name";
			public const string CREATE_DEFAULT_SET			= "room/status/create_default_set";
		}
	}

	// アンロック設定
	public class UNLOCK {
		// 解放条件なし条件文字
		public const string NO_CONDITION						= "NO_CONDITION";

		// 項目
		public const string RELEASE_CONDITION_RANK				= "rank";
		/// <summary>
		/// Top-level keys of the release-condition JSON read by GetRelaseConditions. "trust" and
		/// "chara_episode" hold nested objects, while "rank", "main_episode" and "event_episode"
		/// hold plain numbers.
		/// </summary>
		public const string RELEASE_CONDITION_TRUST				= "trust";
		public const string RELEASE_CONDITION_MAIN_EPISODE		= "main_episode";
		public const string RELEASE_CONDITION_CHARA_EPISODE		= "chara_episode";
		public const string RELEASE_CONDITION_EVENT_EPISODE		= "event_episode";
		public const string RELEASE_CONDITION_CHARA_ID			= "chara";
		/// <summary>
		/// Keys inside those nested objects: "lv" under "trust" and "episode" under
		/// "chara_episode".
		/// </summary>
		public const string RELEASE_CONDITION_TRUST_RANK		= "lv";
		public const string RELEASE_CONDITION_EPISODE_NO		= "episode";

		// アンロック種類
		public const string UNLOCK_TYPE_EPISODE					= "chara_episode";
		/// <summary>
		/// Unlock kinds. UNLOCK_TYPE_EPISODE has the same text as RELEASE_CONDITION_CHARA_EPISODE;
		/// they key different dictionaries, so the shared value does not collide.
		/// </summary>
		public const string UNLOCK_TYPE_VOICE					= "chara_voice";
		public const string UNLOCK_TYPE_RADIO					= "chara_radio";
		public const string UNLOCK_TYPE_MOTION					= "chara_motion";
		public const string UNLOCK_TYPE_COSTUME					= "chara_costume";
		public const string UNLOCK_TYPE_PROFILE					= "chara_profile";
		public const string UNLOCK_TYPE_ROOM_SHOP				= "room_shop";

		/// <summary>
		/// Display formats keyed by condition. RELEASE_CONDITION_CHARA_ID has no format. The
		/// main-episode format takes chapter and story numbers although the JSON gives a single
		/// episode id, so GetRelaseConditions fills both from master data.
		/// </summary>
		public static Dictionary<string, string> RELEASE_CONDITION_FORMAT = new Dictionary<string, string> {
			{RELEASE_CONDITION_RANK, "ランク{0}以上"},
			{RELEASE_CONDITION_TRUST, "親密度ランク{0}以上"},
			{RELEASE_CONDITION_MAIN_EPISODE, "メインストーリー第{0}章{1}話を既読"},
			{RELEASE_CONDITION_CHARA_EPISODE, "{0}第{1}話を既読"},
			{RELEASE_CONDITION_EVENT_EPISODE, "{0}第{1}話を既読"},
		};

		/// <summary>
		/// Display title for each UNLOCK_TYPE_* string; all seven have entries.
		/// </summary>
		public static Dictionary<string, string> RELEASE_CONDITION_TITLE = new Dictionary<string, string> {
			{UNLOCK_TYPE_EPISODE,		"ストーリー"},
			{UNLOCK_TYPE_VOICE,			"ボイス"},
			{UNLOCK_TYPE_RADIO,			"ラジオ"},
			{UNLOCK_TYPE_MOTION,		"モーション"},
			{UNLOCK_TYPE_COSTUME,		"衣装"},
			{UNLOCK_TYPE_PROFILE,		"プロフィール"},
			{UNLOCK_TYPE_ROOM_SHOP,		"インテリアショップ"},
		};

		// 解放条件取り出し
		public static string[ ] GetRelaseConditions(string description) {
			// Turns a JSON condition string into display lines. It returns null, not an empty
			// array, for null or empty input. Otherwise the lines come in a fixed order (rank,
			// trust, main, chara, event) whatever the key order in the JSON, and unknown keys are
			// ignored. Example: {"rank":10,"trust":{"lv":3}} gives two lines, "ランク10以上" then
			// "親密度ランク3以上".
			List<string>		unlocks = new List<string>();
			if(string.IsNullOrEmpty(description))
				return null;
			// The top level must be a JSON object; for an array or a scalar the "as" cast yields
			// null and the first ContainsKey throws NullReferenceException.
			var jsonList = MiniJSON.Json.Deserialize(description);
			var conditionList = jsonList as Dictionary<string, object>;
			string format = string.Empty;
			int  id = 0;
			// ランク
			if(conditionList.ContainsKey(DEFINE_APP.UNLOCK.RELEASE_CONDITION_RANK) == true) {
				format	= DEFINE_APP.UNLOCK.RELEASE_CONDITION_FORMAT[DEFINE_APP.UNLOCK.RELEASE_CONDITION_RANK];
				// The cast needs the parsed value to be a boxed long. Unboxing a boxed long
				// straight to int would throw InvalidCastException, so it is unboxed to long and
				// then narrowed. A value parsed as any other type, such as a fraction, throws
				// here.
				id		= (int)((long)conditionList[DEFINE_APP.UNLOCK.RELEASE_CONDITION_RANK]);
				unlocks.Add(string.Format(format, id)); // 説明文
			}
			// 親密度
			if(conditionList.ContainsKey(DEFINE_APP.UNLOCK.RELEASE_CONDITION_TRUST) == true) {
				// If "trust" is present but is not an object, dic is null and the ContainsKey
				// below throws; a trust object without "lv" adds no line.
				var dic = conditionList[DEFINE_APP.UNLOCK.RELEASE_CONDITION_TRUST] as Dictionary<string, object>;
				if(dic.ContainsKey(DEFINE_APP.UNLOCK.RELEASE_CONDITION_TRUST_RANK) == true) {
					format	= DEFINE_APP.UNLOCK.RELEASE_CONDITION_FORMAT[DEFINE_APP.UNLOCK.RELEASE_CONDITION_TRUST];
					id		= (int)((long)dic[DEFINE_APP.UNLOCK.RELEASE_CONDITION_TRUST_RANK]);
					unlocks.Add(string.Format(format, id)); // 説明文
				}
			}

			// メインオープン
			if(conditionList.ContainsKey(DEFINE_APP.UNLOCK.RELEASE_CONDITION_MAIN_EPISODE) == true) {
				// 説明
				format	= DEFINE_APP.UNLOCK.RELEASE_CONDITION_FORMAT[DEFINE_APP.UNLOCK.RELEASE_CONDITION_MAIN_EPISODE];
				// The number is a main-episode id, and the chapter number is reached through that
				// episode's chapterId. If either master row is missing from Cache.mst, a "？？？"
				// line is added instead, so the condition still shows up as one line.
				id		= (int)((long)conditionList[DEFINE_APP.UNLOCK.RELEASE_CONDITION_MAIN_EPISODE]);
				// マスター
				MstStoryMainEpisodeData mainEpisode = null;
				MstStoryMainChapterData mainChapter = null;
				if(Cache.mst.storyMainEpisode.ContainsKey(id)) {
					mainEpisode = Cache.mst.storyMainEpisode[id];
					if(Cache.mst.storyMainChapter.ContainsKey(mainEpisode.chapterId)) {
						mainChapter = Cache.mst.storyMainChapter[mainEpisode.chapterId];
					}
				}
				// 説明文
				if(mainEpisode != null && mainChapter != null)
					unlocks.Add(string.Format(format, mainChapter.chapterNo, mainEpisode.storyNo)); // 説明文
				else unlocks.Add("？？？"); // 説明文
			}

			// キャラオープン
			if(conditionList.ContainsKey(DEFINE_APP.UNLOCK.RELEASE_CONDITION_CHARA_EPISODE) == true) {
				// Same shape as trust: a nested object whose "episode" value is a chara-episode
				// id; the character name is found through that episode's charaId.
				var dic = conditionList[DEFINE_APP.UNLOCK.RELEASE_CONDITION_CHARA_EPISODE] as Dictionary<string, object>;
				if(dic.ContainsKey(DEFINE_APP.UNLOCK.RELEASE_CONDITION_EPISODE_NO) == true) {
					// 説明
					format	= DEFINE_APP.UNLOCK.RELEASE_CONDITION_FORMAT[DEFINE_APP.UNLOCK.RELEASE_CONDITION_CHARA_EPISODE];
					id		= (int)((long)dic[DEFINE_APP.UNLOCK.RELEASE_CONDITION_EPISODE_NO]);
					
					// マスター
					MstStoryCharaEpisodeData charEpisode = null;
					MstCharaData chara = null;
					// Both rows must exist in Cache.mst; otherwise the placeholder line is added.
					if(Cache.mst.storyCharaEpisode.ContainsKey(id)) {
						charEpisode = Cache.mst.storyCharaEpisode[id];
						if(Cache.mst.chara.ContainsKey(charEpisode.charaId)) {
							chara = Cache.mst.chara[charEpisode.charaId];
						}
					}
					// 説明文
					if(charEpisode != null && chara != null)
						unlocks.Add(string.Format(format, chara.charaName, charEpisode.storyNo)); // 説明文
					else unlocks.Add("？？？"); // 説明
				}
			}

			// イベントオープン
			if(conditionList.ContainsKey(DEFINE_APP.UNLOCK.RELEASE_CONDITION_EVENT_EPISODE) == true) {
				// 説明
				format	= DEFINE_APP.UNLOCK.RELEASE_CONDITION_FORMAT[DEFINE_APP.UNLOCK.RELEASE_CONDITION_EVENT_EPISODE];
				// The event number is the episode id itself. storyName and storyNo come from that
				// single master row, with the placeholder line when the row is absent.
				id		= (int)((long)conditionList[DEFINE_APP.UNLOCK.RELEASE_CONDITION_EVENT_EPISODE]);

				// マスター
				MstStoryEventEpisodeData eventEpisode = null;
				if(Cache.mst.storyEventEpisode.ContainsKey(id)) {
					eventEpisode = Cache.mst.storyEventEpisode[id];
				}
				// 説明文
				if(eventEpisode != null)
					unlocks.Add(string.Format(format, eventEpisode.storyName, eventEpisode.storyNo)); // 説明文
				else unlocks.Add("？？？"); // 説明
			}

			// Copies the collected lines out; the array is empty when the JSON is an object with
			// none of the known keys.
			return unlocks.ToArray();
		}
	}

	/// <summary>
	/// Mail enums for item kind, read state and gift acceptance.
	/// </summary>
	public class MAIL {
		public enum ITEM_TYPE {
			NORMAL		= 0,		// 通常アイテム
			CATALOG		= 1,		// カタログギフト
			STORY_ITEM	= 2			// ストーリーギフトアイテム
		}

		public enum STATUS {
			UNREAD		= 1,		// メール未読
			READ		= 2			// メール既読

		}

		public enum GIFT_FLG {
			NOT_ACCEPT	= 0,		// 受け取り前
			ACCEPT		= 1			// 受け取り済
		}
	}

	/// <summary>
	/// Login bonus enums and three thumbnail base names, one white and two black variants.
	/// </summary>
	public class LOGIN_BONUS {
		public enum CATEGORY {
			MAIN = 1,
			EVENT = 2,
		}
		public enum BONUS_TYPE {
			DATE = 1,
			NUMBER = 2,
			CONTINUITY_NUMBER = 3,
		}
		public enum DEST_TYPE {
			MAIL_BOX = 1,
			DIRECT_GRANT = 2,
		}
		public const string FORMAT_ITEM_BASE_WHITE = "item_thumb";
		public const string FORMAT_ITEM_BASE_BLACK = "item_thumb_black";
		public const string FORMAT_ITEM_BASE_BLACK_VACANT = "item_thumb_black_vacant";
	}

	/// <summary>
	/// FAQ id 99, held as a mutable static rather than a const.
	/// </summary>
	public class MENU {
		public static int FAQ	= 99;
	}

	public class COMMON {
		public enum	ATTRIBUTE {
			SWEET 	= 1,
			BITTER 	= 2,
			FRESH 	= 3,
			ALL 	= 4,
		}

		/// <summary>
		/// Color per attribute taken from COLOR, with ALL using allAttrCustomerColor. Reading COLOR
		/// here makes COLOR's static fields initialize first, so these entries never hold default
		/// colors.
		/// </summary>
		public static readonly Dictionary<COMMON.ATTRIBUTE, Color> ATTRIBUTE_COLORS = new Dictionary<COMMON.ATTRIBUTE, Color> {
			{COMMON.ATTRIBUTE.SWEET, 	COLOR.attrSweet},
			{COMMON.ATTRIBUTE.BITTER, 	COLOR.attrBitter},
			{COMMON.ATTRIBUTE.FRESH, 	COLOR.attrFresh},
			{COMMON.ATTRIBUTE.ALL, 		COLOR.allAttrCustomerColor}
		};
	}
	
	//
	//	モーダルの設定
	//
	public class MODAL {
		/// <summary>
		/// Key under which a modal's button type is passed, plus display codes 1 for open and 2 for
		/// close.
		/// </summary>
		public const string BUTTON_TYPE_FORMAT	= "buttonType";
		public const int displayOpen	    	= 1;
		public const int displayClose	    	= 2;
		public enum BUTTON_TYPE {
			NONE	= 0,
			ONE		= 1,
			TWO		= 2,
			CONFIRM	= 3,
			SELF_DESTROY = 4,
		}
	}
	
	//
	//	Twitter OAuthトークン
	//
	public class TWITTER {
		public const string token		= "YOUR_TWITTER_ACCESS_TOKEN";
		public const string tokenSecret	= "YOUR_TWITTER_ACCESS_TOKEN_SECRET";
		public const string userId		= "YOUR_TWITTER_USER_ID";
		public const string screenName	= "example_user";
	}

	//
	//	BGM設定の定数
	//
	public class BGM_OPTION {
		/// <summary>
		/// Label and cue name for one BGM choice; plain mutable fields set by the object
		/// initializers in BGM_OPTION_LIST.
		/// </summary>
		public string name;
		public string cueName;
	}

	//
	//　ACBファイルのCue名
	//
	public class ACB_CUE_NAME {
		/// <summary>
		/// Cue names looked up inside sound banks; each must match a cue in the bank loaded when it
		/// is played.
		/// </summary>
		public const string BGM_MAIKING_LOVE	= "bgm_making_love";
		
		//カクテルガチャ
		//  カットインSE
		public const string SE_GACHA_CUTIN_1    	= "se_gacha_cutin_1";
		public const string SE_GACHA_CUTIN_2    	= "se_gacha_cutin_2";
		public const string SE_GACHA_CUTIN_3    	= "se_gacha_cutin_3";
		public const string SE_GACHA_CUTIN_4    	= "se_gacha_cutin_4";
		//  ガラスSE
		public const string SE_GACHA_GLASS_1    	= "se_gacha_glass_1";
		public const string SE_GACHA_GLASS_2    	= "se_gacha_glass_2";
		//  登場演出のSE
		public const string SE_GACHA_SHINE      	= "se_gacha_shine2";		//一瞬
		public const string SE_GACHA_SHINE_LONG 	= "se_gacha_shine_long";	//長い
		//  ガチャカード結果表示
		public const string SE_GACHA_GLASS_RESULT	= "se_result_card";
		
     	//ミニゲーム画面
		public const string SE_MINIGAME	= "se_minigame";
		public const string SE_USER_RANK_UP = "se_userrankup";
		public const string SE_TRUST_RANK_UP = "se_trust";
		public const string SE_STORY_TITLE = "se_storytitle";
		public const string SE_CARD_EVOLVED = "se_awakening";
		public const string SE_CARD_SHEET_COMPLETE 	= "se_sheetcomp";
		/// <summary>
		/// SE_TRUST_RANK_UP and SE_TRUST_UP both name the cue "se_trust", so they play the same
		/// sound.
		/// </summary>
		public const string SE_TRUST_UP = "se_trust";
		public const string SE_PANEL_RELEASE = "se_main_panel";
	}

	public class GAME_COMMON_SE {
		public const string SE_LEADERSKILL = "se_gm_leaderskill";
	}

	// タイミングゲームSE
	public class TIMING_GAME_SE {
		/// <summary>
		/// Timing-game cues, all under the "se_gm_timing_" prefix.
		/// </summary>
		public const string SE_RESULT_ALLSUCCESS = "se_gm_timing_allsucces";
		public const string SE_CHARA_CUTIN = "se_gm_timing_characutin";
		public const string SE_MISS = "se_gm_timing_miss";
		public const string SE_SUCCESS = "se_gm_timing_success";
		public const string SE_FAILED = "se_gm_timing_fail";
		public const string SE_GAME_FINISH = "se_gm_timing_finish";
		public const string SE_GAME_START = "se_gm_timing_start";
	}

	/// <summary>
	/// Order-memory game cues, all under "se_gm_om_".
	/// </summary>
	public class ORDERMEMORY_GAME_SE {
		public const string SE_TAP_SUCCESS = "se_gm_om_tap1";
		public const string SE_TAP_SUCCESS_WITH_SKILL = "se_gm_om_tap2";
		public const string SE_TAP_MISS = "se_gm_om_tap3";
		public const string SE_CUSTOMER_APPEAR = "se_gm_om_guest";
		public const string SE_COCKTAILS_APPEAR = "se_gm_om_setstart";
		public const string SE_TURN_SUCCESS = "se_gm_om_success";
		public const string SE_TURN_FAIL = "se_gm_om_failed";
	}

	// ゲームリザルトSE
	public class GAME_RESULT_SE {
		/// <summary>
		/// Result cues; SE_RESULT_UNDER_A and SE_RESULT_UPPER_S reuse the timing-game prefix.
		/// </summary>
		public const string SE_SCORE_UP = "se_gm_result_score";
		public const string SE_GET_ITEMS = "se_gm_result_item";
		public const string SE_CHARA_APPEAR = "se_gm_result_chara";
		public const string SE_RESULT_UNDER_A = "se_gm_timing_result_a";
		public const string SE_RESULT_UPPER_S = "se_gm_timing_result_ss";
	}

	//お部屋SE
	public class ROOM_SE {
		/// <summary>
		/// Room cues with the "se_main_" prefix.
		/// </summary>
		public const string SE_FURNITURE_TAP = "se_main_furniture_tap";
		public const string SE_FURNITURE_CLOSE = "se_main_furniture_close";
		public const string SE_BAR_STORY = "se_main_barstory";
		public const string SE_AVATAR_UP = "se_main_avatorup";
		public const string SE_AVATAR_DOWN = "se_main_avatordown";
		public const string SE_OBJ_DUST = "se_main_obj_dust";
		public const string SE_OBJ_BEHIND = "se_main_obj_behind";
		public const string SE_OBJ_DELIVERY = "se_main_obj_delivery";
		public const string SE_OBJ_DELIVERY2 = "se_main_obj_delivery2";
		public const string SE_ROLL = "se_main_roll";
		public const string SE_ROLL_END = "se_main_roll_end";
		public const string SE_SPGAUGE = "se_main_spgauge";
		public const string SE_SPGUEST = "se_main_spguest";

	}

	/// <summary>
	/// Avatar drawing ranges, asset naming, layer and group tables, animation enums and two id
	/// builders.
	/// </summary>
	public class AVATAR {
		//	アバターモデルの最大描画範囲
		public const int		AVATAR_MODEL_DRAW_ORDER_RANGE	= 30;
		/// <summary>
		/// Draw-order band sizes: 30 for the model and 5 each for the background and foreground
		/// groups.
		/// </summary>
		public const int		AVATAR_BACKGROUND_DRAW_ORDER_RANGE	= 5;	//	背景グループと前景グループの描画範囲
		public const int		AVATAR_FOREGROUND_DRAW_ORDER_RANGE	= 5;
		/// <summary>
		/// Total band is 30 + 5 + 5 = 40 slots; it is a const expression, so changing any part
		/// changes it at compile time.
		/// </summary>
		public const int		AVATAR_DRAW_ORDER_RANGE			= (AVATAR_MODEL_DRAW_ORDER_RANGE + AVATAR_BACKGROUND_DRAW_ORDER_RANGE + AVATAR_FOREGROUND_DRAW_ORDER_RANGE);	//	アバターの最大描画範囲
		
		//	アバター表示サイズ（ピクセル）
		public const float		AVATAR_DISPLAY_HEIGHT			= 240.0f;

		//	方向コード
		public static readonly string[]		DIRECTION_CODE_LIST		= {"lf"		, "rf", "lb", "rb"};
		/// <summary>
		/// Direction to file code. DIRECTION values are bit flags (1, 2, 4, 8), not indices, so
		/// DIRECTION_CODE_LIST cannot be indexed with a DIRECTION; this map does that lookup. The
		/// list keeps the enum's declaration order.
		/// </summary>
		public static readonly Dictionary<DIRECTION, string>		DIRECTION_CODE_HASH = new Dictionary<DIRECTION, string>() {
			{DIRECTION.LEFT_FRONT	, "lf"},
			{DIRECTION.RIGHT_FRONT	, "rf"},
			{DIRECTION.LEFT_BACK		, "lb"},
			{DIRECTION.RIGHT_BACK	, "rb"}
		};

		//	基本アニメーション
		public static readonly	Dictionary<EMOTION, REACTION>	NEUTRAL_EMOTIONS		= new Dictionary<EMOTION, REACTION>() {
			{EMOTION.SMILE				, REACTION.NONE},
			{EMOTION.HAPPY				, REACTION.NONE}
		};
		public const string		BASE_ANIMATION_NEUTRAL			= "neutral";

		/// <summary>
		/// Draw-order points 1 to 3: FOREGROUND, IN_HAND, BACKGROUND.
		/// </summary>
		public enum DRAW_ORDER_POINT {
			FOREGROUND = 1,
			IN_HAND = 2,
			BACKGROUND = 3,
		}
		
		//	アバターコスチュームIDのフォーマット
		public const string		AVATAR_COSTUME_ID_FORMAT		= "1{0:D3}{1:D3}";
		
		//	アバターアセットIDのフォーマット
		public const string		ASSET_ID_FORMAT					= "{0:D3}_{1:D3}";
		
		//	モデルアセットのパスフォーマット
		public const string		ASSET_PSTH_FORMAT				= "avatar/{0:D3}_{1:D3}.unity3d";

		//  ベースアニメーションのパスフォーマット
		public const string 	ASSET_PSTH_FORMAT_ANIMATIONS_AVATAR_BASE = "animations/avatar_base/{0}.unity3d";

		//	レイヤー名
		public static readonly Dictionary<LAYER, string>		LAYER_NAME_HASH	= new Dictionary<LAYER, string>() {
			{LAYER.FACE,						"face"					},
			{LAYER.FACE_EYE,					"face_eye"				},
			{LAYER.FACE_NOSE,				"face_nose"				},
			{LAYER.HAIR_FRONT,				"hair_front"			},
			{LAYER.HAIR_MIDDLE,				"hair_middle"			},
			{LAYER.HAIR_BACK,				"hair_back"				},
			{LAYER.BODY_FRONT,				"body_front"			},
			{LAYER.BODY_BACK,				"body_back"				},
			{LAYER.L_SHOULDER,				"l_shoulder"			},
			{LAYER.L_ARM,					"l_arm"					},
			{LAYER.R_SHOULDER,				"r_shoulder"			},
			{LAYER.R_ARM,					"r_arm"					},
			{LAYER.L_LEG,					"l_leg"					},
			{LAYER.L_KNEE,					"l_knee"				},
			{LAYER.R_LEG,					"r_leg"					},
			{LAYER.R_KNEE,					"r_knee"				},
			{LAYER.FACE_SKIN,				"face_skin"				},
			{LAYER.BODY_SKIN,				"body_skin"				},
			{LAYER.L_ARM_SKIN,				"l_arm_skin"			},
			{LAYER.R_ARM_SKIN,				"r_arm_skin"			},
			{LAYER.L_LEG_SKIN,				"l_leg_skin"			},
			{LAYER.R_LEG_SKIN,				"r_leg_skin"			},
			{LAYER.L_KNEE_SKIN,				"l_knee_skin"			},
			{LAYER.R_KNEE_SKIN,				"r_knee_skin"			},
			{LAYER.L_EAR_ITEM,				"l_ear_item"			},
			{LAYER.R_EAR_ITEM,				"r_ear_item"			},
			{LAYER.HEAD_FRONT_ITEM,			"head_front_item"		},
			{LAYER.HEAD_BACK_ITEM,			"head_back_item"		},
			{LAYER.GUITAR_ITEM,				"guitar_item"			},
			{LAYER.FACE_ITEM,				"face_item"				},
			{LAYER.CHEEK_ITEM,				"cheek_item"			},
			{LAYER.L_HAND_FLAT_ITEM,			"l_hand_flat_item"		},
			{LAYER.L_HAND_BACK_ITEM,			"l_hand_back_item"		},
			{LAYER.R_HAND_FLAT_ITEM,			"r_hand_flat_item"		},
			{LAYER.R_HAND_BACK_ITEM,			"r_hand_back_item"		},
			{LAYER.TAIL_ITEM,				"tail_item"				},
			{LAYER.BODY_FRONT_ITEM,			"body_front_item"		},
			{LAYER.BODY_BACK_ITEM,			"body_back_item"		},
			{LAYER.BODY_BACK_MIDDLE_ITEM,	"body_back_middle_item"	},
			{LAYER.L_SHOES,					"l_shoes"				},
			{LAYER.R_SHOES,					"r_shoes"				},
			{LAYER.SHADOW,					"shadow"				},
			{LAYER.FREE_1,					"free_1"				},
			{LAYER.FREE_2,					"free_2"				},
			{LAYER.FREE_3,					"free_3"				}
		};

		/// <summary>
		/// Animations for costume display in play order, bow first and then poses 1 to 3; it is a
		/// mutable static array.
		/// </summary>
		public static		ANIMATION[ ]	COSTUME_PLAY	= {
			ANIMATION.BOW,
			ANIMATION.POSE_1,
			ANIMATION.POSE_2,
			ANIMATION.POSE_3,
		};

		//	種（換装グループ）設定
		public static readonly Dictionary<GROUP, GroupData>		GROUP_DATA_HASH = new Dictionary<GROUP, GroupData>() {
			{GROUP.A2,			new GroupData(GROUP.A2			, new List<LAYER>() {LAYER.HEAD_FRONT_ITEM, LAYER.HEAD_BACK_ITEM}															, true	, true	)},
			{GROUP.A3,			new GroupData(GROUP.A3			, new List<LAYER>() {LAYER.L_EAR_ITEM, LAYER.R_EAR_ITEM, LAYER.TAIL_ITEM}										, false	, false	)},
			{GROUP.A4,			new GroupData(GROUP.A4			, new List<LAYER>() {LAYER.FACE_ITEM}																					, true	, true	)},
			{GROUP.A5,			new GroupData(GROUP.A5			, new List<LAYER>() {LAYER.GUITAR_ITEM, LAYER.BODY_FRONT_ITEM, LAYER.BODY_BACK_ITEM, LAYER.BODY_BACK_MIDDLE_ITEM},	true	, true	)},
			{GROUP.A6,			new GroupData(GROUP.A6			, new List<LAYER>() {LAYER.L_HAND_FLAT_ITEM, LAYER.L_HAND_BACK_ITEM}											, true	, true	)},
			{GROUP.A7,			new GroupData(GROUP.A7			, new List<LAYER>() {LAYER.R_HAND_FLAT_ITEM, LAYER.R_HAND_BACK_ITEM}											, true	, true	)},
			{GROUP.A8,			new GroupData(GROUP.A8			, new List<LAYER>() {LAYER.CHEEK_ITEM}																				, true	, true	)},
			{GROUP.F2,			new GroupData(GROUP.F2			, new List<LAYER>() {LAYER.FACE_EYE}																					, false	, false	)},
			{GROUP.F3,			new GroupData(GROUP.F3			, new List<LAYER>() {LAYER.FACE_NOSE}																					, false	, false	)},
			{GROUP.H1,			new GroupData(GROUP.H1			, new List<LAYER>() {LAYER.HAIR_FRONT, LAYER.HAIR_MIDDLE, LAYER.HAIR_BACK}								, false	, false	)},
			{GROUP.N1,			new GroupData(GROUP.N1			, new List<LAYER>() {LAYER.L_ARM, LAYER.L_SHOULDER, LAYER.BODY_FRONT, LAYER.R_ARM, LAYER.R_SHOULDER, LAYER.L_KNEE, LAYER.L_LEG, LAYER.R_KNEE, LAYER.R_LEG, LAYER.BODY_BACK}		, false	, false	)},
			{GROUP.N2,			new GroupData(GROUP.N2			, new List<LAYER>() {LAYER.L_SHOES, LAYER.R_SHOES}																, false	, false	)},
			{GROUP.S1,			new GroupData(GROUP.S1			, new List<LAYER>() {LAYER.FACE_SKIN, LAYER.BODY_SKIN, LAYER.L_ARM_SKIN, LAYER.L_LEG_SKIN, LAYER.R_ARM_SKIN, LAYER.R_LEG_SKIN}	, false	, false	)},
			{GROUP.BUILD_IN,			new GroupData(GROUP.BUILD_IN			, new List<LAYER>() {LAYER.SHADOW}		, false	, false	)}
		};

		/// <summary>
		/// Builds a numeric costume id from a leading 1 and both numbers padded to at least three
		/// digits. Example: (12, 3) gives "1012003", parsed as 1012003. A four-digit charaId still
		/// parses ((1000, 3) gives 11000003). A negative argument puts a minus sign mid-string and
		/// int.Parse throws FormatException, and a result above int.MaxValue throws
		/// OverflowException.
		/// </summary>
		public static int GetCostumeId(int charaId, int costumeNo) {
			return int.Parse(string.Format(AVATAR_COSTUME_ID_FORMAT, charaId, costumeNo));
		}

		/// <summary>
		/// Same padding without the leading 1 or parsing: (12, 3) gives "012_003", matching the
		/// file stem in ASSET_PSTH_FORMAT and the avatar thumbnail format in FILE.
		/// </summary>
		public static string GetAssetId(int charaId, int costumeNo) {
			return string.Format(ASSET_ID_FORMAT, charaId, costumeNo);
		}

		/// <summary>
		/// Animation ids 0 to 16; COSTUME_PLAY draws from BOW and the POSE values.
		/// </summary>
		public enum ANIMATION {
			NEUTRAL = 0,
			WALK = 1,
			POSE_1 = 2,
			POSE_2 = 3,
			POSE_3 = 4,
			HOLDING = 5,
			RELEASE = 6,
			BOW = 7,
			TRUST = 8,
			ACHIEVEMENT = 9,
			RANK_UP = 10,
			APPLAUSE = 11,
			HIGH_FIVE = 12,
			GLARE = 13,
			GREETING = 14,
			WAITING = 15,
			CUSTOM = 16,
		}

		/// <summary>
		/// Flag values so directions can be combined in one int; DIRECTION_CODE_HASH maps each
		/// single flag to its code.
		/// </summary>
		public enum DIRECTION {
			LEFT_FRONT = 1,
			RIGHT_FRONT = 2,
			LEFT_BACK = 4,
			RIGHT_BACK = 8,
		}

		/// <summary>
		/// Each _CHEEK emotion is its base value plus 50 (SMILE 1 gives SMILE_CHEEK 51, SMUG 10
		/// gives SMUG_CHEEK 60), so code can convert by adding or subtracting 50.
		/// </summary>
		public enum EMOTION {
			NORMAL = 0,
			SMILE = 1,
			DISLIKE = 2,
			WINK = 3,
			HAPPY = 4,
			SLEEP = 5,
			SURPRISE = 6,
			SAD = 7,
			ASHAMED = 8,
			POUT = 9,
			SMUG = 10,
			NORMAL_CHEEK = 50,
			SMILE_CHEEK = 51,
			DISLIKE_CHEEK = 52,
			WINK_CHEEK = 53,
			HAPPY_CHEEK = 54,
			SLEEP_CHEEK = 55,
			SURPRISE_CHEEK = 56,
			SAD_CHEEK = 57,
			ASHAMED_CHEEK = 58,
			POUT_CHEEK = 59,
			SMUG_CHEEK = 60,
		}

		/// <summary>
		/// Change groups; value 8 is not used. E1, E2 and NONE have no GROUP_DATA_HASH entry, so
		/// looking them up there throws KeyNotFoundException. In that map no layer belongs to two
		/// groups, while FACE, the shoulder and knee skin layers and FREE_1 to FREE_3 belong to
		/// none.
		/// </summary>
		public enum GROUP {
			NONE = 0,
			A2 = 1,
			A3 = 2,
			A4 = 3,
			A5 = 4,
			A6 = 5,
			A7 = 6,
			A8 = 7,
			F2 = 9,
			F3 = 10,
			H1 = 11,
			N1 = 12,
			N2 = 13,
			S1 = 14,
			E1 = 15,
			E2 = 16,
			BUILD_IN = 17,
		}

		/// <summary>
		/// Layer ids 0 to 47. LAYER_NAME_HASH has no entry for NONE, L_SHOULDER_SKIN or
		/// R_SHOULDER_SKIN, so a name lookup for those throws.
		/// </summary>
		public enum LAYER {
			NONE = 0,
			FACE = 1,
			FACE_EYE = 2,
			FACE_NOSE = 3,
			HAIR_FRONT = 4,
			HAIR_MIDDLE = 5,
			HAIR_BACK = 6,
			BODY_FRONT = 7,
			BODY_BACK = 8,
			L_SHOULDER = 9,
			L_ARM = 10,
			R_SHOULDER = 11,
			R_ARM = 12,
			L_LEG = 13,
			L_KNEE = 14,
			R_LEG = 15,
			R_KNEE = 16,
			FACE_SKIN = 17,
			BODY_SKIN = 18,
			L_SHOULDER_SKIN = 19,
			L_ARM_SKIN = 20,
			R_SHOULDER_SKIN = 21,
			R_ARM_SKIN = 22,
			L_LEG_SKIN = 23,
			L_KNEE_SKIN = 24,
			R_LEG_SKIN = 25,
			R_KNEE_SKIN = 26,
			L_EAR_ITEM = 27,
			R_EAR_ITEM = 28,
			HEAD_FRONT_ITEM = 29,
			HEAD_BACK_ITEM = 30,
			GUITAR_ITEM = 31,
			FACE_ITEM = 32,
			CHEEK_ITEM = 33,
			L_HAND_FLAT_ITEM = 34,
			L_HAND_BACK_ITEM = 35,
			R_HAND_FLAT_ITEM = 36,
			R_HAND_BACK_ITEM = 37,
			TAIL_ITEM = 38,
			BODY_FRONT_ITEM = 39,
			BODY_BACK_ITEM = 40,
			BODY_BACK_MIDDLE_ITEM = 41,
			L_SHOES = 42,
			R_SHOES = 43,
			SHADOW = 44,
			FREE_1 = 45,
			FREE_2 = 46,
			FREE_3 = 47,
		}

		/// <summary>
		/// Reaction effect ids 0 to 25 plus SAMPLE at 99; NEUTRAL_EMOTIONS pairs both of its
		/// emotions with NONE.
		/// </summary>
		public enum REACTION {
			NONE = 0,
			HEART_KISS = 1,
			HEART_BIG = 2,
			NOTE_GOOD = 3,
			NOTE_BAD = 4,
			NOTE_CUTE = 5,
			STAR = 6,
			ROSE = 7,
			SHINE = 8,
			BOMB = 9,
			FLOWER = 10,
			FLOWER_ROSE = 11,
			ICE = 12,
			SLEEPY = 13,
			SURPRISE = 14,
			PACHI_PACHI = 15,
			WAI_WAI = 16,
			CLEAN = 17,
			ROSE_SPECIAL = 18,
			NOTE_GOOD_SPECIAL = 19,
			FLOWER_SALL = 20,
			SHINE_CIRCLE = 21,
			SHINE_FAST = 22,
			GORIEKI = 23,
			GOKOU = 24,
			SWEAT = 25,
			SAMPLE = 99,
		}
	}
	
	/// <summary>
	/// Panel-board constants: reward item ids, outline colors, panel states, row layout and
	/// framework keys.
	/// </summary>
	public class COCKTAILROAD {
		/// <summary>
		/// Nine consecutive item ids, 101 to 109.
		/// </summary>
		public static int[]	ITEM_ID_ARRAY			= new int[ ]{101, 102, 103, 104, 105, 106, 107, 108, 109};
		
		//
        //  テキストのOutlineカラー
        //
      	public static UnityEngine.Color TEXT_OUTLINE_COLOR_EPISODE		= Util.ConvertColor(188, 152, 0  , 255.0f);
      	/// <summary>
      	/// Outline colors are passed to Util.ConvertColor as 0–255 channel values with 255 as the
      	/// fourth argument; they are static fields built once at type initialization.
      	/// </summary>
      	public static UnityEngine.Color TEXT_OUTLINE_COLOR_SKILL		= Util.ConvertColor(255, 108, 0  , 255.0f);
    	public static UnityEngine.Color TEXT_OUTLINE_COLOR_CLOTH		= Util.ConvertColor(99 , 86 , 219, 255.0f);
  		public static UnityEngine.Color TEXT_OUTLINE_COLOR_ROOM_ITEM	= Util.ConvertColor(183, 53 , 174, 255.0f);
    	public static UnityEngine.Color TEXT_OUTLINE_COLOR_EVOLUTION	= Util.ConvertColor(214, 43 , 43 , 255.0f);

		//浮動小数点型誤差を表現するための定数
		public float FLT_EPSILON = 1.1920929E-07f;

		// 「カクテル通り」アクション
		public enum PANLE_EFFECT_TYPE {
			/// <summary>
			/// Effects 1 to 3 carry the attribute names in the same order and numbers as
			/// COMMON.ATTRIBUTE SWEET, BITTER and FRESH.
			/// </summary>
			SWEET_PARAM_UP			= 1,
			BITTER_PARAM_UP			= 2,
			FRESH_PARAM_UP			= 3,
			SKILL_MAX_LV_UP			= 4,
			GET_EPISODE				= 5,
			GET_ROOM_ITEM			= 6,
			GET_AVATAR_ITEM			= 7,
			EVOUTION				= 8,
		}

		// カクテル通り状態
		public enum SHEET_STATUS {
			LOCKED		= 1, // 未着手
			CURRENT		= 2, // 着手中
			COMPLETED	= 3, // 完了
		}

		/// <summary>
		/// Results of panel checks. Values below 100 mean a condition is met, 100 and up that it is
		/// not, and each unmet code is its met counterpart plus 97: ACHEIVE_LEVEL 4 pairs with
		/// NO_ACHEIVE_LEVEL 101, ACHEIVE_STONE 7 with NO_ACHEIVE_STONE 104. A test of value &gt;=
		/// 100 separates the two sets.
		/// </summary>
		public enum PANEL_STATUS {
			DEFAULT										= 0,	// 解放条件無し

			ACHEIVE_PANEL_RELEASE						= 1, 	// 判定OK
			NO_RELEASE									= 2,	// 一度も解放してない

			ACHEIVE_PREVIOUS_PANEL_RELEASE				= 3,	// 前パネル解放してる
				
			ACHEIVE_LEVEL								= 4, 	// レベル条件クリア済み
			ACHEIVE_EPISODE								= 5, 	// エピソード条件クリア済み
			ACHEIVE_ITEM								= 6,	// アイテム条件クリア済み
			ACHEIVE_STONE								= 7,	// ストーン条件クリア済み

			NO_ACHEIVE_PREVIOUS_PANEL_RELEASE			= 100,	// 前パネル解放してない
			NO_ACHEIVE_LEVEL							= 101, 	// レベル条件クリア未済み
			NO_ACHEIVE_EPISODE							= 102, 	// エピソード条件クリア未済み
			NO_ACHEIVE_ITEM								= 103,	// アイテム条件クリア未済み
			NO_ACHEIVE_STONE							= 104,	// ストーン条件クリア未済み
		}

		// A panel condition row's use (m_cocktail_road_panel_condition.condition_type): what releases
		// the panel, or an effect the panel gives once released.
		public enum PANEL_CONDTION_TYPE {
			UNLOCK	= 1,
			EFFECT	= 2,
		}

		// パネルの条件タイプ
		public enum PANEL_CONDITION_TYPE {
			/// <summary>
			/// What a panel condition checks. This is a different enum from PANEL_CONDTION_TYPE
			/// above (UNLOCK and EFFECT); the names are nearly identical, so check which one a cast
			/// targets.
			/// </summary>
			LEVEL 	= 1,	// カードレベル
			ITEM  	= 2,	// アイテム解放、消費条件
			SPECIAL_ITEM = 3
		}

		// 行数
		public const int		ROW_COUNT				= 5;

		/// <summary>
		/// Start panel index 2; ROW_COUNT above sets 5 rows.
		/// </summary>
		public const int START_PANEL_INDEX						= 2;

		// フレームワークから取得するキー
		public const string	PANEL_DATA_VIEW						= "PanelDataView";
		/// <summary>
		/// Keys for passing data through the framework; they must equal the keys used where the
		/// values are stored.
		/// </summary>
		public const string	USER_CARD_DATA						= "UserCardData";
		public const string	USER_ITEM_DIC						= "ItemDictionary";
	}
	
	/// <summary>
	/// Error definitions built once as static AppError objects, each field named after its code
	/// string. The leading digits group the kind: FE1xxxx system and start-up, FE2xxxx
	/// communication and download, FE3xxxx screen display, FE7xxxx crystal purchase.
	/// </summary>
	public class ERROR {
		/// <summary>
		/// System errors; all use AppError.Type.RebootModal with the same title and message, so
		/// only the code tells them apart on screen.
		/// </summary>
		public static AppError FE11101	= new AppError("FE11101", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11102	= new AppError("FE11102", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11103	= new AppError("FE11103", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11104	= new AppError("FE11104", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11105	= new AppError("FE11105", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		
		
		public static AppError FE11201	= new AppError("FE11201", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11202	= new AppError("FE11202", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11203	= new AppError("FE11203", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11204	= new AppError("FE11204", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11205		= new AppError("FE11205", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11206		= new AppError("FE11206", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE11207		= new AppError("FE11207", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		
		/// <summary>
		/// Start-up failure whose message asks the user to check free space and reinstall; FE31111
		/// carries the same advice.
		/// </summary>
		public static AppError FE12101	= new AppError("FE12101", "システムエラー", "初期化に失敗しました。\nエラーが続く場合、\nお手数ですが空き容量をご確認の上、\n再インストールを試みてください。。", AppError.Type.RebootModal);
		
		
		public static AppError FE12201	= new AppError("FE12201", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		
		//	通信エラー
		public static AppError FE21101	= new AppError("FE21101", "通信エラー", "予期せぬエラーが発生しました。\n通信状況の良い場所で再度お試し下さい。", AppError.Type.RebootModal);
		/// <summary>
		/// Communication errors 21101 to 21103 share one message and RebootModal; 21104 reports
		/// invalid user data.
		/// </summary>
		public static AppError FE21102	= new AppError("FE21102", "通信エラー", "予期せぬエラーが発生しました。\n通信状況の良い場所で再度お試し下さい。", AppError.Type.RebootModal);
		public static AppError FE21103	= new AppError("FE21103", "通信エラー", "予期せぬエラーが発生しました。\n通信状況の良い場所で再度お試し下さい。", AppError.Type.RebootModal);
		public static AppError FE21104	= new AppError("FE21104", "エラー", "ユーザー情報が不正です。", AppError.Type.RebootModal);
		/// <summary>
		/// Download failures use ResumeModal, unlike the RebootModal used by most other entries
		/// here.
		/// </summary>
		public static AppError FE21105	= new AppError("FE21105", "ダウンロードエラー", "ファイルダウンロードに失敗しました。", AppError.Type.ResumeModal);	// リトライ対応
		public static AppError FE21106	= new AppError("FE21106", "ダウンロードエラー", "ファイルダウンロードに失敗しました。", AppError.Type.ResumeModal);	// リトライ対応
		
		/// <summary>
		/// FE21110 and FE21111 share one message and differ only in handling type, ResumeModal
		/// against RebootModal.
		/// </summary>
		public static AppError FE21110	= new AppError("FE21110", "通信エラー", "予期せぬエラーが発生しました。", AppError.Type.ResumeModal);
		public static AppError FE21111	= new AppError("FE21111", "通信エラー", "予期せぬエラーが発生しました。", AppError.Type.RebootModal);


		// クリスタル購入  7XXXX番台
		public static AppError FE71001	= new AppError("FE71001", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);
		/// <summary>
		/// Purchase errors are the only entries here that use AppError.Type.Resume, and all share
		/// one message.
		/// </summary>
		public static AppError FE71002	= new AppError("FE71002", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);
		public static AppError FE71003	= new AppError("FE71003", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);
		public static AppError FE71004	= new AppError("FE71004", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);
		public static AppError FE71005	= new AppError("FE71005", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);
		public static AppError FE71006	= new AppError("FE71006", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);
		public static AppError FE71007	= new AppError("FE71007", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);
		public static AppError FE71008	= new AppError("FE71008", "クリスタル購入", "クリスタルを購入することができませんでした。",	AppError.Type.Resume);


		/// <summary>
		/// Screen errors FE31001 to FE31111 all use RebootModal; FE31101 uses the general system
		/// message and FE31111 the start-up message.
		/// </summary>
		public static AppError FE31001	= new AppError("FE31001", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31002	= new AppError("FE31002", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31003	= new AppError("FE31003", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31101	= new AppError("FE31101", "システムエラー", "システムエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31102	= new AppError("FE31102", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31103	= new AppError("FE31103", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31104	= new AppError("FE31104", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31105	= new AppError("FE31105", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31106	= new AppError("FE31106", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31107	= new AppError("FE31107", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31108	= new AppError("FE31108", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31109	= new AppError("FE31109", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31110	= new AppError("FE31110", "システムエラー", "画面表示時にエラーが発生しました。", AppError.Type.RebootModal);
		public static AppError FE31111	= new AppError("FE31111", "システムエラー", "初期化に失敗しました。\nエラーが続く場合、\nお手数ですが空き容量をご確認の上、\n再インストールを試みてください。", AppError.Type.RebootModal);
	}

	//
	//	ステータスのエラーコード群
	//
	public class STATUS {
		//	アカウント停止時
		public static readonly 	string		BAN						= "230";
		//	uuidが存在しない場合
		public static readonly	string		UUID_MATCH				= "240";
	}
	
	//
	//	status配下のcode
	//
	public class CODE {
		/// <summary>
		/// Codes nested under a response status, held as strings. STATUS above holds the top-level
		/// "230" and "240", equal in text to ACCESS.SERVER_STATUS BAN and NO_CREATE_UUID, so
		/// compare as strings or parse first before matching the enum.
		/// </summary>
		public static readonly  string      BAN						= "4004";
		public static readonly  string      UUID_MATCH				= "4005";
	}

	/// <summary>
	/// Room layout, drawing, shop text and menu tables, plus the size-label helper.
	/// </summary>
	public class ROOM {
		/// <summary>
		/// Rotation step in degrees; 360 / 90 gives four facings.
		/// </summary>
		public const int										GRID_ROTATE_UNIT		= 90;
		/// <summary>
		/// Draw orders from lowest: PLANE -10, WALL 1, FLOOR 100, CONTENT 101, FRONT 450; CONTENT
		/// sits one above FLOOR.
		/// </summary>
		public const int										DRAW_ORDER_FRONT		= 450;
		public const int										DRAW_ORDER_CONTENT		= 101;
		public const int										DRAW_ORDER_FLOOR		= 100;
		public const int										DRAW_ORDER_WALL			= 1;
		public const int										DRAW_ORDER_PLANE		= -10;
		public const float										DEPTH_UNIT				= 5.0f;
		public const float										MAX_ROOM_SCALE_MARGIN	= 0.3f;
		public const float										MIN_ROOM_SCALE_MARGIN	= 0.2f;
		public const float										MAX_ROOM_SIZE			= 18.0f;
		public const float										FURNITURE_RIDE_UP		= 20.0f;
		public const float										SERIF_DISPLAY_MIN_TIME	= 4.0f;
		public const float										EMOTION_DISPLAY_TIME	= 5.0f;
		/// <summary>
		/// Room extension interval 2 and a limit of 5 avatars.
		/// </summary>
		public const int										ROOM_EXTEND_INTERVAL	= 2;
		public const int										MAX_AVATAR_COUNT		= 5;
		public const string										PLANE_NAME_FLOOR		= "PlaneFloor";
		public const string										PLANE_NAME_LWALL		= "PlaneLWall";
		public const string										PLANE_NAME_RWALL		= "PlaneRWall";
		/// <summary>
		/// String and int forms of the "all categories" filter, "ALL" and 0; keep them paired when
		/// code switches between string and int category keys.
		/// </summary>
		public const string										ITEM_CATEGORY_ALL_STR	= "ALL";	// ALLで区別することが多いので用意
		public const int										ITEM_CATEGORY_ALL_INT	= 0;
		/// <summary>
		/// Asset bundle path formats; "{0}" takes the asset name, so "sofa" gives
		/// "room/sofa.unity3d".
		/// </summary>
		public const string                                     ASSET_PSTH_FORMAT		= "room/{0}.unity3d";
		public const string                                     ASSET_PSTH_FORMAT_ANIMATIONS_AVATAR		= "animations/avatar/{0}.unity3d";
		public const string                                     ASSET_PSTH_FORMAT_ANIMATIONS_ITEM		= "animations/item/{0}.unity3d";
		
		/// <summary>
		/// Thumbnail box centred at (0, 100, 0) with size 520 × 520 and zero depth; THUMBNAIL_SIZE
		/// below is 300 × 300.
		/// </summary>
		public static readonly Bounds							THUMBNAIL_RENDER_BOUNDS	= new Bounds(new Vector3(0.0f, 100.0f, 0.0f), new Vector3(520.0f, 520.0f, 0));
		public static readonly Vector2							THUMBNAIL_SIZE			= new Vector2(300, 300);
		/// <summary>
		/// Cap of 30 items per bulk buy or sell.
		/// </summary>
		public const	int										MAX_ITEM_BUY_AND_SELL = 30;

		/// <summary>
		/// Place label per content type. JOB_OBJECT has no entry, so looking it up throws
		/// KeyNotFoundException; NONE maps to "-".
		/// </summary>
		public static readonly Dictionary<CONTENT_TYPE, string> CONTENT_PLACE_NAMES = new Dictionary<CONTENT_TYPE, string> {
			{CONTENT_TYPE.NONE,				"-"		},
			{CONTENT_TYPE.PLANE_FLOOR,		"床"	},
			{CONTENT_TYPE.PLANE_WALL,		"壁"	},
			{CONTENT_TYPE.ROOM_BACKGROUND,	"背景"	},
			{CONTENT_TYPE.FURNITURE_FLOOR,	"床"	},
			{CONTENT_TYPE.FURNITURE_WALL,	"壁"	},
			{CONTENT_TYPE.FURNITURE_GROUP,	"床"	},
			{CONTENT_TYPE.FURNITURE_BORDER,	"壁"	},
			{CONTENT_TYPE.AVATAR,			"床"	}
		};

		/// <summary>
		/// Balloon icon sprite per type; NONE has no entry.
		/// </summary>
		public static readonly Dictionary<BALLOON_TYPE, string> BALLOON_ICON_SPRITE_NAMES = new Dictionary<BALLOON_TYPE, string> {
			{BALLOON_TYPE.TROUBLED,			"troubled"		},
			{BALLOON_TYPE.EXCLAMATION,		"exclamation"	},
			{BALLOON_TYPE.SILENCE,			"silence"		},
			{BALLOON_TYPE.SWEAT,			"sweat"			},
			{BALLOON_TYPE.QUESTION,			"question"		},
			{BALLOON_TYPE.INSPIRATION,		"inspiration"	},
			{BALLOON_TYPE.GARBAGE,			"garbage"		},
			{BALLOON_TYPE.LOST,				"lost"			},
			{BALLOON_TYPE.DELIVERY,			"delivery"		},
			{BALLOON_TYPE.GOLD,				"gold"			},
			{BALLOON_TYPE.NOTE,				"note"			},
			{BALLOON_TYPE.HEART,			"heart"			},
			{BALLOON_TYPE.STORY,			"story"			},
		};

		public static readonly Dictionary<BALLOON_FORM_TYPE, string> BALLOON_FORM_SPRITE_NAMES = new Dictionary<BALLOON_FORM_TYPE, string> {
			{BALLOON_FORM_TYPE.SQUARE,		"bar_balloon_square"},
			{BALLOON_FORM_TYPE.CIRCLE,		"bar_balloon_circle"}
		};
		
		/// <summary>
		/// Message per purchase block reason. CAN maps to an empty string, so the value can be
		/// shown unconditionally and displays nothing when buying is allowed.
		/// </summary>
		public static readonly Dictionary<ITEM_PURCHASE_LIMIT_TYPE, string> ITEM_PURCHASE_LIMIT_OPTIONS
		= new Dictionary<ITEM_PURCHASE_LIMIT_TYPE, string> {
			{		ITEM_PURCHASE_LIMIT_TYPE.NONE,	"購入できません"},
			{		ITEM_PURCHASE_LIMIT_TYPE.LEVEL,	"レベルが\n足りません"},
			{		ITEM_PURCHASE_LIMIT_TYPE.MAX,	"購入上限です"},
			{		ITEM_PURCHASE_LIMIT_TYPE.MONEY,	"ゴールドが\n足りません"},
			{		ITEM_PURCHASE_LIMIT_TYPE.STONE,	"クリスタル\nが足りません"},
			{		ITEM_PURCHASE_LIMIT_TYPE.SOLDOUT,	"売り切れました"},
			{		ITEM_PURCHASE_LIMIT_TYPE.MAX_BULK,	"まとめて購入\n上限です"},
			{		ITEM_PURCHASE_LIMIT_TYPE.MAX_SALE,	"まとめて売却\n上限です"},
			{		ITEM_PURCHASE_LIMIT_TYPE.MAX_STORAGE, "倉庫上限です"},
			{		ITEM_PURCHASE_LIMIT_TYPE.CAN,	string.Empty},
		};

		/// <summary>
		/// Menu icon per menu item; LEVELUP maps to an empty sprite name.
		/// </summary>
		public static readonly Dictionary<CONTENT_MENU_ITEM_TYPE, string> CONTENT_MENU_ITEM_SPRITE_NAMES = new Dictionary<CONTENT_MENU_ITEM_TYPE, string> {
			{CONTENT_MENU_ITEM_TYPE.MOVE,			"icon_bar_move"				},
			{CONTENT_MENU_ITEM_TYPE.INFORMATION,	"icon_bar_information"		},
			{CONTENT_MENU_ITEM_TYPE.STORAGE,		"icon_bar_storage"			},
			{CONTENT_MENU_ITEM_TYPE.MULTIPLE_STORAGE,		"icon_bar_storage_all"		},
			{CONTENT_MENU_ITEM_TYPE.CANCEL,			"icon_bar_cancel"			},
			{CONTENT_MENU_ITEM_TYPE.ROTATION,		"icon_bar_rotation"			},
			{CONTENT_MENU_ITEM_TYPE.CONFIRM,		"icon_bar_Installation"		},
			{CONTENT_MENU_ITEM_TYPE.LEVELUP,		""							},
			{CONTENT_MENU_ITEM_TYPE.RADIO,			"icon_radio"				},
			{CONTENT_MENU_ITEM_TYPE.SELECT,			"icon_select_all"			},
			{CONTENT_MENU_ITEM_TYPE.SERIAL_CONFIRM,	"icon_bar_Installation_next"},
			{CONTENT_MENU_ITEM_TYPE.ACTION		,	"icon_bar_action"			},
		};

		//	アイテムのサイズ表記
		public static string GetItemSizeText(CONTENT_TYPE contentType, int width, int depth, int height) {
			// Formats a size label by content type. The checks run border, wall, floor in that
			// order, so a type matching more than one takes the first; types matching none return
			// an empty string.
			string text = string.Empty;
			if(RoomUtility.IsFurnitureBorder(contentType)) {
				// Border items show depth under the wall-width label and width under depth.
				// Example: width 2, depth 1, height 3 gives "壁幅1×奥行き2×高さ:3", the only form with a
				// colon after the height label.
				text = string.Format("壁幅{0}×奥行き{1}×高さ:{2}", depth, width, height);
			} else if(RoomUtility.IsFurnitureWall(contentType)) {
				// Wall items show only width and height: width 2, height 3 gives "壁幅2×高さ3".
				text = string.Format("壁幅{0}×高さ{1}", width, height);
			} else if(RoomUtility.IsFurnitureFloor(contentType)) {
				// Floor items: width 2, depth 1, height 3 gives "幅2×奥行き1×高さ3".
				text = string.Format("幅{0}×奥行き{1}×高さ{2}", width, depth, height);
			}
			return text;
		}
		
		//	アイテム購入上限種別
		public enum ITEM_PURCHASE_LIMIT_TYPE {
			/// <summary>
			/// Reasons a shop item cannot be bought, with CAN (9) meaning it can;
			/// ITEM_PURCHASE_LIMIT_OPTIONS has text for each member.
			/// </summary>
			NONE		= 0,
			LEVEL		= 1,
			MONEY		= 2,
			STONE		= 3,
			MAX			= 4,
			SOLDOUT		= 5,
			MAX_BULK	= 6,
			MAX_SALE	= 7,
			MAX_STORAGE = 8,
			CAN			= 9,
		}
		
		public enum CAP_TYPE {
			RANK 		= 1,
		}
		
		//	方向変換タイプ
		public enum DIRECTION_TYPE {
			/// <summary>
			/// Implicit values 0, 1 and 2.
			/// </summary>
			NONE,
			INVERT,																//	反転方向変換
			ROTATE,																//	回転方向変更
		}

		/// <summary>
		/// Indicator kinds 1 to 7.
		/// </summary>
		public enum INDICATOR {
			LEVEL_UP = 1,
			ITEM_DROP = 2,
			NG_ICON	= 3,
			AVATAR_SERIF = 4,
			BALLOON = 5,
			ITEM_COUNT_TEXT = 6,
			CONTENT_CURSOR = 7
		}
		//	コンテンツタイプ
		public enum CONTENT_TYPE {
			/// <summary>
			/// Content ids grouped by hundreds: 1 to 3 planes and background, 100 to 103 furniture,
			/// 200 job objects, 300 avatars.
			/// </summary>
			NONE = 0,
			//	床・壁系
			PLANE_FLOOR = 1,													//	床
			PLANE_WALL = 2,													//	壁
			ROOM_BACKGROUND = 3,
			//	アイテム系
			FURNITURE_FLOOR = 100,												//	床アイテム
			FURNITURE_WALL = 101,												//	壁アイテム
			FURNITURE_GROUP = 102,												//	床グループ
			FURNITURE_BORDER = 103,												//	ボーダー
			//	おしごと
			JOB_OBJECT = 200,
			//	アバター系
			AVATAR = 300,
		}
		
		/// <summary>
		/// Menu item ids 1 to 11, with ACTION at 99.
		/// </summary>
		public enum CONTENT_MENU_ITEM_TYPE {
			MOVE = 1,
			INFORMATION = 2,
			STORAGE = 3,
			MULTIPLE_STORAGE = 4,
			CANCEL = 5,
			ROTATION = 6,
			CONFIRM = 7,
			LEVELUP = 8,
			RADIO = 9,
			SELECT = 10,
			SERIAL_CONFIRM = 11,
			ACTION = 99
		}

		//	履歴タイプ
		public enum HISTOTY_TYPE {
			/// <summary>
			/// History kinds 1 to 4.
			/// </summary>
			STORAGE = 1,
			ENTRY = 2,
			LOCK = 3,
			UNLOCK = 4
		}
		
		//	バルーンタイプ
		public enum BALLOON_TYPE {
			/// <summary>
			/// Balloon kinds; NONE (0) has no sprite.
			/// </summary>
			NONE = 0,
			TROUBLED = 1,
			EXCLAMATION = 2,
			SILENCE = 3,
			SWEAT = 4,
			QUESTION = 5,
			INSPIRATION = 6,
			GARBAGE = 7,
			LOST = 8,
			DELIVERY = 9,
			GOLD = 10,
			NOTE = 11,
			HEART = 12,
			STORY = 13,
		}
		
		//	バルーン型
		public enum BALLOON_FORM_TYPE {
			SQUARE = 1,
			CIRCLE = 2,
		}
		
		/// <summary>
		/// Furniture interaction states 0 to 3.
		/// </summary>
		public enum FURNITURE_STATE {
			WAIT =  0,
			SELECT = 1,
			MOVE =  2,
			ENTRY = 3,
		}
		
		//	乗っかりタイプ
		public enum RIDE_TYPE {
			/// <summary>
			/// Ride flags: BOTH (3) equals SELF (1) | PARTNER (2), so testing a single bit tells
			/// which side is involved.
			/// </summary>
			NONE =      0,
			SELF =      1,
			PARTNER =   2,
			BOTH =      3,
		}
		
		//	訪問種別
		public enum VISIT_TYPE {
			/// <summary>
			/// Visit source: 0 follower, 1 random.
			/// </summary>
			FOLLOWER = 0,
			RANDOM = 1
		}
		
		//	プリセット設定
		public enum PRESET_SELECT_MODE {
			/// <summary>
			/// Preset mode: 0 save, 1 load.
			/// </summary>
			SAVE = 0,
			LOAD = 1,
		}
		
		public enum SKILL_TYPE {
			SALE = 1,
		}
		
		//	ショップ情報商品販売期限テーブル
		public enum ROOM_SHOP_SALE_TYPE {
			PERIOD = 1,// 期間
			WEEK = 2,// 週
			ORDER = 3,
		}

		// ショップ情報種別
		public enum SHOP_SALE_TYPE {
			/// <summary>
			/// Shop sale kinds 0 to 3.
			/// </summary>
			NONE = 0,		// なし
			SEASON = 1,			// シーズン
			DAY_OF_WEEK = 2,	// 曜日
			LIMIT_COUNT = 3,	// 期間限定カウント
		}
	}
	
	//
	//	画面遷移関連設定
	public class SCENE {
		/// <summary>
		/// Scene name per SCENE.TYPE; every TYPE member has an entry.
		/// </summary>
		public static IDictionary<TYPE, string> NAME = new Dictionary<TYPE, string>(){
			{TYPE.MAIN,					"Main"					},
			{TYPE.OTO_GAME,				"OtoGame"				},
			{TYPE.OTO_GAME_EDIT,		"OtoGame_Edit"			},
			{TYPE.OTO_TUTORIAL,			"OtoTutorial"			},
			{TYPE.OTO_DEBUG_PLAY,		"DebugToolPlayMusic_phone"},
		};

		/// <summary>
		/// Implicit values 0 to 4 in declaration order, so inserting a member shifts every one
		/// after it.
		/// </summary>
		public enum TYPE {
			MAIN = 0,		// メイン
			OTO_GAME,
			OTO_GAME_EDIT,
			OTO_TUTORIAL,
			OTO_DEBUG_PLAY,
		}
	}

	//
	//	初回起動・復帰起動で表示するトップページ
	//
	public static class START {
		/// <summary>
		/// Builds a new HomePageDisplayOption on every read; nothing is cached.
		/// </summary>
		public static PageDisplayOption PAGE {
			get {
				return new HomePageDisplayOption();
			}
		}
		
		//	上記ページの初期バックグラウンドパネル
		public static PanelDisplayOption PANEL {
			get {
				// Reads PAGE, so each call creates another page option just to take its
				// firstPnlDispOpt.
				return PAGE.firstPnlDispOpt;
			}
		}
	}

	/// <summary>
	/// Shared colors, each built once by Util.ConvertColor from 0–255 channel values. The fourth
	/// argument is 255 for most, 128 for halfBlack and 0 for clear and NoneColor.
	/// </summary>
	public class COLOR {
		public static readonly Color white					= Util.ConvertColor(255,	255,	255,	255.0f);
		public static readonly Color black					= Util.ConvertColor(0,	0,	0,	255.0f);
		public static readonly Color gray					= Util.ConvertColor(35,	35,	35,	255.0f);
		public static readonly Color red						= Util.ConvertColor(255,	0,	0,	255.0f);
		public static readonly Color green					= Util.ConvertColor(0,	255,	0,	255.0f);
		public static readonly Color blue					= Util.ConvertColor(0,	0,	255,	255.0f);
		public static readonly Color yellow					= Util.ConvertColor(255,	255,	0,	255.0f);
		public static readonly Color orange					= Util.ConvertColor(231, 143,	0,	255.0f);
		public static readonly Color halfBlack				= Util.ConvertColor(0,	0,	0,	128.0f);
		public static readonly Color clear					= Util.ConvertColor(255,	255,	255,	0.0f);
		public static readonly Color NoneColor				= Util.ConvertColor(0,	0,	0,	0.0f);
		
		//	背景色
		public static readonly Color cockPriGreen					= Util.ConvertColor(69, 197, 210, 255.0f);
		/// <summary>
		/// Background colors.
		/// </summary>
		public static readonly Color backgroundGreen				= Util.ConvertColor(77, 186, 186, 255.0f);
		
		//	共通的なカラー
		public static readonly Color attrSweet						= Util.ConvertColor(255, 82, 177, 255.0f);
		/// <summary>
		/// Attribute colors used by COMMON.ATTRIBUTE_COLORS for SWEET, BITTER and FRESH; they
		/// differ slightly from the customer colors further down.
		/// </summary>
		public static readonly Color attrBitter						= Util.ConvertColor(0, 152, 255, 255.0f);
		public static readonly Color attrFresh						= Util.ConvertColor(255, 194, 0, 255.0f);
		
		public static readonly Color emphasisRed					= Util.ConvertColor(255, 40, 66, 255.0f);
		
		//	文字色
		public static readonly Color textBlack						= Util.ConvertColor(35, 35, 35, 255.0f);
		public static readonly Color textGray						= Util.ConvertColor(160, 160, 160, 255.0f);
		
		public static readonly Color dropDownBright					= Util.ConvertColor(255, 255, 255, 51.0f);
		
		public static readonly Color btnInActive						= Util.ConvertColor(178, 178, 178, 255.0f);

		public static readonly Color staminaCountStop					= Util.ConvertColor(255, 190, 0, 255.0f);

		/// <summary>
		/// Customer colors per attribute; allAttrCustomerColor also serves as the ALL color in
		/// COMMON.ATTRIBUTE_COLORS.
		/// </summary>
		public static readonly Color sweetAttrCustomerColor			= Util.ConvertColor(255, 95, 176, 255.0f);
		public static readonly Color bitterAttrCustomerColor		= Util.ConvertColor(0, 155, 255, 255.0f);
		public static readonly Color freshAttrCustomerColor			= Util.ConvertColor(255, 192, 0, 255.0f);
		public static readonly Color allAttrCustomerColor			= Util.ConvertColor(103, 204, 125, 255.0f);
			
		/// <summary>
		/// The order sweet, bitter, fresh, all matches COMMON.ATTRIBUTE values 1 to 4, so the index
		/// is the attribute minus one (BITTER 2 gives index 1). Static initializers run in text
		/// order, so this line must stay below the four colors it reads or the array would hold
		/// default all-zero colors.
		/// </summary>
		public static readonly Color[]	customerAttrColors			= { sweetAttrCustomerColor, bitterAttrCustomerColor, freshAttrCustomerColor, allAttrCustomerColor };

		/// <summary>
		/// Gauge and title colors stepped by the percent left: 100, 80 and 20.
		/// </summary>
		public static readonly Color colorDefault 					= Util.ConvertColor(65, 108, 223, 255.0f);
		public static readonly Color colorGauge100percentLeft		= Util.ConvertColor(0, 255, 0, 255.0f);
		public static readonly Color colorGauge80percentLeft		= Util.ConvertColor(255, 230, 0, 255.0f);
		public static readonly Color colorGauge20percentLeft		= Util.ConvertColor(255, 80, 0, 255.0f);
		public static readonly Color colorTitle100percentLeft		= Util.ConvertColor(82, 145, 2, 255.0f);
		public static readonly Color colorTitle80percentLeft		= Util.ConvertColor(185, 163, 0, 255.0f);
		public static readonly Color colorTitle20percentLeft		= Util.ConvertColor(185, 0, 0, 255.0f);
		public static readonly Color colorMiss						= Util.ConvertColor(183, 0, 0, 255.0f);
		
		public static readonly Color achievedGaugeNotFullTop		= Util.ConvertColor(90, 206, 212, 255.0f);
		public static readonly Color achievedGaugeNotFullBottom		= Util.ConvertColor(56, 155, 178, 255.0f);
		public static readonly Color achievedGaugeFullTop			= Util.ConvertColor(255, 149, 0, 255.0f);
		public static readonly Color achievedGaugeFullBottom		= Util.ConvertColor(255, 109, 0, 255.0f);
	}

	/// <summary>
	/// Resource folders, encryption types, local temp paths and file name formats.
	/// </summary>
	public class FILE {
		/// <summary>
		/// Resource types that can be AES-coded. Types absent here, such as DB and the CRI_* types,
		/// resolve to CODE_TYPE.NONE in GetResourceCodeType.
		/// </summary>
		public static IDictionary<RESOURCE_TYPE, CODE_TYPE>	RESOURCE_CODE_TYPE
		= new Dictionary<RESOURCE_TYPE, CODE_TYPE>{
			{RESOURCE_TYPE.MASTER,			CODE_TYPE.AES},
			{RESOURCE_TYPE.IMAGE,			CODE_TYPE.AES},
			{RESOURCE_TYPE.MUSIC_JSON,		CODE_TYPE.AES},
			{RESOURCE_TYPE.MUSIC_CLIP,		CODE_TYPE.AES},
			{RESOURCE_TYPE.UNITY_ASSET,		CODE_TYPE.AES},
		};

		/// <summary>
		/// Temp count limits for three resource types; other types have no entry.
		/// </summary>
		public static IDictionary<RESOURCE_TYPE, int>		RESOURCE_TEMP_COUNT
		= new Dictionary<RESOURCE_TYPE, int>{
			{RESOURCE_TYPE.IMAGE,			30},
			{RESOURCE_TYPE.CRI_CPK,			30},
			{RESOURCE_TYPE.CRI_ACF,			30},
		};

		/// <summary>
		/// Folder prefix per resource type; every current RESOURCE_TYPE member has one, so
		/// GetFilePath does not fail on the lookup. MASTER maps to the same route text as
		/// API.MASTER instead of a folder, and UNITY_ASSET is fixed to the Android folder.
		/// </summary>
		public static IDictionary<RESOURCE_TYPE, string>	RESOURCE_DIRS
		= new Dictionary<RESOURCE_TYPE, string> {
			{RESOURCE_TYPE.MASTER,		"util/get_master_new"},
			{RESOURCE_TYPE.DB,			"db/"},
			{RESOURCE_TYPE.IMAGE,		"image/"},
			{RESOURCE_TYPE.UNITY_ASSET,	"asset/android/"},
			{RESOURCE_TYPE.ATLAS_ZIP,	"atlas_zip/"},
			{RESOURCE_TYPE.CRI_CPK,	"cri_cpk/"},
			{RESOURCE_TYPE.CRI_ACF,	"cri_acf/"},
			{RESOURCE_TYPE.CRI_ACB,	"cri_acb/"},
			{RESOURCE_TYPE.CRI_USM,	"cri_usm/"},
			{RESOURCE_TYPE.MUSIC_JSON,	"music_json/"},
			{RESOURCE_TYPE.MUSIC_CLIP,	"music_clip/"},
		};
		
		/// <summary>
		/// Cache of the temp root; null means not yet computed or cleared by ResetTempPath.
		/// </summary>
		private static string _TEMP_PATH	= null;
		public static string TEMP_PATH {
			get {
				if(_TEMP_PATH != null)
					return _TEMP_PATH;
				// The result ends with "/", which GetMasterRootPath relies on when it appends
				// "mst/" by plain concatenation; a persistent path P gives "P/AppTemp/".
				string temp		= @"/AppTemp/";
				_TEMP_PATH = Application.persistentDataPath + temp;
				return _TEMP_PATH;
			}
		}

		/// <summary>
		/// Called from ACCESS.ResetServerPathSetting; the next TEMP_PATH read rebuilds the value.
		/// </summary>
		public static void ResetTempPath() {
			_TEMP_PATH	= null;
		}
		
		/// <summary>
		/// Computed on each read from Application.streamingAssetsPath with "/data" appended.
		/// </summary>
		public static string STREAMING_ASSET_PATH {
			get {
				return Application.streamingAssetsPath + "/data";
			}
		}

		/// <summary>
		/// Example: IMAGE gives AES on PRODUCT (encrypted) but NONE on CUSTOM, where
		/// isResourceEncrypted is false; DB gives NONE on both.
		/// </summary>
		public static CODE_TYPE GetResourceCodeType(RESOURCE_TYPE resourceType) {
			if( DEFINE_APP.ACCESS.serverPathSetting.isResourceEncrypted
				&& RESOURCE_CODE_TYPE.ContainsKey(resourceType)
			) {
				return RESOURCE_CODE_TYPE[resourceType];
			} else {
				return CODE_TYPE.NONE;
			}
		}
	
		public static string GetTempPath(RESOURCE_TYPE resourceType, string fileName) {
			// Local path for a downloaded file: TEMP_PATH combined with the hashed relative path,
			// so temp names differ from server names wherever HashFilename changes them.
			return System.IO.Path.Combine(TEMP_PATH, DEFINE_APP.FILE.GetFilePath(resourceType, fileName, true));
		}
		public static string GetFilePath(RESOURCE_TYPE resourceType, string fileName, bool isHash) {
			// Path.Combine joins folder and name: IMAGE with "a.png" gives "image/a.png". If
			// fileName is rooted, Path.Combine returns fileName alone and drops the folder.
			string path		= System.IO.Path.Combine(RESOURCE_DIRS[resourceType], fileName);
			if(isHash) {
				// Hashing covers the whole relative path, folder included, not the name alone.
				path		= AppMgrs.file.HashFilename(path, false);
			}
			return path;
		}
		/// <summary>
		/// DB files go through the same folder logic with "db/".
		/// </summary>
		public static string GetFilePathDb(string dbName, bool isHash) {
			return GetFilePath(RESOURCE_TYPE.DB, dbName, isHash);
		}
		
		/// <summary>
		/// The single ACF file name comes from FILE_NAME.CRI_ACF.
		/// </summary>
		public static string GetTempPathCriAcf() {
			return GetTempPath(RESOURCE_TYPE.CRI_ACF, FILE_NAME.CRI_ACF);
		}
		public static string GetTempPathCriAcb(string fileName) {
			return GetTempPath(RESOURCE_TYPE.CRI_ACB, fileName);
		}
		public static string GetTempPathCriCpk(string fileName) {
			return GetTempPath(RESOURCE_TYPE.CRI_CPK, fileName);
		}
		
		public static string GetTempPathDb(string fileName) {
			return GetTempPath(RESOURCE_TYPE.DB, fileName);
		}

		// 指定したテーブル名のマスターのパスを返す
		public static string GetMasterPath(string tableName) {
			// Environments that read masters as files store them with ".json" added, while API
			// environments use the bare table name. Example: "m_chara" becomes "m_chara.json" on
			// PRODUCT and stays "m_chara" on CUSTOM.
			if(!DEFINE_APP.ACCESS.serverPathSetting.isResourceMasterAPI) {
				return tableName + ".json";
			} else {
				return tableName;
			}
		}
		
		public static string GetMasterRootPath(string tableName) {
			// 鯖にはjsonの拡張子をつけて設置している
			if(!DEFINE_APP.ACCESS.serverPathSetting.isResourceMasterAPI) {
				// Adds "mst/" under TEMP_PATH plus the ".json" from GetMasterPath: "m_chara" gives
				// TEMP_PATH + "mst/m_chara.json".
				return TEMP_PATH + "mst/" + GetMasterPath(tableName);
			} else {
				// API environments keep the bare name: TEMP_PATH + "mst/m_chara".
				return TEMP_PATH + "mst/" + tableName;
			}
		}

		//	アイテムアトラスのスプライト名
		public static string GetItemAtlasSpriteName(int itemType, int itemId = 0) {
			// Currency-like types share one sprite each, so their itemId is forced to 0.
			if(itemType == (int)ITEM_TYPE.GAME_COIN || itemType == (int)ITEM_TYPE.PAID_COIN || itemType == (int)ITEM_TYPE.FREE_PAID_COIN || itemType == (int)ITEM_TYPE.GACHA_PT) {
				itemId = 0;
			}
			// Free and paid coins share the paid-coin sprite. Example: FREE_PAID_COIN (2) with id
			// 5 becomes type 1, id 0, giving "item_1_0"; CARD (5) with id 7 gives "item_5_7".
			if(itemType == (int)ITEM_TYPE.FREE_PAID_COIN) {
				itemType = (int)ITEM_TYPE.PAID_COIN;
			}
			return string.Format(FORMAT_ITEM_ATLAS_NAME, itemType, itemId);
		}

		/// <summary>
		/// D4 pads to at least four digits: 7 gives "music_0007.mp3", while 12345 stays five
		/// digits.
		/// </summary>
		public static string FORMAT_AUDIO_NAME							= "music_{0:D4}.mp3";
		public static string FORMAT_SHORT_AUDIO_NAME					= "short_music_{0:D4}.mp3";
		/// <summary>
		/// Score file per music id plus a two-digit second number: (7, 3) gives
		/// "music_score_0007_03.json".
		/// </summary>
		public static string FORMAT_MUSIC_SCORE_NAME					= "music_score_{0:D4}_{1:D2}.json";

		public static string FORMAT_ASSET_ACTOR		= "actor/{0:D4}.unity3d";

		/// <summary>
		/// Login bonus path without extension: 12 gives "login_bonus/login_bonus_0012".
		/// </summary>
		public const string ASSET_LOGIN_BONUS_FORMAT = "login_bonus/login_bonus_{0:D4}";

		/// <summary>
		/// Patterns are anchored at both ends and include the "cri_acb/" or "cri_usm/" prefix. They
		/// therefore match the unhashed relative paths that GetFilePath builds, such as
		/// "cri_acb/VOICE_0001.acb", not bare or hashed names.
		/// </summary>
		public static Regex REGEX_ACB_VOICE			= new Regex("^cri_acb/VOICE_\\d{4}.acb$");
		public static Regex REGEX_ACB_ADVSE			= new Regex("^cri_acb/ADVSE_\\d{2}.acb$");
		public static string FORMAT_MOVIE_NAME		= "music_movie_{0:D4}.usm";
		public static Regex REGEX_MUSIC_MOVIE		= new Regex("^cri_usm/music_movie_\\d{4}.usm$");

		/// <summary>
		/// Image path format per IMAGE_TYPE. The ITEM_* 700s and CHARA_ICON_S have no entry, so
		/// lookups for them throw, and NONE maps to a label, not a format. Example: CARD_ICON with
		/// 100123 and 2 gives "card/card_100123_2_icon.png"; EPISODE_STILL_MAIN with 3 and 5 gives
		/// "episode/still/main/main_000305.png".
		/// </summary>
		public static IDictionary<IMAGE_TYPE, string>	FORMAT_IMAGE_NAMES
		= new Dictionary<IMAGE_TYPE, string> {
			{IMAGE_TYPE.NONE,							"指定なし"},
			{IMAGE_TYPE.CHARA,							"Images/Chara/chara_{0:D4}_s.png"},
			{IMAGE_TYPE.CHARA_NAME,						"chara/chara_{0:D3}_nameplate.png"},
			{IMAGE_TYPE.CHARA_STAND,					"chara/chara_{0:D3}_stand.png"},
			{IMAGE_TYPE.CHARA_S,						"chara/chara_{0:D3}_panel.png"},
			{IMAGE_TYPE.CHARA_PHRASE,					"chara/chara_{0:D3}_phrase.png"},
			{IMAGE_TYPE.CHARA_COCKTAIL,					"chara/chara_{0:D3}_cocktail.png"},
			{IMAGE_TYPE.CHARA_ADV_ICON,					"chara/chara_{0:D3}_icon.png"},
			{IMAGE_TYPE.CHARA_LOADING,					"loading/chara/loading_chara_{0:D3}.png"},
			{IMAGE_TYPE.CARD_ICON,						"card/card_{0:D6}_{1:D1}_icon.png"},
			{IMAGE_TYPE.CARD_DECK,						"card/card_{0:D6}_{1:D1}_deck.png"},
			{IMAGE_TYPE.CARD_S,							"card/card_{0:D6}_{1:D1}_s.png"},
			{IMAGE_TYPE.CARD_L,							"card/card_{0:D6}_{1:D1}_l.png"},
			{IMAGE_TYPE.CARD_STILL,						"card/card_{0:D6}_{1:D1}_still.png"},
			{IMAGE_TYPE.CARD_STAND,						"card/card_{0:D6}_{1:D1}_stand.png"},
			{IMAGE_TYPE.CARD_VOICETEXT,					"card/card_{0}_voice_text.png"},
			{IMAGE_TYPE.CARD_VOICETEXT_SUB,				"card/card_{0}_voice_text_sub.png"},
			{IMAGE_TYPE.CARD_BG_N,						"card/card_bg_1_{0:D2}.png"},
			{IMAGE_TYPE.CARD_BG_R,						"card/card_bg_2_{0:D2}.png"},
			{IMAGE_TYPE.CARD_BG_SR,						"card/card_bg_3_{0:D2}.png"},
			{IMAGE_TYPE.GACHA_BACKGROUND,				"gacha/gacha_bg_{0:D4}.png"},
			{IMAGE_TYPE.CHARA_NAME_GACHA,				"chara/chara_{0:D3}_name_gacha.png"},
			{IMAGE_TYPE.MINIGAME_LOGO,					"minigame/logo/minigame_logo_{0}.png"},
			{IMAGE_TYPE.MINIGAME_DESCRIPTION,			"minigame/description/minigame_description_{0}_{1}.png"},
			{IMAGE_TYPE.STORY_ACTOR_CHARACTER,			"actor/{0:D6}/actor_base_{1:D2}.png"},
			{IMAGE_TYPE.STORY_ACTOR_CHARA_FACE,			"Images/Pages/Story/AssetBundle/story_actor_chara_face_{0}.png"},
			{IMAGE_TYPE.ROOM_SHOPSELECT_DATAVIEW,		"room/shop_select/room_shop_{0:D3}.png"},
			{IMAGE_TYPE.ROOM_SHOPSELECT_MODELROOM,		"room/shop_select/room_shopselect_modelroom_{0}.png"},
			{IMAGE_TYPE.ROOM_ITEM_THUMBNAIL,			"room/thumbnail/{0}.png"},
			{IMAGE_TYPE.ROOM_AVATAR_THUMBNAIL,			"avatar/thumbnail/{0:D3}_{1:D3}.png"},
			{IMAGE_TYPE.ROOM_JOB_OBJECT,				"room/job_object/{0}.png"},
			{IMAGE_TYPE.ROOM_SIZE,						"room/extend/room_size_{0}x{1}.png"},
			{IMAGE_TYPE.ROOM_SIZE_EXTEND,				"room/extend/room_size_extend_{0}x{1}.png"},
			{IMAGE_TYPE.ROOM_TUTORIAL_DEFAULT_SET,		"room/tutorial/{0}.png"},
			{IMAGE_TYPE.RECEPTION_CUSTOMER_STAND,		"reception/reception_customer_{0}_{1}_stand.png"},
			{IMAGE_TYPE.RECEPTION_CUSTOMER_THUMBNAIL,	"reception/reception_customer_{0}_{1}_thumbnail.png"},
			{IMAGE_TYPE.EPISODE_MAIN_CHAPTER,			"episode/main/chapter_{0:D4}.png"},
			{IMAGE_TYPE.EPISODE_CHARA,					"chara/chara_{0:D3}_stand.png"},
			{IMAGE_TYPE.EPISODE_CHARA_SELECT,			"chara/chara_{0:D3}_panel_long.png"},
			{IMAGE_TYPE.EPISODE_CHARA_NAME,				"chara/chara_{0:D3}_nameplate.png"},
			{IMAGE_TYPE.EPISODE_EVENT,					"episode/event/event_{0:D4}.png"},
			{IMAGE_TYPE.EPISODE_STILL_MAIN,				"episode/still/main/main_{0:D4}{1:D2}.png"},
			{IMAGE_TYPE.EPISODE_STILL_MAIN_SELECT,		"episode/still/main/main_{0:D4}{1:D2}_s.png"},
			{IMAGE_TYPE.EPISODE_STILL_CHARA,			"episode/still/chara/chara_{0:D3}{1:D2}.png"},
			{IMAGE_TYPE.EPISODE_STILL_CHARA_SELECT,		"episode/still/chara/chara_{0:D3}{1:D2}_s.png"},
			{IMAGE_TYPE.EPISODE_STILL_EVENT,			"episode/still/event/event_{0:D4}_{1:D4}.png"},
			{IMAGE_TYPE.EPISODE_STILL_EVENT_SELECT,		"episode/still/event/event_{0:D4}_{1:D4}_select.png"},
			{IMAGE_TYPE.PROFILE_PLATE,					"user/room_plate_{0:D4}.png"},
		};

		/// <summary>
		/// Same text as ATLAS.COMMON.ITEM_ICON; GetItemAtlasSpriteName fills it with type and then
		/// id.
		/// </summary>
		public const string FORMAT_ITEM_ATLAS_NAME = "item_{0}_{1}";

		/// <summary>
		/// Fixed file names; MUST_FILES below lists the unhashed relative paths of five banks.
		/// </summary>
		public static class FILE_NAME {
			public const string DB_USER					= "user.db";
			public const string DB_LOCAL				= "local.db";
			public const string DB_MASTER				= "master.db";
			public const string DB_SYSINFO				= "system.db";
			public const string DB_RESOURCE				= "resource.db";

			/// <summary>
			/// Ten movie names numbered 01 to 10.
			/// </summary>
			public static string[] CRI_USM_MAIN =  new string[]{
				"making_love_01.usm",
				"making_love_02.usm",
				"making_love_03.usm",
				"making_love_04.usm",
				"making_love_05.usm",
				"making_love_06.usm",
				"making_love_07.usm",
				"making_love_08.usm",
				"making_love_09.usm",
				"making_love_10.usm"
			};

			public const string CRI_ACF					= "kakupuri.acf";
			public const string CRI_ACB_PRESET			= "preset.acb";
			public const string CRI_ACB_SE_PRESET		= "se_preset.acb";
			public const string CRI_ACB_SE				= "se_main.acb";
			public const string CRI_ACB_BGM				= "bgm_main.acb";
			public const string CRI_ACB_VOICE_SYS1		= "v_sys_01.acb";
			public const string CRI_ACB_VOICE_SYS2		= "v_sys_02.acb";

			public static string[] CRI_ACB_PRESETS		= new string[]{CRI_ACB_PRESET, CRI_ACB_SE_PRESET}; //起動時にacfに登録するプリセットAcb
			public const string CRI_ACB_SPLASH_VOICE	= "v_splash.acb";
			public const string CRI_ACB_MAINTENANCE_VOICE	= "v_maintenance.acb";
			public const string CRI_ACB_BGM_GACHA		= "bgm_making_love.acb";
			public const string CRI_ACB_SE_GACHA		= "se_gacha.acb";
			public const string CRE_ACB_SE_GM			= "se_minigame.acb";
			public const string CRI_ACB_VOICE_LOGIN_BONUS	= "v_login_bonus.acb";
			public const string CRI_USM_LOGIN_BONUS			= "loginbonus_particl.usm";
			/// <summary>
			/// Built during type initialization by GetFilePath with hashing off, giving entries
			/// such as "cri_acb/se_preset.acb", with true as the third argument for all five.
			/// Reading RESOURCE_DIRS here makes FILE's static fields initialize first.
			/// </summary>
			public static readonly List<ResourceFileData>	MUST_FILES
			= new List<ResourceFileData> {
				new ResourceFileData(RESOURCE_TYPE.CRI_ACB, GetFilePath(RESOURCE_TYPE.CRI_ACB, CRI_ACB_SE_PRESET, false)	, true),
				new ResourceFileData(RESOURCE_TYPE.CRI_ACB, GetFilePath(RESOURCE_TYPE.CRI_ACB, CRI_ACB_SE, false)			, true),
				new ResourceFileData(RESOURCE_TYPE.CRI_ACB, GetFilePath(RESOURCE_TYPE.CRI_ACB, CRI_ACB_BGM, false)			, true),
				new ResourceFileData(RESOURCE_TYPE.CRI_ACB, GetFilePath(RESOURCE_TYPE.CRI_ACB, CRI_ACB_VOICE_SYS1, false)	, true),
				new ResourceFileData(RESOURCE_TYPE.CRI_ACB, GetFilePath(RESOURCE_TYPE.CRI_ACB, CRI_ACB_VOICE_SYS2, false)	, true)
			};
		}

		public static class ASSET_BUNDLE_DIR {
			public const string LOGIN_BONUS = "login_bonus/";
			public const string GACHA = "login_bonus/";
		}

		/// <summary>
		/// Image folder prefixes, each ending in "/".
		/// </summary>
		public static class IMAGE_DIR {
			public const string EXPLAIN			= "explain/";
			public const string LOADING_MANGA	= "loading/manga/";
			public const string GACHA			= "gacha/";
			public const string LOGIN_BONUS_BG	= "login_bonus/bg/";
			public const string JOB_OBJECT		= "room/job_object/";
		}

		/// <summary>
		/// Image kinds grouped by hundreds: 1 to 30 general, 100s characters, 200s cards, 500s
		/// reception, 600s gacha, 700s items; value 14 is not used.
		/// </summary>
		public enum IMAGE_TYPE {
			NONE,
			CHARA		= 1,
			
			MINIGAME_LOGO = 2,								// ミニゲームロゴ
			MINIGAME_DESCRIPTION = 3,						// ミニゲーム概要
			
			STORY_ACTOR_CHARACTER = 4,
			STORY_ACTOR_CHARA_FACE = 5,

			ROOM_SHOPSELECT_DATAVIEW = 6,					// インテリアショップ選択のデータビュー画像
			ROOM_SHOPSELECT_MODELROOM = 7,	                // インテリアショップ選択のモデルルーム画像

			ROOM_ITEM_THUMBNAIL = 8,	                    // インテリアのアイテムサムネイル

			EPISODE_MAIN_CHAPTER = 9,
			EPISODE_CHARA = 10,
			EPISODE_CHARA_SELECT = 11,
			EPISODE_CHARA_NAME = 12,
			EPISODE_EVENT = 13,
			EPISODE_STILL_MAIN = 15,
			EPISODE_STILL_MAIN_SELECT = 16,
			EPISODE_STILL_CHARA = 17,
			EPISODE_STILL_CHARA_SELECT = 18,
			EPISODE_STILL_EVENT = 		    19,
			EPISODE_STILL_EVENT_SELECT = 	20,

			ROOM_AVATAR_THUMBNAIL = 21,						// アバターアイテム サムネイル
			ROOM_JOB_OBJECT = 22,							// おしごとオブジェクト
			ROOM_SIZE = 23,
			ROOM_SIZE_EXTEND = 24,
			ROOM_TUTORIAL_DEFAULT_SET = 25,					// チュートリアルのデフォルトセット

			PROFILE_PLATE = 30,

			CHARA_ICON_S = 100,
			CHARA_STAND = 102,
			CHARA_S = 103,
			CHARA_NAME = 104,
			CHARA_PHRASE = 105,
			CHARA_COCKTAIL = 107,
			CHARA_LOADING = 108,
			CHARA_ADV_ICON = 110,

			CARD_ICON = 201,
			CARD_DECK = 202,
			CARD_S = 203,
			CARD_L = 204,
			CARD_STILL = 205,
			CARD_STAND = 206,
			CARD_BG_N = 207,
			CARD_BG_R = 208,
			CARD_BG_SR = 209,
			CARD_VOICETEXT = 210,
			CARD_VOICETEXT_SUB = 211,

			RECEPTION_CUSTOMER_STAND = 501,
			RECEPTION_CUSTOMER_THUMBNAIL = 502,

			GACHA_BACKGROUND = 601,
			CHARA_NAME_GACHA = 602,

			ITEM_S = 700,
			ITEM_L = 701,
			ITEM_AROUSAL = 702,
			ITEM_MELODYSTAR = 703,
			ITEM_GACHA_PT = 704,
			ITEM_GAME_COIN = 705,
			ITEM_GACHA_TICKET = 706,
			ITEM_EVENT_POINT = 707,
			ITEM_EVENT_CONSUME_POINT = 708,
			ITEM_ASSIST_ON = 709,
			ITEM_ASSIST_OFF = 710,
			ITEM_ASSIST_TYPE = 711,
			TITLE_ASSIST_TYPE = 712,
		}

		/// <summary>
		/// Resource type ids are not in declaration order; Enum.GetValues lists them by value, so
		/// MASTER (80) comes last.
		/// </summary>
		public enum RESOURCE_TYPE {
			MASTER = 80,
			DB = 10,
			IMAGE = 20,
			UNITY_ASSET = 30,
			ATLAS_ZIP = 40,
			CRI_CPK = 50,
			CRI_ACF = 51,
			CRI_ACB = 52,
			CRI_USM = 53,
			MUSIC_JSON = 60,
			MUSIC_CLIP = 70,
		}
		/// <summary>
		/// Coding kinds: NONE for data used as-is, AES for encrypted data.
		/// </summary>
		public enum CODE_TYPE {
			NONE = 0,
			AES = 1,
		}

		/// <summary>
		/// Folder names skipped when the cache is cleared.
		/// </summary>
		public static string[] DELETE_CACHE_IGNORE_DIR = new string[] { "debug", "user_temp", "db" };


		//
		//	Image文字列にして扱う項目のまとめ
		//
		public class ATLAS {
			/// <summary>
			/// Atlas sprite names; entries containing "{0}" or "{0}_{1}" are formats to fill with
			/// string.Format.
			/// </summary>
			public class COMMON {
				//  ボタン画像
				public static readonly string COMMON_BUTTON_BLUE = "common_button_blue";
				public static readonly string COMMON_BUTTON_GRAY = "common_button_gray";
				public static readonly string COMMON_BUTTON_WHITE = "common_button_white";
				public static readonly string COMMON_BUTTON_RED = "common_button_red";
				public static readonly string COMMON_CHECKBOX_BLUE = "common_checkbox_red";
				public static readonly string COMMON_CHECKBOX_GRAY = "common_checkbox_gray";

				//	アイテムのアイコン
				public static readonly string ITEM_ICON = "item_{0}_{1}";

				public static readonly string COMMON_TAB_OFF = "common_tab_off";
				public static readonly string COMMON_TAB_ON = "common_tab_on";

				public static readonly string UNLOCK_ICON_ON = "list_icon_play";
				/// <summary>
				/// Locked icon name format taking one argument.
				/// </summary>
				public static readonly string UNLOCK_ICON_OFF = "list_icon_{0}";

				public static readonly string ATTRIBUTE_ICON = "attribute_{0}";

				public static readonly string BUTTON_SWITCH_ON = "common_button_switching_on";
				public static readonly string BUTTON_SWITCH_OFF = "common_button_switching_off";

				public static readonly string TAB_ON = "common_difficulty_tab_on";
				public static readonly string TAB_OFF = "common_difficulty_tab_off";

				/// <summary>
				/// Rarity star format taking two arguments.
				/// </summary>
				public static readonly string RARITY_STAR = "rarity_star_{0}_{1}";
			}
		}
	}
	
	/// <summary>
	/// Screen orientation switch and content size limits.
	/// </summary>
	public static class SCREEN {
		/// <summary>
		/// Being false, it makes CONTENT_MIN and CONTENT_MAX return the horizontal sizes 960 × 640
		/// and 1140 × 720.
		/// </summary>
		public static readonly bool	IS_VERTICAL											= false;
		
		public static Vector2		CONTENT_MIN										{get{return IS_VERTICAL ? CONTENT_VERTICAL_MIN : CONTENT_HORIZONTAL_MIN;}}
		public static Vector2		CONTENT_MAX										{get{return IS_VERTICAL ? CONTENT_VERTICAL_MAX : CONTENT_HORIZONTAL_MAX;}}

		/// <summary>
		/// The vertical minimum is the horizontal one with width and height swapped, but the
		/// maximum pairs do not mirror (720 × 1136 against 1140 × 720).
		/// </summary>
		static Vector2				CONTENT_VERTICAL_MIN							= new Vector2(640, 960);
		static Vector2				CONTENT_VERTICAL_MAX							= new Vector2(720, 1136);
		static Vector2				CONTENT_HORIZONTAL_MIN							= new Vector2(960, 640);
		static Vector2				CONTENT_HORIZONTAL_MAX							= new Vector2(1140, 720);
		/// <summary>
		/// Reference size 1136 × 640, held as a mutable static.
		/// </summary>
		public static Vector2		IPHONE5_SCREEN_SIZE							= new Vector2(1136, 640);
	}

	//
	//	VOICE用固定設定
	public class VOICE {
		/// <summary>
		/// Implicit numbering: NONE 0 to AROUSAL 4, HOME_SCREEN_R 100 up to HOME_TOUCH_BODY 108,
		/// LIVE_MENU 200 up to LIVE_RESULT_C 206. Inserting a member shifts those after it in its
		/// block.
		/// </summary>
		public enum PLAY_TYPE {
			NONE,
			LOGIN_BOUNS,
			POWER_UP,
			OVER_LIMIT,
			AROUSAL,
			
			HOME_SCREEN_R	= 100,
			HOME_SCREEN_SR,
			HOME_MORMING,
			HOME_AFTERMOON,
			HOME_NIGHT,
			HOME_TOUCH,
			HOME_TOUCH_HEAD,
			HOME_TOUCH_CHEST,
			HOME_TOUCH_BODY,
			LIVE_MENU		= 200,
			LIVE_START,
			LIVE_RESULT_SS,
			LIVE_RESULT_S,
			LIVE_RESULT_A,
			LIVE_RESULT_B,
			LIVE_RESULT_C,
		}

		/// <summary>
		/// Groups that key VOICE_ACB_FILE_NAME_FORMAT, implicitly numbered 0 to 5.
		/// </summary>
		public enum PLAY_TYPE_ELEMENT {
			NONE,
			LOGIN_BOUNS,
			HOME,
			LIVE_START,
			LIVE_RESULT,
			ETC
		}
		/// <summary>
		/// Bank name per group. HOME, LIVE_START and LIVE_RESULT take a number padded to four
		/// digits (HOME with 3 gives "HOME_VOICE_0003.acb"); LOGIN_BOUNS and ETC are fixed names
		/// and NONE is empty.
		/// </summary>
		public static IDictionary<PLAY_TYPE_ELEMENT, string> VOICE_ACB_FILE_NAME_FORMAT
		= new Dictionary<PLAY_TYPE_ELEMENT, string> {
			{PLAY_TYPE_ELEMENT.NONE,		string.Empty},
			{PLAY_TYPE_ELEMENT.LOGIN_BOUNS,	"LOGINBONUS_VOICE.acb"},
			{PLAY_TYPE_ELEMENT.HOME,		"HOME_VOICE_{0:D4}.acb"},
			{PLAY_TYPE_ELEMENT.LIVE_START,	"LIVE_START_VOICE_{0:D4}.acb"},
			{PLAY_TYPE_ELEMENT.LIVE_RESULT,	"LIVE_RESULT_VOICE_{0:D4}.acb"},
			{PLAY_TYPE_ELEMENT.ETC,			"ETC_VOICE.acb"}
		};
	}

	// Metapsへ送信する定数
	public class METAPS {
		/// <summary>
		/// Reporting categories, each followed by its SUBCATEGORY_* values; CURRENCY is the ISO
		/// 4217 code for yen.
		/// </summary>
		public static readonly string CURRENCY = "JPY";
		public static readonly string CATEGORY_LOGIN = "login";
		public static readonly string SUBCATEGORY_LOGIN = "logined";

		public static readonly string CATEGORY_TUTORIAL = "tutorial";
		public static readonly string SUBCATEGORY_TUTORIAL = "step";

		public static readonly string CATEGORY_DOWNLOAD_MUSIC = "download_music";
		public static readonly string SUBCATEGORY_DOWNLOAD_MUSIC = "music_id";

		public static readonly string CATEGORY_SPEND = "spend_stone";
		public static readonly string SUBCATEGORY_SPEND_CARD_INCREMENT = "card_increment";
		public static readonly string SUBCATEGORY_SPEND_CURE_HP = "cure_hp";
		public static readonly string SUBCATEGORY_SPEND_GACHA = "gacha";
	}

	//
	//	カード関連設定
	//
	public class CARD {
		/// <summary>
		/// Card and deck limits: leader slot 1, 5 decks, 5 cards per deck, 5 intimacy items.
		/// </summary>
		public const int LEADER_SLOT_NO = 1;	//リーダースロットは常に１
		public const int DECK_MAX = 5;		//デッキの最大数
		public const int DECK_CARD_MAX = 5;	//デッキにセットできるカードの最大数
		public const int INTIMACY_ITEM_MAX = 5;

		/// <summary>
		/// Skill scope: 0 for the card itself only, 99 for the whole deck.
		/// </summary>
		public const int SKILL_EFFECT_ONLY_MYSELF = 0;  // 自分のみスキル指定
		public const int SKILL_EFFECT_DECK = 99;
		
		/// <summary>
		/// Rarity names; LR has no entry, so looking it up throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<RARITY, string> RARITY_NAMES = new Dictionary<RARITY, string> {
			{RARITY.N,			"normal"	},
			{RARITY.R,			"rare"		},
			{RARITY.SR,			"srare"		},
			{RARITY.SSR,		"ssrare"	},
			{RARITY.UR,			"urare"		}
		};

		/// <summary>
		/// Condition labels; the texts match UNLOCK.RELEASE_CONDITION_TITLE for the same kinds.
		/// </summary>
		public static Dictionary<CONDITION_TYPE, string> CONDITION_NAMES = new Dictionary<CONDITION_TYPE, string> {
			{CONDITION_TYPE.CHARA_EPISODE,	"ストーリー"	},
			{CONDITION_TYPE.CHARA_VOICE,	"ボイス"		},
			{CONDITION_TYPE.CHARA_MOTION,	"モーション"	},
			{CONDITION_TYPE.CHARA_COSTUME,	"衣装"		},
			{CONDITION_TYPE.CHARA_PROFILE,	"プロフィール"}
		};
		
		//	シフト画面支店・本店の表示名
		public static Dictionary<SHIFT_ROOM_TAB_TYPE, string>	SHIFT_ROOM_NAMES = new Dictionary<SHIFT_ROOM_TAB_TYPE, string> {
			{SHIFT_ROOM_TAB_TYPE.HEAD_OFFICE,		"本店"	},
			{SHIFT_ROOM_TAB_TYPE.BRANCH,			"支店"	}
		};
		
		/// <summary>
		/// Card list display fields 0 to 5, each labelled in CARD_LIST_DISPLAY_NAMES.
		/// </summary>
		public enum CARD_LIST_DISPLAY {
			LEVEL = 0,
			ATTRIBUTE_ALL_VALUE = 1,
			ATTRIBUTE_SWEET_VALUE = 2,
			ATTRIBUTE_BITTER_VALUE = 3,
			ATTRIBUTE_FRESH_VALUE = 4,
			OPEN_COUNT = 5,
		}
		
		public static Dictionary<CARD_LIST_DISPLAY, string> CARD_LIST_DISPLAY_NAMES = new Dictionary<CARD_LIST_DISPLAY, string> {
			{CARD_LIST_DISPLAY.LEVEL,				"レベル"},
			{CARD_LIST_DISPLAY.ATTRIBUTE_ALL_VALUE,	"合計値"},
			{CARD_LIST_DISPLAY.ATTRIBUTE_SWEET_VALUE,"SWEET"},
			{CARD_LIST_DISPLAY.ATTRIBUTE_BITTER_VALUE,"BITTER"},
			{CARD_LIST_DISPLAY.ATTRIBUTE_FRESH_VALUE,"FRESH"},
			{CARD_LIST_DISPLAY.OPEN_COUNT,			"パネル解放数"}
		};

		/// <summary>
		/// Name overrides per CHARA_TYPE; only GRANDPA has one.
		/// </summary>
		public static Dictionary<CHARA_TYPE, string> charaNameDic = new Dictionary<CHARA_TYPE, string> {
			{CHARA_TYPE.GRANDPA,	"おじいちゃん"}
		};

		//	カードランク
		public enum RARITY {
			/// <summary>
			/// Rarities 1 to 6 in ascending order, so comparing values compares rarities.
			/// </summary>
			N = 1,
			R = 2,
			SR = 3,

			SSR = 4,
			UR = 5,
			LR = 6
		}

		public enum SKILL_TARGET {
			NONE = 0, // 対象なし
			PLAYER = 1,	// 自分
			ENEMY = 2,	// 相手
			TIMING_GAME = 3,
		}
		
		public enum DECK_TYPE {
			DECK = 1,
			ROOM_DECK = 2,
		}
		
		public enum ILLUST_TYPE {
			DEFAULT = 1,
			EVOLVED = 2,
		}
		
		public enum GROWTH {
			STANDARD =  1,
			PRECOCIOUS =    2,
			LATE_MATURING = 3,
		}

		public enum SKILL_TYPE {
			NONE = 0,
			COMMON = 1,
			COMPETITION = 2,
			TRAINING = 3,
		}
		
		/// <summary>
		/// Values 4 to 7 and 9; 8 is not used.
		/// </summary>
		public enum CONDITION_TYPE {
			CHARA_EPISODE = 4,
			CHARA_VOICE = 5,
			CHARA_MOTION = 6,
			CHARA_COSTUME = 7,
			CHARA_PROFILE = 9
		}

		public enum SHIFT_ROOM_TAB_TYPE {
			HEAD_OFFICE		= 1,
			BRANCH			= 2
		}
	}
	
	//
	//	エピソード関連
	public class EPISODE {
		/// <summary>
		/// Replacement tokens for the heroine's actor name and message name.
		/// </summary>
		public const string REPLACE_HEROINE_ACTOR_NAME			= "主人公";
		public const string REPLACE_HEROINE_MESSAGE_NAME		= "◆◆";
		
		/// <summary>
		/// Read status 0 to 3 in progress order, so a value &gt;= READED means read or cleared.
		/// </summary>
		public enum READ_STATUS {
			NOT_OPEN = 0,
			UNREAD = 1,
			READED = 2,
			CLEARD = 3,
		}
		
		public enum	VOICE_TYPE {
			NONE = 0,
			GENERAL1 = 1,
			GENERAL2 = 2,
			GENERAL3 = 3,
			FULL = 4
		}

		/// <summary>
		/// Implicit values 0 to 4.
		/// </summary>
		public enum STATE {
			EPISODE_MAIN,
			EPISODE_CHARACTER,
			EPISODE_EVENT,
			CHARA,
			BAR
		}
		
		public enum TYPE {
			MAIN = 1,
			CHARACTER = 2,
			EVENT = 3,
		}
		
		
		public enum CHARA_EPISODE_TYPE {
 	 		TRUST = 1,
 	 		CARD = 2,
 	 		BAR = 3
		}
		
		public enum PLATE_TYPE {
			NONE = 0,
			HEROINE = 1,
			CHARA = 2,
			MOB = 3,
		}

		/// <summary>
		/// Plate colors; NONE has no entry.
		/// </summary>
		public static Dictionary<EPISODE.PLATE_TYPE, Color> PLATE_COLOR = new Dictionary<EPISODE.PLATE_TYPE, Color> {
			{PLATE_TYPE.HEROINE,	Util.ConvertColor(234, 125, 167, 255.0f)},
			{PLATE_TYPE.CHARA,		Util.ConvertColor(32, 174, 179, 255.0f)},
			{PLATE_TYPE.MOB,		Util.ConvertColor(160, 160, 160, 255.0f)}
		};

		/// <summary>
		/// Item id and item type used for key-item unlocks.
		/// </summary>
		public const int KEY_ITEM_CONSUME_ID = 401;
		public const int UNLOCK_ITEM_TYPE = 11;
	}

	//
	//	ガシャ関連設定
	public class GACHA {
		/// <summary>
		/// The badge shows at most 99, and one gold draw round is 10.
		/// </summary>
		public const int GOLD_GACHA_BADGE_COUNT_MAX = 99;			// ゴールドガチャ引き回しバッヂ最大表記数
		public const int GOLD_GACHA_DRAW_COUNT_MAX = (10);			// ゴールドガチャ引き回し数
		public const bool IS_AUTO_PLAY = true;
		
		/// <summary>
		/// Consume kinds 1 to 3 plus TUTORIAL at 9.
		/// </summary>
		public enum GACHA_CONSUME_TYPE {
			ONLY_PAID_CRYSTAL = 1,	//	有償クリスタルのみ
			CRYSTAL = 2,			//	ハートクリスタル
			GOLD = 3,				//	ゴールド
			TUTORIAL = 9,			//	チュートリアル用
		}
		
		//チュートリアルを除く全てのガチャで使用する定数
		public enum GACHA_TYPE {
			GOLD = 1,	//ゴールドガチャ
			CRYSTAL = 2,
			LIMITED = 3 //期間限定
		}
		
		public enum GLASS_EFFECT_PATTERN {
			STAY = 1, //白のまま
			CHANGE_RED = 2, //赤色に変更
			CHANGE_RAINBOW= 3, //レインボーに変更
		}
		
		//ドアからのエフェクトタイプ
		public enum DOOR_EFFECT_TYPE{
			WHITE = 1,//白
			PARTICLE = 2,//パーティクル
			RAINBOW = 3,//レインボー
		}
		
		//カットインに表示するカードのアイコン
		public enum CUT_IN_CARD_ICON {
			/// <summary>
			/// Limit breaks run 2 to 5: level n maps to n + 1 for n from 1 to 3, and MAX is 5.
			/// </summary>
			NONE = 0, //アイコン非表示
			NEW_CARD = 1, //初登場のカードの時
			LIMITBREAK_1 = 2,//限界突破1
			LIMITBREAK_2 = 3,//限界突破2
			LIMITBREAK_3 = 4,//限界突破3
			LIMITBREAK_MAX = 5,//限界突破MAX
			ITEM = 6,
		}
	}

	public class MISSION
	{
		/// <summary>
		/// Sprite color names for full and not-full mission gauges.
		/// </summary>
		public const string MISSION_ACHIEVED_GAUGE_FULL_IMAGE			= "orange";
		public const string MISSION_ACHIEVED_GAUGE_NOT_FULL_IMAGE		= "blue";
		
		/**
		 * ミッションタイプ
		 */
		public enum PERIOD_TYPE {
			NONE			= 0,	// 無し
			DAILY			= 1,	// デイリー
			WEEKLY			= 2,	// ウィークリー
			ACCUMULATION	= 3,	// 累積
			LIMITED			= 4,	// 期間限定
			STRART_DUSH		= 5,	// スタートダッシュ
		};

		/**
		 * タイトルマッピング
		 */
		public static Dictionary<PERIOD_TYPE, string>	periodTitle
		= new Dictionary<PERIOD_TYPE, string>() {
			{ PERIOD_TYPE.NONE				, string.Empty },
			{ PERIOD_TYPE.DAILY				, "デイリー" },
			{ PERIOD_TYPE.WEEKLY			, "ウィークリー" },
			{ PERIOD_TYPE.ACCUMULATION		, "累積" },
			{ PERIOD_TYPE.LIMITED			, "期間限定" },
			{ PERIOD_TYPE.STRART_DUSH		, "スタートダッシュキャンペーン" }
		};

		/// <summary>
		/// History kinds in the 900s; 902 is not used.
		/// </summary>
		public enum HISTORY_TYPE
		{
			DAILY_CLEAR = 901,		// デイリーミッション達成回数
			WEB_TRANSITION = 903,		// 遷移
			CREATE_GAME_ID = 904,		// 引き継ぎID生成
			TWEET = 905,			// ツイート
		}
	}

	//
	//	接客設定
	public class RECEPTION {
		/// <summary>
		/// Bonus rate 1.5, held as a mutable static float.
		/// </summary>
		public static float ATTRIBUTE_BONUS_RATE = 1.5f;

		public enum CUSTOMER {
			COMMON = 0,
			SPECIAL = 1,
			EVENT = 2,
		}

		/// <summary>
		/// Difficulty 1 to 11; HARD_A to HARD_H follow HARD.
		/// </summary>
		public enum DIFFICULTY {
			EASY = 1,
			NORMAL = 2,
			HARD = 3,
			HARD_A = 4,
			HARD_B = 5,
			HARD_C = 6,
			HARD_D = 7,
			HARD_E = 8,
			HARD_F = 9,
			HARD_G = 10,
			HARD_H = 11,
		}
	}

	public class RECEPTION_GAME {
		/// <summary>
		/// Titles for EASY, NORMAL and HARD only. Indexing by DIFFICULTY value minus one works for
		/// 1 to 3, while HARD_A (4) and above fall outside the array.
		/// </summary>
		public static string[] difficultyTitleArray = new string[] {"EASY", "NORMAL", "HARD"};
		/// <summary>
		/// Timing ring sizes: range radius 91 with margin 19, target radius 62.5 with margin 5.5.
		/// </summary>
		public static readonly float TIMING_GAME_RANGE_MARGIN	= 19f;
		public static readonly float TIMING_GAME_RANGE_RADIUS	= 91f;
		public static readonly float TIMING_GAME_TARGET_MARGIN	= 5.5f;
		public static readonly float TIMING_GAME_TARGET_RADIUS	= 62.5f;

		/// <summary>
		/// Voice key names for the reception game.
		/// </summary>
		public class VOICE {
			public static string RANK				= "rank";
			public static string GAMESTART			= "gamestart";
			public static string COMBO				= "combo";
			public static string SUCCESS			= "success";
			public static string TIMINGGAME_CUTIN	= "cutin";
			public static string LEADER_SKILL		= "leader_skill";
		}

		/// <summary>
		/// Judge results 0 to 2, from FAIL to PERFECT_SUCCESS.
		/// </summary>
		public enum JUDGE {
			FAIL = 0,
			SUCCESS = 1,
			PERFECT_SUCCESS = 2,
		}
	}

	//
	//	引き継ぎ設定
	public class TAKE_OVER {
		/// <summary>
		/// Input messages; INPUT_OK is empty, so showing it clears the message.
		/// </summary>
		public const string INPUT_USABLE			= "利用できます";
		public const string INPUT_OK				= "";
		public const string INPUT_ALREADY			= "すでに利用されています";
		public const string INPUT_STRING_CAUTION	= "英数字を混ぜて8〜12文字を入力してください";
		public const string INPUT_MISMATCH			= "入力した内容が一致しません";

		/// <summary>
		/// Input field: ID 0, password 1, repeated password 2.
		/// </summary>
		public enum INPUT_TYPE {
			ID = 0,
			PASS = 1,
			REPASS = 2,
		}
	}

	public class MINIGAME {
	}

	/// <summary>
	/// Puzzle colors 1 to 6.
	/// </summary>
	public class GMPUZZLETOUCH {
		public enum PUZZLE_ATTRIBUTE {
			RED = 1,
			BLUE = 2,
			GREEN = 3,
			YELLOW = 4,
			CYAN = 5,
			PURPLE = 6,
		}
	}

	/// <summary>
	/// Symbol name sets for a settings form. Each FormRatio takes a group name, its option symbols
	/// and an integer, which is 0, 3 and 0 for the three groups.
	/// </summary>
	public static class GLOBAL_DEFINE {
		/// <summary>
		/// Symbols common to every build, then debug and release additions.
		/// </summary>
		public static string[] DEFAULT_COMMON	= new string[] {"USE_UGUI", "USE_THREAD"};
		public static string[] DEFAULT_DEBUG	= new string[] {"APP_DEBUG", "APP_DEBUG_LOG", "APP_SERVER_DEV01"};
		public static string[] DEFAULT_RELEASE	= new string[] {"APP_RELEASE", "APP_SERVER_RELEASE"};

		public static UtilForm.FormRatio MODE	= new UtilForm.FormRatio("MODE", new string[] {"APP_DEBUG", "APP_RELEASE"}, 0);
		public static UtilForm.FormRatio SERVER	= new UtilForm.FormRatio("SERVER", new string[] {"APP_SERVER_RELEASE", "APP_SERVER_STG", "APP_SERVER_DEV01", "APP_SERVER_DEV02", "APP_SERVER_DEV03", "APP_SERVER_DEV04", "APP_SERVER_DEV05"}, 3);
		public static UtilForm.FormRatio DEVICE	= new UtilForm.FormRatio("DEVICE", new string[] {"APP_DEVICE_IPHONE", "APP_DEVICE_ANDROID"}, 0);

		/// <summary>
		/// Checkbox symbol sets; CHECK_LIST maps each section title to one of them.
		/// </summary>
		public static string[] APP_CHECK		= new string[] {"USE_CRI_WARE", "USE_NGUI", "USE_THREAD", "NO_GPGS"};
		public static string[] DEBUG_CHECK		= new string[] {"APP_DEBUG", "APP_DEBUG_LOG", "APP_DEBUG_LOG_FILE"};
		public static string[] RELEASE_CHECK	= new string[] {"APP_RELEASE"};

		public static IDictionary<string, string[]> CHECK_LIST = new Dictionary<string, string[]> {
			{"Debug Settings",		DEBUG_CHECK},
			{"Release Settings",	RELEASE_CHECK},
			{"App Settings",		APP_CHECK},
		};
	}

	//
	//	BGM設定
	//
	public enum BGM_ID {
		/// <summary>
		/// NONE (0) is the ROOM_BGM default; DEFAULT, ROOM and KEEP are negative.
		/// </summary>
		NONE = 0,
		DEFAULT = -1,
		ROOM = -2,

		KEEP = -9,
	}

	//
	//	背景設定
	//
	public enum BG_TYPE {
		/// <summary>
		/// Background kinds 0 and 1.
		/// </summary>
		NONE = 0,
		DEFAULT = 1,
	}

	/// <summary>
	/// Character ids 1 and 501; CARD.charaNameDic keys on these.
	/// </summary>
	public enum CHARA_TYPE {
		TOM_COLLINS = 1,
		GRANDPA = 501,
	}

	/// <summary>
	/// Consume modal kinds 0 to 4.
	/// </summary>
	public enum CONSUME_MODAL_TYPE {
		NONE = 0,
		EXTENSION_REPOSITORY = 1,
		EXTENSION_FAVORITE_ROOM = 2,
		RECOVERY_STAMINA = 3,
		CRYSTAL_PURCHASE = 4,
	}

	/// <summary>
	/// Debug log file names.
	/// </summary>
	public static class DEBUG {
		public const string LOG_FILE_CURRENT	= "current";
		public const string LOG_FILE_ACCESS		= "access";
		public const string LOG_FILE_DL_FILE	= "dl_file";
	}

	/// <summary>
	/// Consume categories; 4 is not used.
	/// </summary>
	public enum ITEM_CONSUME_CATEGORY {
		POWERUP = 1,
		TRUST = 2,
		STAMINA = 3,
		EVENT_STORY_RELEASE_KEY = 5,
		EVOLUTION = 6,
	}

	/// <summary>
	/// Display layouts combining name, quantity and unit.
	/// </summary>
	public enum ITEM_DISPLAY_TYPE {
		NAME_QTY_UNIT = 1,	//名　数　単位
		QTY_UNIT = 2,				    //数　単位
		QTY = 3,						//数
		TIMES_QTY = 4,
		NAME_QTY = 5                    //名 数
	}

	/// <summary>
	/// Implicit values: NONE 0, PAID_COIN 1, FREE_PAID_COIN 2, GAME_COIN 3, GACHA_PT 4, CARD 5,
	/// ITEM 6, ROOM_ITEM 7. CHARA_COSTUME is set to 8, equal to its implicit value, and CRYSTAL is
	/// 99.
	/// </summary>
	public enum ITEM_TYPE {								//	アイテム系の種類
		NONE,
		PAID_COIN,
		FREE_PAID_COIN,
		GAME_COIN,
		GACHA_PT,
		CARD,
		ITEM,
		ROOM_ITEM,
		CHARA_COSTUME = 8,
		CRYSTAL = 99
	}

	//
	//	LAYERのまとめ
	//
	public enum LAYERS {
		/// <summary>
		/// Unity layer numbers; 5 is the built-in UI layer and 8 upward are user layers.
		/// </summary>
		DEFAULT		= 0,
		UI			= 5,
		ROOM		= 8,
		AVATAR		= 9,
		FRONT		= 10,
		TUTORIAL	= 11,
	}

	/// <summary>
	/// OS ids; DEFINE_APP.currentOSType returns Android.
	/// </summary>
	public enum OS_TYPE {
		iOS = 1,
		Android = 2,
	}
	
	public enum PAGE_ID {
		/// <summary>
		/// Page ids grouped by thousands; PANEL_ID reuses most numbers for each page's top panel,
		/// e.g. HOME and HOME_TOP are both 1100.
		/// </summary>
		NONE = 0,
		
		//	BootLoader
		SPLASH = 1010,
		TITLE = 1011,
		MAINTENANCE = 1012,
		MOVIE_PLAY = 1013,
		PREPARE = 1014,
		
		//	Main Fixed
		HOME = 1100,
		CARD = 1200,
		EPISODE = 1300,
		GACHA = 1500,
		SHOP = 1600,
		MENU = 1700,
		MISSION = 1830,
		
		//	Sub Menu Page
		ROOM = 2000,
		RECEPTION_GAME = 2500,
		
		EVENT_BASE = 3000,
		
		//
		//	old page id
		//
		
		TRAINING = 9001,
		COMPETITION = 9002,
		PROFILE = 9003,
		ITEM = 9004,
		ARCHIVE = 9005,
		FOLLOW = 9006,
		HELP = 9007,
		SUPPORT = 9008,
		TRANSFER = 9009,
		COCKTAILROAD = 9010,
		STORY = 9011,
		STORY_DEBUG = 9012,
		OPTION = 9013,
		CONFIG = 9014,
		MINIGAME = 9015,
		
		DEBUG_TEMPLATE = 9016,
		DEBUG = 9017,
		DEBUG_TIMING_GAME = 9018
	}
	
	public enum PANEL_ID {
		/// <summary>
		/// NONE is 1 here, unlike PAGE_ID.NONE, which is 0; a zero PANEL_ID matches no member.
		/// </summary>
		NONE = 1,
		
		//	BootLoader
		SPLASH_TOP = 1010,
		TITLE_TOP = 1011,
		MAINTENANCE_TOP = 1012,
		MOVIE_PLAY_TOP = 1013,
		PREPARE_TOP = 1014,
		
		//	Main Fixed
		HOME_TOP = 1100,
		
		/// <summary>
		/// MISSION_TOP is 1831, one above PAGE_ID.MISSION 1830, unlike top panels that equal their
		/// page id.
		/// </summary>
		MISSION_TOP = 1831,
		
		CARD_TOP = 1200,
		DECK_LIST = 1211,
		CARD_LIST = 1221,
		CARD_DETAIL = 1222,
		CARD_GALLERY_DETAIL = 1223,
		CARD_COCKTAILROAD_TOP = 1224,
		CARD_COCKTAILROAD_RESULT = 1225,
		CARD_GALLERY = 1231,
		
		CHARA_LIST = 1241,
		CHARA_DETAIL = 1242,
		CHARA_TRUST_DETAIL = 1243,
		CHARA_GALLERY = 1244,
		
		CHARA_PROFILE = 1251,
		CHARA_VOICE = 1252,
		CHARA_MOTION = 1253,
		CHARA_COSTUME = 1254,
		
		EPISODE_TOP = 1300,
		EPISODE_CHAPTER = 1311,
		EPISODE_LIST = 1312,
		
		EPISODE_CHARACTER = 1321,
		EPISODE_CHARACTER_LIST = 1322,
		EPISODE_EVENT = 1331,
		EPISODE_EVENT_LIST = 1332,
		EPISODE_STILL= 1341,

		STORY_TOP = 1391,
		STORY_DEBUG_TOP = 1399,

		
		GACHA_TOP = 1500,
		GACHA_ANIMATION = 1501,
		
		SHOP_TOP = 1600,
		
		MENU_TOP = 1700,
		MENU_PROFILE_TOP = 1711,
		MENU_PROFILE_OTHERS_TOP = 1712,
		MENU_FOLLOW_TOP = 1721,
		MENU_ITEM_TOP = 1731,
		MENU_CONFIG_TOP = 1741,
		MENU_HELP_TOP = 1751,
		MENU_HELP_SUB = 1752,
		MENU_SUPPORT_TOP = 1771,
		MENU_TAKEOVER_TOP = 1781,
		MENU_TAKEOVER_CREATE_ID = 1782,
		MENU_TAKEOVER_ID_CONFIRM = 1783,
		MENU_TAKEOVER_CHANGE_ACCOUNT = 1784,
		MENU_TAKEOVER_RESET_PASSWORD = 1785,
		MENU_TWITTER_LINK_TOP = 1791,
		
		
		// 	Sub Menu Page ID
		ROOM = 2000,
		
		ROOM_VISIT = 2001,
		

		CHARA_SHIFT_TOP = 2011,
		
		RECEPTION_COMMON_CUSTOMER_SELECT = 2021,
		RECEPTION_SPECIAL_CUSTOMER = 2022,
		RECEPTION_SUPPORT_SELECT = 2023,
		RECEPTION_DECK_SELECT = 2024,
		RECEPTION_RESULT_TOP = 2025,
		RECEPTION_SCORE_RESULT = 2026,
		RECEPTION_REWARD_RESULT = 2027,
		RECEPTION_RESULT_CHARA_TRUST = 2028,
		RECEPTION_TIMING_GAME = 2501,

		//  ミニゲームパネル
		MINIGAME_GM_ORDER_MEMORY_MAIN			= 2502,
		/// <summary>
		/// The order-memory and puzzle-touch main panels sit in the 2500 block, apart from their
		/// title, result and ranking panels in the 2000xx block.
		/// </summary>
		MINIGAME_GM_PZTOUCH_MAIN				= 2503,

		EVENT_BASE = 3100,
		
		DEBUG = 100000,
		DEBUG_DATA_VIEW_LIST = 100001,
		DEBUG_ACCESS = 100002,
		DEBUG_TAG = 100003,
		DEBUG_CONFIG = 100004,
		DEBUG_ACTOR = 100005,
		DEBUG_LEVEL_METER = 100006,
		DEBUG_GOOGLE_PLAY = 100007,
		DEBUG_TEMPLATE = 100008,
		DEBUG_TIMING_GAME = 100009,
		DEBUG_TWITTER_LINK = 100010,
		//  ミニゲームパネル
		MINIGAME_GM_PBGAME_TITLE				=200011,
		/// <summary>
		/// Mini-game game k uses 200000 + 10k + 1 to 4 for title, main, result and ranking: PBGAME
		/// (k = 1) is 200011 to 200014, FLAPPY (k = 2) 200021 to 200024.
		/// </summary>
		MINIGAME_GM_PBGAME_MAIN					=200012,
		MINIGAME_GM_PBGAME_RESULT				=200013,
		MINIGAME_GM_PBGAME_RANKING				=200014,
		MINIGAME_GM_FLAPPY_TITLE				=200021,
		MINIGAME_GM_FLAPPY_MAIN					=200022,
		MINIGAME_GM_FLAPPY_RESULT				=200023,
		MINIGAME_GM_FLAPPY_RANKING				=200024,
		MINIGAME_GM_QUIZ_TITLE					=200031,
		MINIGAME_GM_QUIZ_MAIN					=200032,
		MINIGAME_GM_QUIZ_RESULT					=200033,
		MINIGAME_GM_QUIZ_RANKING				=200034,
		MINIGAME_GM_SLIDEPUZZLE_TITLE			=200041,
		MINIGAME_GM_SLIDEPUZZLE_MAIN			=200042,
		MINIGAME_GM_SLIDEPUZZLE_RESULT			=200043,
		MINIGAME_GM_SLIDEPUZZLE_RANKING			=200044,
		MINIGAME_GM_CUBE_TITLE					=200051,
		MINIGAME_GM_CUBE_MAIN					=200052,
		MINIGAME_GM_CUBE_RESULT					=200053,
		MINIGAME_GM_CUBE_RANKING				=200054,
		/// <summary>
		/// ORDER_MEMORY and PZTOUCH have no main id in this block, so their result and ranking take
		/// +2 and +3.
		/// </summary>
		MINIGAME_GM_ORDER_MEMORY_TITLE			=200061,
		MINIGAME_GM_ORDER_MEMORY_RESULT			=200062,
		MINIGAME_GM_ORDER_MEMORY_RANKING		=200063,
		MINIGAME_GM_FIRE_TITLE					=200071,
		MINIGAME_GM_FIRE_MAIN					=200072,
		MINIGAME_GM_FIRE_RESULT					=200073,
		MINIGAME_GM_FIRE_RANKING				=200074,
		MINIGAME_GM_TENSHOOT_TITLE				=200081,
		MINIGAME_GM_TENSHOOT_MAIN				=200082,
		MINIGAME_GM_TENSHOOT_RESULT				=200083,
		MINIGAME_GM_TENSHOOT_RANKING			=200084,
		MINIGAME_GM_SLIDE_TITLE					=200091,
		MINIGAME_GM_SLIDE_MAIN					=200092,
		MINIGAME_GM_SLIDE_RESULT				=200093,
		MINIGAME_GM_SLIDE_RANKING				=200094,
		MINIGAME_GM_RH2GAME_TITLE				=200101,
		MINIGAME_GM_RH2GAME_MAIN				=200102,
		MINIGAME_GM_RH2GAME_RESULT				=200103,
		MINIGAME_GM_RH2GAME_RANKING				=200104,
		MINIGAME_GM_JUMPING_TITLE				=200111,
		MINIGAME_GM_JUMPING_MAIN				=200112,
		MINIGAME_GM_JUMPING_RESULT				=200113,
		MINIGAME_GM_JUMPING_RANKING				=200114,
		MINIGAME_GM_MATCHPUZZLE_TITLE			=200121,
		MINIGAME_GM_MATCHPUZZLE_MAIN			=200122,
		MINIGAME_GM_MATCHPUZZLE_RESULT			=200123,
		MINIGAME_GM_MATCHPUZZLE_RANKING			=200124,
		MINIGAME_GM_TENMATCH_TITLE				=200131,
		MINIGAME_GM_TENMATCH_MAIN				=200132,
		MINIGAME_GM_TENMATCH_RESULT				=200133,
		MINIGAME_GM_TENMATCH_RANKING			=200134,
		MINIGAME_GM_PUZZLESHOOTING_TITLE		=200141,
		MINIGAME_GM_PUZZLESHOOTING_MAIN			=200142,
		MINIGAME_GM_PUZZLESHOOTING_RESULT		=200143,
		MINIGAME_GM_PUZZLESHOOTING_RANKING		=200144,
		MINIGAME_GM_PZTOUCH_TITLE				=200151,
		MINIGAME_GM_PZTOUCH_RESULT				=200152,
		MINIGAME_GM_PZTOUCH_RANKING				=200153,
		MINIGAME_GM_SOLITAIRE_TITLE				=200161,
		MINIGAME_GM_SOLITAIRE_MAIN				=200162,
		MINIGAME_GM_SOLITAIRE_RESULT			=200163,
		MINIGAME_GM_SOLITAIRE_RANKING			=200164,
		MINIGAME_GM_SAMPLE_TITLE				=200171,
		MINIGAME_GM_SAMPLE_MAIN					=200172,
		MINIGAME_GM_SAMPLE_RESULT				=200173,
		MINIGAME_GM_SAMPLE_RANKING				=200174,
		MINIGAME_GM_ZIGZAG_TITLE				=200181,
		MINIGAME_GM_ZIGZAG_MAIN					=200182,
		MINIGAME_GM_ZIGZAG_RESULT				=200183,
		MINIGAME_GM_ZIGZAG_RANKING				=200184,
		MINIGAME_GM_SORT_TITLE					=200191,
		MINIGAME_GM_SORT_MAIN					=200192,
		MINIGAME_GM_SORT_RESULT					=200193,
		MINIGAME_GM_SORT_RANKING				=200194,
		MINIGAME_GM_LINETRACE_TITLE				=200201,
		MINIGAME_GM_LINETRACE_MAIN				=200202,
		MINIGAME_GM_LINETRACE_RESULT			=200203,
		MINIGAME_GM_LINETRACE_RANKING			=200204,
		/// <summary>
		/// RUNNER has only a main id, 200212.
		/// </summary>
		MINIGAME_GM_RUNNER_MAIN					=200212,

		/// <summary>
		/// Remaining panels numbered from 900005.
		/// </summary>
		TRANSFER_TOP = 900005,
		OPTION_TOP = 900006,
		TRAINING_TOP = 900007,
		TRAINING_DECK_SELECT = 900008,
		COMPETITION_TOP = 900009,
		COMPETITION_DECK_EDIT = 900010,
		COMPETITION_DECK_CARD_SELECT = 900011,
		COMPETITION_RECONFIRMATION = 900012,
		COMPETITION_COCKTAIL_BATTLE = 900013,
		COMPETITION_RESULT = 900014,
		MINIGAME_TITLE = 900015,
		MINIGAME_MAIN = 900016,
		MINIGAME_SCORE_RESULT = 900017,
		MINIGAME_REWARD_RESULT = 900018
	}
	
	/// <summary>
	/// Sound effect ids; only DONE, CANCEL and SELECT have cue names in SE_CUE_NAME.
	/// </summary>
	public enum SE_ID {
		NONE = 0,
		DONE = 1,
		CANCEL = 2,
		SELECT = 3,
		TAB_SELECT = 4,
		PANEL_TAP = 5,
		UI = 6,
	}

	/// <summary>
	/// Sorting layers 0 to 8 in declaration order, with Modal, SystemModal and Tutorial last.
	/// </summary>
	public enum SORTING_LAYERS {
		Default		= 0,
		Background		= 1,
		Main2D			= 2,
		MainFree		= 3,
		Front			= 4,
		Modal			= 5,
		Transitioner	= 6,
		SystemModal		= 7,
		Tutorial		= 8,
	}

	//
	//	システムボイスのCue名
	//
	public static class SYS_VOICE {
		/// <summary>
		/// Each cue prefix, v_sys_01 or v_sys_02, matches the stem of
		/// FILE.FILE_NAME.CRI_ACB_VOICE_SYS1 or CRI_ACB_VOICE_SYS2.
		/// </summary>
		public const string NOTICE_MISSION			= "v_sys_01_notice_mission";
		public const string NOTICE_TITLE			= "v_sys_01_notice_title";
		public const string ACTION_MISSION_CLEAR	= "v_sys_02_action_mission_clear";
		public const string PANEL_PUSH				= "v_sys_01_panel_push";
		/// <summary>
		/// Format with two numbers: (5, 1) gives "v_login_bonus_005_01".
		/// </summary>
		public const string ACTION_LOGIN_BONUS		= "v_login_bonus_{0:D3}_{1:D2}";
		public const string PANEL_PRESENT			= "v_sys_01_panel_present";
		public const string PANEL_TRANING			= "v_sys_01_panel_traning";
		public const string ACTION_GAMEOVER			= "v_sys_02_action_gameover";
		public const string PANEL_EPISODE			= "v_sys_01_panel_episode";
		public const string NOTICE_NEW_EPISODE		= "v_sys_02_notice_new_episode";
		public const string PANEL_SHOP				= "v_sys_01_panel_shop";
		public const string PANEL_CHARA				= "v_sys_02_panel_chara";
		public const string PANEL_CHARA_GALLER		= "v_sys_01_panel_gallery";
		public const string PANEL_CHARA_GROW		= "v_sys_02_panel_growpanel";
		public const string PANEL_CHARA_DECK		= "v_sys_02_panel_deck";
		public const string PANEL_CHARA_TRUST		= "v_sys_02_panel_trust";
		public const string PANEL_CHARA_COSTUME		= "v_sys_02_panel_costume";
		public const string PANEL_CHARA_SHIFT		= "v_sys_02_panel_shift";
		public const string NOTICE_CHARA_OPEN_GROW	= "v_sys_02_notice_open_growpanel";
		public const string PANEL_PROFILE			= "v_sys_02_panel_proflie";
		public const string GACHA_EFFECT			= "v_sys_02_gacha_effect";
		public const string PANEL_VERSION			= "v_sys_02_panel_version";
		public const string PANEL_EVENT_TOP1		= "v_sys_02_panel_event_top1";
		public const string PANEL_EVENT_TOP2		= "v_sys_02_panel_event_top2";
		public const string PANEL_CONFIG_			= "v_sys_02_panel_config_";
		public const string PANEL_CONFIG			= "v_sys_02_panel_config";
		public const string PANEL_ROOM_STORE		= "v_sys_01_panel_room_store";
		public const string PANEL_FLYER				= "v_sys_01_panel_flyer";
	}

	/// <summary>
	/// Transition target: 1 in-app page, 2 web page.
	/// </summary>
	public enum TRANSITION_TYPE {
		APP_PAGE = 1,
		WEB_PAGE = 2,
	}

	public static class TUTORIAL
	{
		//	チュートリアルのメインステップ（ストーリー以外の）
		public static class STEP {
			/// <summary>
			/// FIRST and END (0 and 9999) are ints, while the step names below are strings.
			/// </summary>
			public const int  FIRST   			= 0;
			public const int END = 9999;
			public const string STORY_0   			= "STORY_0";
			public const string FIRST_MOVIE   		= "FIRST_MOVIE";
			public const string FIRST_DL   		    = "FIRST_DL";
			public const string STORY_1   			= "STORY_1";
			public const string STORY_1_NAME_SETED  = "STORY_1_NAME_SETED";
			public const string STORY_2   			= "STORY_2";
			public const string STORY_3   			= "STORY_3";
			public const string ROOM_JOB   			= "ROOM_JOB";
			public const string ROOM_SET_ROOM_ITEM   		= "ROOM_SET_ROOM_ITEM";
			public const string ROOM_SET_ROOM_NAME   		= "ROOM_SET_ROOM_NAME";
			public const string RECEPTION_NORMAL_EXPLAN_1   = "RECEPTION_NORMAL_EXPLAN_1";
			public const string ORDER_GOLD   			    = "ORDER_GOLD";
			public const string RECEPTION_NORMAL_EXPLAN_2   = "RECEPTION_NORMAL_EXPLAN_2";
			public const string RECEPTION_NORMAL_PLAY       = "RECEPTION_NORMAL_PLAY";
			public const string RECEPTION_SPECIAL_EXPLAN_1   = "RECEPTION_SPECIAL_EXPLAN_1";
			public const string RECEPTION_SPECIAL_PLAY       = "RECEPTION_SPECIAL_PLAY";
			public const string RECEPTION_SPECIAL_RESULT     = "RECEPTION_SPECIAL_RESULT";
			public const string ORDER_CRYSTAL   			 = "ORDER_CRYSTAL";
			public const string DECK_SHIFT       = "DECK_SHIFT";
			public const string LAST       = "LAST";
			public const string TUTORIAL_END       = "TUTORIAL_END";
		}
	}
}
