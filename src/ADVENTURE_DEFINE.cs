/*
 * Shared definitions for the adventure scene. AdvCommand.CommandExecution matches its switch
 * against the COMMAND string constants. AdvInfoManeger and AdvVariableLayer use STATE to tell
 * whether the sequence is busy, and AdvCommand's BGM and end-effect handlers read BGM_MODE and
 * MESSAGE. Most other values are plain constants for depth, positions, timer keys and function
 * states, and their meaning lies with the code that reads them.
 */
using UnityEngine;

/// <summary>
/// アドベンチャー定義
/// </summary>
public class ADVENTURE_DEFINE {
	/// <summary>
	/// コマンドの名称
	/// </summary>
	public class COMMAND {
		/// <summary>複数会話窓</summary>
		public const string MULTIPLE_DISPLAY = "multiple_display";
		/// <summary>移動</summary>
		public const string MOVE = "move";
		/// <summary>カラーフィルタ 開始</summary>
		public const string COLOR_FILTER_START = "color_filter_start";
		/// <summary>カラーフィルタ 終了</summary>
		public const string COLOR_FILTER_END = "color_filter_end";
		/// <summary>非表示</summary>
		public const string HIDE = "hide";
		/// <summary>影 開始</summary>
		public const string SHADOW_START = "shadow_start";
		/// <summary>影 終了</summary>
		public const string SHADOW_END = "shadow_end";
		/// <summary>キャラ拡大 開始</summary>
		public const string ACTOR_SCALE_START = "actor_scale_start";
		/// <summary>キャラ拡大 終了</summary>
		public const string ACTOR_SCALE_END = "actor_scale_end";
		/// <summary>BGM</summary>
		public const string BGM = "bgm";
		/// <summary>SE</summary>
		public const string SE = "se";
		/// <summary>SE Long</summary>
		public const string SE_LONG = "se_long";
		/// <summary>全画面表示</summary>
		public const string FULL = "full";
		/// <summary>背景の変更</summary>
		public const string BACKGROUND = "background";
		/// <summary>フェード 開始</summary>
		public const string FADE_COLOR_START = "fade_color_start";
		/// <summary>フェード 終了</summary>
		public const string FADE_COLOR_END = "fade_color_end";
		/// <summary>バックフェード 開始</summary>
		public const string FADE_COLOR_BACK_START = "fade_color_back_start";
		/// <summary>バックフェード 終了</summary>
		public const string FADE_COLOR_BACK_END = "fade_color_back_end";
		/// <summary>アクターフェード 開始</summary>
		public const string FADE_COLOR_ACTOR_START = "fade_color_actor_start";
		/// <summary>アクターセピアフェード 開始</summary>
		public const string FADE_COLOR_ACTOR_SEPIA_START = "sepia_start";
		/// <summary>アクターセピアフェード 終了</summary>
		public const string FADE_COLOR_ACTOR_SEPIA_END = "sepia_end";
		/// <summary>アクターフェード 終了</summary>
		public const string FADE_COLOR_ACTOR_END = "fade_color_actor_end";
		/// <summary>最前面フェード 開始</summary>
		public const string FADE_COLOR_FRONT_START = "fade_color_front_start";
		/// <summary>最前面フェード 終了</summary>
		public const string FADE_COLOR_FRONT_END = "fade_color_front_end";
		/// <summary>最前面画像 開始</summary>
		public const string SCREEN_IMAGE_START = "screen_image_start";
		/// <summary>最前面画像 終了</summary>
		public const string SCREEN_IMAGE_END = "screen_image_end";
		/// <summary>レイヤー</summary>
		public const string LAYER = "layer";
		/// <summary>キャラ拡大ビューワー</summary>
		public const string CHARA_SCALE = "chara_scale";
		/// <summary>ウェイト表示</summary>
		public const string WAIT = "wait";
		/// <summary>【使用不可】次話へ進む</summary>
		public const string CONTINUED = "continued";
		/// <summary>【使用不可】シナリオ終了</summary>
		public const string FIN = "fin";
		/// <summary>シナリオ終了</summary>
		public const string ENDING = "ending";
		/// <summary>ユーザーネーム入力</summary>
		public const string INPUT_USER_NAME = "input_user_name";
		/// <summary>吹き出し</summary>
		public const string BALLOON = "balloon";
		/// <summary>画面揺れ</summary>
		public const string SCREEN_SHAKE = "screen_shake";

	}

	/// <summary>シーン状態</summary>
	public enum STATE {
		/// <summary>
		/// AdvInfoManeger starts in NEXT and returns to NEXT on SetCurrentMstScene, and
		/// AdvVariableLayer.isProcess reports busy while the state is PROCESSING.
		/// </summary>
		WAIT,
		NEXT,
		PROCESSING,
	}

	/// <summary>選択オプション状態</summary>
	public enum OPTION_STATE {
		/// <summary>オート</summary>
		AUTO,
		/// <summary>スキップ</summary>
		SKIP,
		/// <summary>フルスクリーン</summary>
		FULL,
		/// <summary>ログ</summary>
		LOG,
		/// <summary>終了</summary>
		END,
		/// <summary>オプション</summary>
		OPTION,
		/// <summary>無し</summary>
		NONE,
	}

	/// <summary>ボイス状態</summary>
	public enum VOICE_STATE {
		STOP,
		PLAY,
		END,
	}

	/// <summary>ネームプレート種別 (numbered as DEFINE_APP.EPISODE.PLATE_TYPE)</summary>
	public enum PLATE_TYPE {
		/// <summary>
		/// The values are explicit, so an int from scenario data casts straight to a member, and 0
		/// means no plate.
		/// </summary>
		NONE = 0,
		HEROINE = 1,
		CHARA = 2,
		MOB = 3,
	}

	/// <summary>吹き出しタイプ</summary>
	public enum BALLOON_TYPE{
		/// <summary>
		/// Numbering starts at 1, so default(BALLOON_TYPE), which is 0, is not a named member.
		/// </summary>
		BALLOON = 1,
		FOAM = 2,
		RUPTURE = 3,
	}
	/// <summary>BGMモード</summary>
	public enum BGM_MODE{
		/// <summary>
		/// ChecngeBGM compares the scene's "mode" parameter against these values cast to int, with
		/// 1 as the fallback. The later members auto-number to 2, 3 and 4, so any mode outside 1 to
		/// 4 matches no case and the command does nothing.
		/// </summary>
		CHENGE_DEFAULT = 1,
		CHENGE_FADE,
		STOP_DEFAULT,
		STOP_FADE,
	}

	/// <summary>キャラの表現格納文言</summary>
	public const string formatCharaActor = "actor_base_{0:D2}";

	/// <summary>機能状態 無し</summary>
	public static readonly int FNC_STATE_NONE = 0;
	/// <summary>機能状態 オート</summary>
	public static readonly int FNC_STATE_AUTO = 1;
	/// <summary>機能状態 スキップ</summary>
	public static readonly int FNC_STATE_SKIP = 2;
	/// <summary>機能状態 再スキップ</summary>
	public static readonly int FNC_STATE_RE_SKIP = 3;

	/// <summary>アクション中の表示</summary>
	public static readonly int CHARA_DEPTH_ACTIVE = 110;

	/// <summary>キャラの影</summary>
	public static readonly Color CHARA_ACTOR_SHADOW = Util.ConvertColor(95, 95, 95, 255f);

	/// <summary>複数会話窓</summary>
	public static readonly float DEFAULT_NAME_POS = 65;
	public static readonly float SPECIAL_NAEM_POS = 85;

	/// <summary>選択肢が表示されているダイアログ</summary>
	public static readonly int MESSAGE_DEPHT_ACITVE = 129;

	/// <summary>選択肢が表示されていないダイアログ</summary>
	public static readonly int MESSAGE_DEPHT_INACTIVE = -50;

	/// <summary>待機キー オート</summary>
	public static readonly string TIMER_KEY_AUTO = "auto";

	/// <summary>待機キー スキップ</summary>
	public static readonly string TIMER_KEY_SKIP = "skip";

	/// <summary>INPUT待機中モード</summary>
	public enum INPUT_WAIT_STATE {
		/// <summary>デフォルト</summary>
		NON,
		/// <summary>エフェクトが読み込まれた状態</summary>
		EFFECT,
		/// <summary>並列状態</summary>
		PARALLEL,
	}

	/// <summary>メッセージ</summary>
	public static class MESSAGE {
		/// <summary>
		/// AnimContinued and AnimFin pass these strings unchanged to adventureUi.AnimEndEffect.
		/// </summary>
		public const string END_TO_BE_CONTINUED = "to be continued...";
		public const string END_STORY_FIN = "Story Fin";
	}
}
