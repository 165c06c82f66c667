/*
 * Reads values from the configuration master loaded into Cache.mst.config and returns them as
 * typed values. Each public property names a fixed key, fetches its string through GetValue and
 * converts it with GetInt, GetFloat or GetAppData. String properties return the text as stored.
 * Nothing is cached here, so every read looks up the dictionary again and reflects whatever
 * Cache.mst.config holds at that moment. The only state kept locally is IS_NOT_APPLYING, which
 * SetApplying writes.
 */
using System;
using UnityEngine;

public static class MST_CONFIG
{
	/// <summary> DebugMode判定用. </summary>
	public static bool IS_DEBUG_MODE { 
		get {
			// Hard-coded to false and not read from the master, so code that branches on this flag
			// takes the non-debug path no matter what the config holds.
			return false;
		} 
	}

	/// <summary> IsApplyingの値がConfigマスタから取得できない場合にセットする値. </summary>
	public static bool IS_NOT_APPLYING { get; private set; }
	/// <summary>マスタローダーにブランドとアプリバージョンがロード非対象対象にセットする処理.</summary>
	public static void SetApplying(bool isApplying)
	{
		// Stores the inverse of the argument, so SetApplying(true) leaves IS_NOT_APPLYING false.
		// Before any call it holds the bool default, false.
		IS_NOT_APPLYING = !isApplying;
	}

	/// <summary>体力が回復するまでの時間取得用.</summary>
	public static int CURE_HP_SECOND { 
		get {
			return GetInt("CURE_HP_SECOND");
		}
	}

	/// <summary>useridをコードに含める目的の文章取得用.</summary>
	public static AppData INQUIRY_CATEGORY { 
		get {
			return GetAppData("INQUIRY_CATEGORY");
		}
	}

	/// <summary>倉庫拡張に必要なコイン取得用.</summary>
	public static int PAID_COIN_AMOUNT_EXTENSION_REPOSITORY { 
		get {
			return GetInt("PAID_COIN_AMOUNT_EXTENSION_REPOSITORY");
		}
	}

	/// <summary>コインで回復する体力取得用.</summary>
	public static int PAID_COIN_AMOUNT_RECOVERY_STAMINA { 
		get {
			return GetInt("PAID_COIN_AMOUNT_RECOVERY_STAMINA");
		}
	}

	/// <summary>ノンアルで回復する体力取得用.</summary>
	public static int PAID_DRINK_AMOUNT_RECOVERY_STAMINA { 
		get {
			return GetInt("PAID_DRINK_AMOUNT_RECOVERY_STAMINA");
		}
	}

	/// <summary>追加できるお気に入りの部屋取得用.</summary>
	public static int EXTENSION_COUNT_FAVORITE_ROOM { 
		get {
			return GetInt("EXTENSION_COUNT_FAVORITE_ROOM");
		}
	}

	/// <summary>倉庫取得用.</summary>
	public static int EXTENSION_COUNT_REPOSITORY { 
		get {
			return GetInt("EXTENSION_COUNT_REPOSITORY");
		}
	}

	/// <summary>お気に入りの部屋を追加するのに必要なコイン枚数取得用.</summary>
	public static int PAID_COIN_AMOUNT_EXTENSION_FAVORITE_ROOM { 
		get {
			return GetInt("PAID_COIN_AMOUNT_EXTENSION_FAVORITE_ROOM");
		}
	}

	/// <summary>初期倉庫サイズ取得用.</summary>
	public static int INITIAL_STORAGE { 
		get {
			return GetInt("INITIAL_STORAGE");
		}
	}

	/// <summary>コインの購入制限枚数（～14歳）取得用.</summary>
	public static int PURCHASE_LIMIT_UNDER_14 { 
		get {
			return GetInt("PURCHASE_LIMIT_UNDER_14");
		}
	}

	/// <summary>コインの購入制限枚数（～18歳）取得用.</summary>
	public static int PURCHASE_LIMIT_UNDER_18 { 
		get {
			return GetInt("PURCHASE_LIMIT_UNDER_18");
		}
	}

	/// <summary>コインの購入制限枚数（～20歳）取得用.</summary>
	public static int PURCHASE_LIMIT_UNDER_20 { 
		get {
			return GetInt("PURCHASE_LIMIT_UNDER_20");
		}
	}

	/// <summary>最大の連続注文数.</summary>
	public static int MAX_ORDER_COUNT { 
		get {
			return GetInt("MAX_ORDER_COUNT");
		}
	}

	/// <summary>ストレージのサイズ取得用.</summary>
	public static int MAX_STORAGE_COUNT {
		get {
			return GetInt("MAX_STORAGE_COUNT");
		}
	}

	/// <summary>部屋のサイズを拡張するのに必要なコイン取得用.</summary>
	public static int PAID_COIN_AMOUNT_EXTENSION_ROOM { 
		get {
			return GetInt("PAID_COIN_AMOUNT_EXTENSION_ROOM");
		}
	}

	/// <summary>部屋の最大幅.</summary>
	public static int MAX_ROOM_WIDTH { 
		get {
			return GetInt("MAX_ROOM_WIDTH");
		}
	}

	/// <summary>部屋の最大奥行き.</summary>
	public static int MAX_ROOM_DEPTH { 
		get {
			return GetInt("MAX_ROOM_DEPTH");
		}
	}

	/// <summary>部屋の最大高さ.</summary>
	public static int MAX_ROOM_HEIGHT { 
		get {
			return GetInt("MAX_ROOM_HEIGHT");
		}
	}

	/// <summary>部屋の最小幅.</summary>
	public static int MIN_ROOM_WIDTH { 
		get {
			return GetInt("MIN_ROOM_WIDTH");
		}
	}

	/// <summary>部屋の最小奥行き.</summary>
	public static int MIN_ROOM_DEPTH { 
		get {
			return GetInt("MIN_ROOM_DEPTH");
		}
	}

	/// <summary>部屋の最小高さ.</summary>
	public static int MIN_ROOM_HEIGHT { 
		get {
			return GetInt("MIN_ROOM_HEIGHT");
		}
	}

	/// <summary>キスの解除に必要なランク.</summary>
	public static int KISS_TRUST_RANK { 
		get {
			return GetInt("KISS_TRUST_RANK");
		}
	}

	/// <summary>信頼度の最大ランク.</summary>
	public static int MAX_TRUST_RANK { 
		get {
			return GetInt("MAX_TRUST_RANK");
		}
	}

	/// <summary>キャラクターの最大フォロー数.</summary>
	public static int MAX_FOLLOW_COUNT { 
		get {
			return GetInt("MAX_FOLLOW_COUNT");
		}
	}

	/// <summary>次のリセット日取得用.</summary>
	public static DateTime NEXT_RESET_DAY { 
		get {
			// RESET_DATE_TIMESTAMP feeds both reset-date properties. The weekly variant adds the
			// day-of-week string, so changing this key moves both results.
			int timestampMin = GetInt("RESET_DATE_TIMESTAMP");
			return AppDateTime.GetTommorow(timestampMin);
		}
	}

	/// <summary>次のリセット日取得用(%週間取得).</summary>
	public static DateTime NEXT_RESET_DATE_OF_WEEK { 
		get {
			// Passed on as the raw master string. It is null when the key or the config dictionary
			// is missing.
			string day	   = GetValue("RESET_DAY_OF_WEEK");
			int timestampMin = GetInt("RESET_DATE_TIMESTAMP");

			return AppDateTime.GetNextWeekDay( day, timestampMin);
		}
	}

	/// <summary>使用可能な色.</summary>
	public static string RADIO_COLORS { 
		get {
			return GetValue("RADIO_COLORS");
		}
	}

	/// <summary>レベルアップ経験値の定数1.</summary>
	public static float LVUP_EXP_CONST_1 { 
		get {
			return GetFloat("LVUP_EXP_CONST_1");
		}
	}

	/// @copydoc LVUP_EXP_CONST_1
	public static float LVUP_EXP_CONST_2 { 
		get {
			return GetFloat("LVUP_EXP_CONST_2");
		}
	}

	/// <summary>お気に入りの部屋の最大数.</summary>
	public static int FAVORITE_ROOM_MAX_COUNT { 
		get {
			return GetInt("FAVORITE_ROOM_MAX_COUNT");
		}
	}

	/// <summary>特別な客が来訪するのに必要なゲージ量. order_game_results.special_consumptions>=ENCOUNT_SPECIAL_CUSTOMER_GAUGE でくる.</summary>
	public static float ENCOUNT_SPECIAL_CUSTOMER_GAUGE { 
		get {
			return GetFloat("ENCOUNT_SPECIAL_CUSTOMER_GAUGE");
		}
	}

	/// <summary>ヒロインガチャ比率用.</summary>
	public static string CHARA_TRUST_LOTTERY { 
		get {
			return GetValue("CHARA_TRUST_LOTTERY");
		}
	}

	/// <summary>Time.time秒毎に特定演出(現状ポワポワ系)のキャラクターにイベント発生を許可する.</summary>
	public static int ORDER_MEMORY_AVATAR_EEFECT_INTARVAL {
		get {
			return GetInt("ORDER_MEMORY_AVATAR_EEFECT_INTARVAL");
		}
	}

	/// <summary>演出を発生させるか試す処理の基礎確率.</summary>
	public static int ORDER_MEMORY_AVATAR_EEFECT_BASE_RATE{
		get {
			return GetInt("ORDER_MEMORY_AVATAR_EEFECT_BASE_RATE");
		}
	}

	/// <summary>コンボ数分だけ加算する確率.</summary>
	public static int ORDER_MEMORY_AVATAR_EEFECT_COMBO_RATE{
		get {
			return GetInt("ORDER_MEMORY_AVATAR_EEFECT_COMBO_RATE");
		}
	}

	public static float BAR_STORY_BALLOON_APPEAR_RATE{
		get {
			return GetFloat("BAR_STORY_BALLOON_APPEAR_RATE");
		}
	}


	public static float PZ_TOUCH_AVATAR_EEFECT_BASE_RATE{
		get {
			return GetFloat("PZ_TOUCH_AVATAR_EEFECT_BASE_RATE");
		}
	}

	/// <summary>UUIDログインが許可されているuser_id.</summary>
	public static string DUMMY_USER_ID{ 
		get {
			return GetValue("DUMMY_USER_ID");
		}
	}

	// -------------------------------------------------
	// Privateメソッド
	// -------------------------------------------------
	/// <summary>AppDate型のmstを取ってくる.</summary>
	/// @param[in] key AppData型で取ってきたいmstのconfig_key
	/// @return AppData型にしてmstをreturnする
	private static AppData GetAppData(string key){
		// Fetches the raw JSON text for the key. MiniJsonData.Deserialize then turns it into an
		// AppData, for example the INQUIRY_CATEGORY entry.
		string json = GetValue(key);

		if (string.IsNullOrEmpty (key)) {
			return null;
		}
		return MiniJsonData.Deserialize (json);
	}
	/// <summary>int型のmstを取ってくる.</summary>
	/// @param[in] key int型で取ってきたいmstのconfig_key
	/// @return int型にしてmstをreturnする。失敗する場合は-1
	private static int GetInt(string key){
		string str = GetValue(key);
		int data = -1;
		// Uses the default int parse with no number styles. Plain signed integers such as "300" or
		// "-5" parse, but "1,000" and "1.5" do not.
		int.TryParse(str, out data);
		return data;
	}

	/// <summary>float型のmstを取ってくる.</summary>
	/// @param[in] key float型で取ってきたいmstのconfig_key
	/// @return float型にしてmstをreturnする。失敗する場合は-1
	private static float GetFloat(string key){
		string str = GetValue(key);
		float data = -1;
		// Parsing uses the invariant culture, so "1.5" reads as 1.5 even on devices whose locale
		// uses a comma as the decimal mark. AllowThousands also lets "1,000.5" parse as 1000.5.
		float.TryParse(str, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out data);
		return data;
	}
	/// <summary>string型のmstを取ってくる.</summary>
	/// @param[in] key string型で取ってきたいmstのconfig_key
	/// @return mstの文字列フル
	private static string GetValue(string key){
		// MstConfigが無い、またはキーが無い場合はnullが返る
		if (Cache.mst.config == null) {
			// The config dictionary is checked before the key, so a missing dictionary and a
			// missing key both return null instead of throwing. GetInt, GetFloat and GetAppData
			// must each cope with that null.
			return null;
		}
		if( !Cache.mst.config.ContainsKey(key) ){
			return null;
		}
		// Only configValue is returned. The MstConfigData record's configKey is not used here.
		return Cache.mst.config[key].configValue;
	}
}
