/// <summary>
/// UserParamData
/// </summary>
using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

/// <summary>
/// Stores user parameters parsed from an AppData record. A second set of view fields lags behind
/// them and is stepped toward them for display, either at once or through a tween.
/// </summary>
public class UserParamData {
	
	// 基準
	private string _userId = DEFAULT_USER_ID;
	public string userId { get { return _userId; } protected set { _userId = value; } }
	public int rank { get; protected set; }
	public int money { get; protected set; }
	int _stamina;
	public int stamina {
		get {
			// A stored value at or above the maximum is returned as is, so stamina above
			// staminaMax is kept.
			if (_stamina >= staminaMax) {
				return _stamina;
			}
			if (AppDateTime.IsPast (staminaMaxDate)) {
				return staminaMax;
			}
			TimeSpan lt = AppDateTime.LimitTime (staminaMaxDate);
			int lts = (int)lt.TotalSeconds;
			// Each started recovery interval still missing counts as one point. For example,
			// staminaMax 100, CURE_HP_SECOND 300 and 1000 seconds left give ceil(3.33) = 4, so
			// stamina is 96. The result is floored at 0.
			int cut = (int)Math.Ceiling ((double)lts / MST_CONFIG.CURE_HP_SECOND);
			int ret = staminaMax - cut;
			if (ret < 0) {
				ret = 0;
			}
			return ret;
		}
	}
	public int staminaMax { get; protected set; }
	public DateTime staminaMaxDate { get; protected set; }
	public TimeSpan staminaLimit {
		get {
			return AppDateTime.LimitTime (staminaMaxDate);
		}
	}
	public int episode { get; protected set; }
	public int roomStorageCount { get; protected set; }
	public int roomStorageLimit { get; protected set; }
	public int mainRoomId { get; protected set; }
	/// <summary>
	/// Defaults to deck 1 until SetData reads main_deck_no.
	/// </summary>
	public int mainDeckId = 1;
	public UserDeckData mainDeck {
		get {
			// カード情報を展開することができないので軽微なバグ対策
			if (userId != Cache.user.param.userId) {
				return null;
			}
			return Cache.user.userDeck [mainDeckId];
		}
	}
	public int exp { get; protected set; }
	public int remainingExp { get; protected set; }
	public float nextExpRatio { get; protected set; }
	/// <summary>
	/// The total is the sum of paid and free-paid crystal.
	/// </summary>
	public int crystal { get { return paidCrystal + freePaidCrystal; } }
	public int paidCrystal { get; protected set; }
	public int freePaidCrystal { get; protected set; }
	public string userName { get; protected set; }
	public string userComment { get; protected set; }
	public string userTitle { get; protected set; }
	public string gameId { get; protected set; }
	public string storyName { get; protected set; }
	public string roomName { get; protected set; }
	public int roomPlateId { get; protected set; }
	public int birthday { get; protected set; }
	public bool isProfileSet;
	public bool isStartDash;
	/// <summary>
	/// A step below 9999 counts as in tutorial. tutorialActionId drops the last two digits, so step
	/// 1203 gives 12.
	/// </summary>
	public bool isTutorial { get { return tutorialStep < 9999; } }
	public int tutorialStep { get; protected set; }
	public int tutorialActionId { get { return tutorialStep / 100; } }
	/// <summary>
	/// birthday is read as a zero-padded eight-digit yyyymmdd number. For example, 20010415 splits
	/// into 2001, 4 and 15, and 0 splits into zeros.
	/// </summary>
	public int birthdayYear { get { return int.Parse (string.Format ("{0:D8}", birthday).Substring (0, 4)); } }
	public int birthdayMonth { get { return int.Parse (string.Format ("{0:D8}", birthday).Substring (4, 2)); } }
	public int birthdayDay { get { return int.Parse (string.Format ("{0:D8}", birthday).Substring (6, 2)); } }
	public int GetUserAge () {
		// A value of 10000000 or below is treated as no birthday, and the method returns -1.
		if (birthday <= 10000000) {
			return -1;
		}
		DateTime n = AppDateTime.Now;
		int age = n.Year - birthdayYear;
		// The age is one less when this year's birthday has not yet come. For example, birth month
		// 4 day 15 compared in month 3 removes one year.
		if ((n.Month < birthdayMonth) || ((n.Month == birthdayMonth) && (n.Day < birthdayDay))) {
			age --; //誕生日前
		}
		return age;
	}
	
	// センターカード
	public UserCardData userLeaderCard { get; protected set; }
	public int mainCenterCardId { get; protected set; }
	public long mainCenterCardUniqueId { get; protected set; }
	public int mainCenterCardLevel { get; protected set; }
	public int mainCenterCardEvolCount { get; protected set; }
	public int mainCenterCardLeaderSkillId { get; protected set; }
	public int mainCenterCardUniqueSkillId { get; protected set; }
	public int mainCenterCardAttributeValueSmile { get; protected set; }
	public int mainCenterCardAttributeValueCool { get; protected set; }
	public int mainCenterCardAttributeValuePassion { get; protected set; }
	public int mainCenterCardIllustType { get; protected set; }
	
	// デフォルトユーザーのIDを取得する用
	public const string DEFAULT_USER_ID = "-1";
	
	//////////////////////////////////////////////////
	// 補助
	//////////////////////////////////////////////////
	
	// コンストラクタ
	public UserParamData () {
	}

	public UserParamData (AppData in_appData) {
		SetData (in_appData);
	}
	
	// データを登録する
	public void SetData (AppData in_appData) {
		// Null or empty data logs an error and returns, so every field keeps its previous value.
		if (in_appData == null || in_appData.Count == 0) {
			AppDebug.LogError("nothing user param data", "Develop");
			return;
		}
		// These first fields are read without a ContainsKey check, unlike most fields further
		// down.
		userId = (string)in_appData ["user_id"];
		rank = (int)in_appData ["rank"];
		userName = (string)in_appData ["nickname"];
		userComment = (string)in_appData ["comment"];
		mainDeckId = (int)in_appData ["main_deck_no"];
		gameId = in_appData.ContainsKey ("my_game_id") ? (string)in_appData ["my_game_id"] : "0";
		bool isExp = in_appData.ContainsKey ("exp");
		exp = isExp ? (int)in_appData ["exp"] : 0;
		// The rank bases set the progress values. With a base of 100 for this rank, 200 for the
		// next and exp 150, remainingExp is 50 and nextExpRatio is 0.5.
		int currentRankExp = Cache.mst.GetRankBaseExp (rank);
		int nextRankExp = Cache.mst.GetRankBaseExp (rank + 1);
		remainingExp = nextRankExp - exp;
		nextExpRatio = (float)(exp - currentRankExp) / (float)(nextRankExp - currentRankExp);
		bool isTitle = in_appData.ContainsKey ("title");
		userTitle = isTitle ? (string)in_appData ["title"] : string.Empty;
		bool isMoney = in_appData.ContainsKey ("game_coin");
		money = isMoney ? (int)in_appData ["game_coin"] : 0;
		bool isPCoin = in_appData.ContainsKey ("paid_coin");
		paidCrystal = isPCoin ? (int)in_appData ["paid_coin"] : 0;
		bool isFPCoin = in_appData.ContainsKey ("free_paid_coin");
		freePaidCrystal = isFPCoin ? (int)in_appData ["free_paid_coin"] : 0;
		bool isStamina = in_appData.ContainsKey ("hp");
		_stamina = isStamina ? (int)in_appData ["hp"] : 0;
		bool isStaminaMax = in_appData.ContainsKey ("hp_max");
		staminaMax = isStaminaMax ? (int)in_appData ["hp_max"] : 0;
		// The full-stamina time is change_hp_date, or now if that is absent, pushed forward by the
		// missing points times CURE_HP_SECOND. For example, hp 90 of 100 at 300 seconds each adds
		// 3000 seconds. The stamina getter counts down from this time.
		DateTime sd = AppDateTime.Now;
		if (in_appData.ContainsKey ("change_hp_date")) {
			sd = (DateTime)in_appData ["change_hp_date"];
		}
		staminaMaxDate = sd;
		if (_stamina < staminaMax) {
			int lessHp = staminaMax - _stamina;
			int lessSecond = lessHp * MST_CONFIG.CURE_HP_SECOND;
			staminaMaxDate = staminaMaxDate.AddSeconds (lessSecond);
		}
		// These two flags change only when their key is present. Otherwise they keep the values
		// from an earlier SetData call.
		if (in_appData.ContainsKey ("profile_set_flg")) {
			isProfileSet = (int)in_appData ["profile_set_flg"] == 0 ? false : true;
		}
		if (in_appData.ContainsKey ("is_start_dash")) {
			isStartDash = (int)in_appData ["is_start_dash"] == 0 ? false : true;
		}
		bool isEpisode = in_appData.ContainsKey ("episode");
		episode = isEpisode ? (int)in_appData ["episode"] : 0;
		bool isRoomStorageCount = in_appData.ContainsKey ("room_storage_count");
		roomStorageCount = isRoomStorageCount ? (int)in_appData ["room_storage_count"] : 0;
		bool isRoomStorageLimit = in_appData.ContainsKey ("room_storage_count_max");
		roomStorageLimit = isRoomStorageLimit ? (int)in_appData ["room_storage_count_max"] : 0;
		bool isMainRoomId = in_appData.ContainsKey ("main_room_id");
		// The room and plate ids default to 1, while the counts default to 0.
		mainRoomId = isMainRoomId ? (int)in_appData ["main_room_id"] : 1;
		storyName = in_appData.ContainsKey ("story_name") ? (string)in_appData ["story_name"] : string.Empty;
		roomName = in_appData.ContainsKey ("room_name") ? (string)in_appData ["room_name"] : string.Empty;
		roomPlateId = in_appData.ContainsKey ("room_plate_id") ? (int)in_appData ["room_plate_id"] : 1;

		// A missing or null birthday becomes 0, which GetUserAge reports as -1.
		if (in_appData.ContainsKey ("birthday") && !(in_appData["birthday"].isNull)) {
			birthday = in_appData.ContainsKey ("birthday") ? (int)in_appData ["birthday"] : 0;
		} else {
			birthday = 0;
		}
		
		// The step defaults to 1000 and is raised to at least 1000. It is then passed through
		// AppMgrs.tutorial.GetTutorialStep, which decides the stored value.
		tutorialStep = in_appData.ContainsKey ("tutorial_step") ? (int)in_appData ["tutorial_step"] : 1000;
		if (tutorialStep < 1000) {
			tutorialStep = 1000;
		}
		tutorialStep = AppMgrs.tutorial.GetTutorialStep (tutorialStep);

		// The leader card is built from the whole record. The main_leader_card_* keys are read
		// without presence checks.
		userLeaderCard = new UserCardData (in_appData);
		mainCenterCardId = (int)in_appData ["main_leader_card_id"];
		mainCenterCardUniqueId = (long)in_appData ["main_leader_card_unique_id"];
		mainCenterCardLevel = (int)in_appData ["main_leader_card_lv"];
		mainCenterCardEvolCount = (int)in_appData ["main_leader_card_is_evolved"];
		mainCenterCardLeaderSkillId = (int)in_appData ["main_leader_card_leader_skill_id"];
		mainCenterCardUniqueSkillId = (int)in_appData ["main_leader_card_action_skill_id"];
		mainCenterCardAttributeValueSmile = (int)in_appData ["main_leader_card_attr_value_red"];
		mainCenterCardAttributeValueCool = (int)in_appData ["main_leader_card_attr_value_blue"];
		mainCenterCardAttributeValuePassion = (int)in_appData ["main_leader_card_attr_value_yellow"];
		mainCenterCardIllustType = (int)in_appData ["main_leader_card_illust_type"];
	}
	
	// データを登録する
	public void SetTmpRoomPlateId (int roomPlateId) {
		// Overrides the plate id only until the next SetData call.
		this.roomPlateId = roomPlateId;
	}
	
	// チュートリアルの設定
	public void ForceUpdateTutorialStep (int tutorialStep) {
		this.tutorialStep = tutorialStep;
	}


	//////////////////////////////////////////////////
	// 見える化用
	//////////////////////////////////////////////////
	
	// 補助情報
	// パワーアップ演出のために持つ
	public int viewRank { get; private set; }
	public int viewMoney { get; private set; }
	public int viewCrystal { get; private set; }
	public int viewStamina { get; private set; }
	public int viewExp { get; private set; }
	public float viewNextExpRatio { get; private set; }
	public int viewRemainingExp { get; private set; }
	/// <summary>
	/// True only while the tweened SetViewParams is running. OnComplete sets it back to false.
	/// </summary>
	public bool isViewParamsAnim { get; private set; }

	// 見えるデータを最新データへ更新
	public void SetViewParams () {
		// Copies the current values into the view fields at once. The stamina value is the
		// time-based value from the getter at this moment.
		viewRank = rank;
		viewMoney = money;
		viewCrystal = crystal;
		viewStamina = stamina;
		viewExp = exp;
		viewNextExpRatio = nextExpRatio;
		viewRemainingExp = remainingExp;
		// ここで改めて設定しないと+表記で表示される不具合の対策
		viewRemainingExp = Mathf.Max (0, viewRemainingExp);

		UserParamDataView.UpdateUserParamData ();
	}
	
	
	// 見えるユーザーデータを更新
	// ちょっと重いので使用性ないかも
	public void SetViewParams (float baseDuration, Action onDisplayed) {

		// Animates the view fields from their current shown values to the real ones and calls
		// onDisplayed when done.
		isViewParamsAnim = true;

		// The coin animation plays only when money has increased since the last shown value.
		if(money > viewMoney)
			AppMgrs.scene.headerCtrl.currentHeader.PlayCoinAnimation();
		
		// Kills a running tween first so two tweens never write the view fields at once.
		if (tweener != null) {
			tweener.Kill ();
		}

		int rankUpCount = rank - viewRank;
		int rankUpStep = 0;
		// Progress is split evenly into one segment per rank. For example, two rank-ups give
		// segments of 1/3, and with a baseDuration of 0.5 the total duration is 1.5.
		float oneRankProgress = 1f / (rankUpCount + 1);
		float rankProgress = 0f;
		float duration = baseDuration * (rankUpCount + 1);

		// 制御をせやすく始まりも数値を切り離す
		int startRank = viewRank;
		int startMoney = viewMoney;
		int startCrystal = viewCrystal;
		int startStamina = viewStamina;
		int startExp = viewExp;

		int viewCurrentRankExp;
		int viewNextRankExp;

		// Tweens a float from the getter's 0 up to 1, linearly over the duration. Each update
		// writes the interpolated view values from that progress.
		tweener = DOTween.To (rd, (progress) => {
			viewMoney = startMoney + (int)((money - startMoney) * progress);
			viewCrystal = startCrystal + (int)((crystal - startCrystal) * progress);
			// stamina is re-read every frame, so the target can move while the tween runs.
			viewStamina = startStamina + (int)((stamina - startStamina) * progress);

			if (rankUpCount == 0) {
				viewExp = startExp + (int)((exp - startExp) * progress);
			} else {
				// These bases come from viewRank as the previous frame left it. They are
				// recomputed after viewRank is updated below.
				viewCurrentRankExp = Cache.mst.GetRankBaseExp (viewRank);
				viewNextRankExp = Cache.mst.GetRankBaseExp (viewRank + 1);
				// The segment index and the fraction within it are derived from progress. For
				// example, progress 0.5 with segments of 1/3 gives step 1 and a fraction of 0.5.
				rankUpStep = (int)(progress / oneRankProgress);
				rankProgress = (progress - rankUpStep * oneRankProgress) / oneRankProgress;
				// The first segment fills from startExp up to the next rank's base. The last runs
				// from the current base to the real exp, and the middle segments cover whole
				// ranks.
				if (rankUpStep == 0) {
					viewExp = startExp + (int)((viewNextRankExp - startExp) * rankProgress);
				} else if (rankUpStep >= rankUpCount) {
					viewExp = viewCurrentRankExp + (int)((exp - viewCurrentRankExp) * rankProgress);
				} else {
					viewExp = viewCurrentRankExp + (int)((viewNextRankExp - viewCurrentRankExp) * rankProgress);
				}
			}

			// 更新
			viewRank = startRank + rankUpStep;
			viewCurrentRankExp = Cache.mst.GetRankBaseExp (viewRank);
			viewNextRankExp = Cache.mst.GetRankBaseExp (viewRank + 1);
			viewRemainingExp = Mathf.Max (0, viewNextRankExp - viewExp);
			// Clamped to 0..1 so the gauge never overshoots within a segment.
			viewNextExpRatio = Mathf.Clamp01 ((float)(viewExp - viewCurrentRankExp) / (float)(viewNextRankExp - viewCurrentRankExp));

			UserParamDataView.UpdateUserParamData ();
		}, 1, duration)
			.SetEase (Ease.Linear)
			.OnComplete (() => {
				// When the tween finishes, the tween reference is cleared and SetViewParams copies
				// the exact real values. This removes any rounding left from the last frame before
				// onDisplayed runs.
				isViewParamsAnim = false;
				tweener = null;
				SetViewParams ();
				if (onDisplayed != null) {
					onDisplayed();
				}
			});
	}

	/// <summary>
	/// Holds the running tween, or null when no animation is active.
	/// </summary>
	DG.Tweening.Tweener tweener;
	/// <summary>
	/// Always returns 0, giving each tween the same start value.
	/// </summary>
	static DOGetter<float> rd = () => 0f; // 0から1のtweenerを作りたいのでその対策

}
