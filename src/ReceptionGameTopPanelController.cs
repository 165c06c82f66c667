/*
 * Runs one reception timing mini-game as a per-frame state machine: Update dispatches on the step
 * field, and each step handler parks the machine in WAIT before its work, so a callback, coroutine
 * or tap has to move it on. A turn goes PREPARE (instantiate the turn's pattern and load the
 * target card), then START (cut-in, then show target and range), then PLAY (drain the timer), then
 * TURN_RESULT. A tap during PLAY measures how close each target sprite lies to the range sprites
 * and sets the judge value. CHANGE advances the turn and fires a FadeOut animation whose callback
 * returns to PREPARE, until the patterns run out and the FINISH, all-success and result screens
 * follow. Score, turn index, per-turn success and miss count live in the shared
 * ReceptionGameContext, which is saved through ReceptionGameStorage at the opening and at the end
 * and restored when temporary data exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DEFINE = DEFINE_APP.RECEPTION_GAME;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 受付ゲームトップ画面
/// </summary>
//--------------------------------------------
public class ReceptionGameTopPanelController : ReceptionGameBasePanelController, ReceptionGameStorage.IReceptionGameStorage, IPointerDownHandler
{
	// ゲームの状態(処理順)
	public enum STEP
	{
		/// <summary>
		/// Idle state: handlers switch to it on entry so Update does not repeat them, and only
		/// callbacks, the start coroutine or taps leave it.
		/// </summary>
		WAIT,
		OPENING,
		LEADER_SKILL_CHECK,
		PREPARE,
		START,
		PLAY,
		JUDGE,
		/// <summary>
		/// Entered from MoveToNextTurn; StepChange either ends the game or fires the FadeOut
		/// trigger, whose animator callback set in InitGameBase brings the machine back to PREPARE.
		/// </summary>
		CHANGE,
		TURN_RESULT,
		RESULT_ANIMATION,
		FINISH,
	}

	// 要素達
	[SerializeField] private GameCardSkillComponent	gameCardSkillComp				= null;

	[SerializeField] private EarningsCounter scoreCounter							= null;	// スコア
	[SerializeField] private GameTimerGaugeComponent	gaugeTimer					= null; //タイマーゲージ
	[SerializeField] private GameObject objUI										= null; // ボタンはUIのGameObjectより前面に表示されるため親のUIもアクティブにする
	[SerializeField] private GameObject objPatternPartsParent						= null; // パターンを置く場所（原点）
	[SerializeField] private ButtonComponent btnPause								= null; // ポーズボタン
	[SerializeField] private GameObject objTimeLimitGauge							= null;

	//表示CardCharaImageView
	[SerializeField] private GameImageView targetCardCharaImageView					= null; //表示CardCharaImageView
	[SerializeField] private GameImageView targetCardFadeImageView					= null; //表示CardCharaImageView
	//CardCharaAnimator
	[SerializeField] private Animator cardCharaAnimator								= null;
	[SerializeField] private GameObject objdeckCardsParent							= null; // サムネのParents
	[SerializeField] private GameObject objDeckCardDataView							= null; // サムネのParents
	[SerializeField] private GameObject prefabSuccessAnimator						= null; // 成功時のエフェクト用プレハブ
	[SerializeField] private GameObject objTextScore								= null; // スコア加算を表示する
	[SerializeField] private GameObject objSuccess									= null; // HIT!（成功）の演出を表示するオブジェクト
	[SerializeField] private GameObject objFail										= null; // MISS!（失敗）の演出を表示するオブジェクト
	[SerializeField] private GameObject objFinish									= null; // FINISH!表示用
	[SerializeField] private GameObject objAllSuccess = null;
	[SerializeField] private Text txtScoreAllSuccess = null;

	// チュートリアル関連
	[SerializeField] private ReceptionGameTutorialManager gameTutorialManager		= null;
	// デバッグスキップ
	[SerializeField] private ButtonComponent debugSkipButton						= null;

	/// <summary>
	/// Instantiated only on turn 0 of a tutorial run, where TutorialInitialize writes them over the
	/// first two entries of playPatternArray.
	/// </summary>
	[SerializeField] private ReceptionGamePattern patternTutorial					= null;
	[SerializeField] private ReceptionGamePattern patternTutorial2					= null;

	// 易しい
	[SerializeField] private ReceptionGamePattern[] easyPatternArray				= null;
	// 普通
	[SerializeField] private ReceptionGamePattern[] normalPatternArray				= null;
	// 難しい
	[SerializeField] private ReceptionGamePattern[] hardPatternArray				= null;

	// 3つの難易度のパターンが入った配列
	[SerializeField] private ReceptionGamePattern[][] allPatternArrayList			= null;

	[SerializeField] private GameGradeGaugeComponent gameGradeGaugeComponent	= null; //グレードゲージコンポーネント


	// 変数
	private ReceptionGameContext gmContext = null;

	private SpriteRenderer[] spriteTargetArray										= null;		// ターゲット
	private SpriteRenderer[] spriteRangeArray										= null;		// 範囲
	
	private GameObject objSuccessAnimator											= null;

	/// <summary>
	/// Built once by CreatePlayPatterns, one inactive instance per turn; currentTurn indexes it,
	/// and its length decides when the game ends.
	/// </summary>
	private ReceptionGamePattern[] playPatternArray									= null;		// 選ばれたパターンのインスタンス
	/// <summary>
	/// Holds one thumbnail per deck card plus one for the support card; the empty-slot thumbnails
	/// are not added, and a non-empty list stops CreateDeckCardThumbs from building a second set.
	/// </summary>
	private List<GameDeckCardDataView> deckCardDataViewList							= new List<GameDeckCardDataView>(); // デッキカードのサムネ

	// 判定用
	private STEP step = STEP.WAIT;
	/// <summary>
	/// isScoreUIUpdate and tempScore drive the counting-up score display: tempScore is the value
	/// shown, and UpdateScoreText moves it towards gmContext.score while the flag is set.
	/// </summary>
	private bool isScoreUIUpdate			= false;
	private int tempScore					= 0;
	/// <summary>
	/// Elapsed turn time in hundredths of a second (Time.deltaTime * 100 per frame), reset to zero
	/// by ResetTimerGauge.
	/// </summary>
	private float timer						= 0F;
	/// <summary>
	/// Extra seconds from ExtendTime, added to the master turn time in GetToalLimitTime.
	/// </summary>
	private float plusTimer					= 0F;
	/// <summary>
	/// Set when the gauge empties; blocks taps and further PLAY updates until ShowResult clears it.
	/// </summary>
	private bool isTimeUp					= false;
	private bool isSuccess					= false;
	
	private Vector3 targetCharaDefaultPos;
	/// <summary>
	/// Outcome of the current turn's tap; StepPlay, OnTapView and ShowResult treat values above
	/// zero as a hit, and StepChange resets it to FAIL for the next turn.
	/// </summary>
	public DEFINE_APP.RECEPTION_GAME.JUDGE judge;

	private static System.Action acs;
	private static System.Collections.Generic.Dictionary<string, int> act;

// 受け継ぐ基底クラスで実装
	//--------------------------------------------
	protected override void InitGameBase()
	{
		// データ復元
		this.CheckIfTemporaryDataExist();

		// レスマのボタン用
		this.btnPause.BtnInit(this.OnPause, ButtonComponent.Trigger.OnClick);
		
		// チュートリアル関連
		this.DebugInit();
		// The tutorial manager gets TutorialInitialize to set up its patterns and JudgeTap so that
		// demo taps are measured the same way as normal play.
		this.gameTutorialManager.Init(this, this.TutorialInitialize, this.JudgeTap);

		// コンテキスト取得
		if (this.gmContext == null) 
		{
			// Runs only when CheckIfTemporaryDataExist did not already restore a context through
			// SetTemporaryData, so a resumed game keeps its turn and score.
			this.gmContext = new ReceptionGameContext(this.context, (int)this.context.selectedCustomer.difficultyId, this);
		}

		// ゲーム結果の初期化
		this.objFinish.GetComponent<GameResultComponent>().Init(this);
		this.objSuccess.GetComponent<GameResultComponent>().Init(this);
		this.objFail.GetComponent<GameResultComponent>().Init(this);
		this.objAllSuccess.GetComponent<GameResultComponent>().Init(this);

		// パターンの初期化
		this.allPatternArrayList = new []{this.easyPatternArray, this.normalPatternArray, this.hardPatternArray};

		// カードキャラReadyアニメーション初期化
		this.cardCharaAnimator.GetComponent<GameCardCharaImgAnimManager>().Init(() => { 
		    // さらに個別のアニメーション
			this.MakeCharaImageDefaultStatus();
		    // ゲームスタート
			this.step = STEP.PREPARE;		//ターゲットの生成
		});
		// Setting OPENING here is what first takes the state machine out of WAIT.
		this.callBackInitialize = () => 
		{
			this.step = STEP.OPENING;
		};

		//コンボゲージ
		if (this.gmContext.currentTurn == 0)
		{
			// Only on turn 0, so a game resumed at a later turn does not reinitialize the grade
			// gauge.
			this.gameGradeGaugeComponent.Init(this.context.selectedCustomer, this.gmContext.score);
		}
		//スコア初期化
		this.scoreCounter.Set(0,string.Empty);
	}
	
// 更新
	//--------------------------------------------
	private void Update() 
	{
		// ポーズ中
		if (this.gmContext != null && this.isInPause) 
		{
			// Pausing freezes the timer, the score count-up and every step transition at once.
			return;
		}
		// スコア表示の更新
		this.UpdateScoreText ();

		// Most handlers set WAIT on entry and run once per transition; PLAY keeps running every
		// frame until time runs out or a hit is judged.
		switch(this.step)
		{
		case STEP.WAIT:				// 何もしない

			break;

		case STEP.OPENING:			// オープニング

			this.StepOpening();

			break;
		case STEP.LEADER_SKILL_CHECK:			// リーダースキル確認（演出）

			this.StepLeaderSkillCheck();

			break;

		case STEP.PREPARE:			// 1ターン目の準備

			this.StepPrepare();

			break;
		case STEP.START:			// ゲームスタート

			// stepStart sets WAIT before its first yield, so only one coroutine is started per
			// turn.
			StartCoroutine(this.stepStart());
			
			break;
		case STEP.PLAY:				// プレイ中

			this.StepPlay();

			break;
		case STEP.JUDGE:			// 判定

			this.StepJudge();

			break;

		case STEP.TURN_RESULT:			// ターン毎の結果

			this.StepTurnResult();

			break;

		case STEP.CHANGE:			// ターン変更

			this.StepChange();

			break;
		case STEP.RESULT_ANIMATION:			// リザルト アニメーション

			this.StepResultAnimation();

			break;

		case STEP.FINISH:			// ゲーム終了

			this.StepFinish();

			break;
		}
	}
	
// 【パターンの生成】
	//--------------------------------------------
	public void CreatePlayPatterns()
	{
		// タイマーも0に戻す
		this.ResetTimerGauge ();

		// 成功時のアニメーションオブジェクトの削除
		if (this.objSuccessAnimator != null) 
		{
			// Clears the hit effect left over from the previous turn before the next pattern
			// appears.
			Destroy (this.objSuccessAnimator.gameObject);
		}

		// Pattern instances are created only on the first call; later turns reuse the same array
		// and pick the entry at currentTurn.
		if (this.playPatternArray == null) 
		{
			
//			パターンのパターンリストを取得する
			var patternList = this.gmContext.GetPlayPatternList(this.allPatternArrayList);

			var tmpList = new List<ReceptionGamePattern>();
			// パターンの数だけ生成する
			for (int i = 0; i < patternList.Count; i++)
			{
				var insPattern = this.prefabInstantiate (this.objPatternPartsParent, patternList[i].gameObject);
				// Kept inactive until stepStart activates the current turn's pattern after the
				// cut-in.
				insPattern.SetActive (false);
				tmpList.Add(insPattern.GetComponent<ReceptionGamePattern>());
			}
			// リストから配列に変換する
			this.playPatternArray = tmpList.ToArray ();
		}

		// The current turn's target and range sprites become the ones that JudgeTap measures and
		// SetAnimationStartPos offsets.
		this.spriteTargetArray = this.playPatternArray [this.gmContext.currentTurn].spriteTargetArray;
		
		this.spriteRangeArray = this.playPatternArray [this.gmContext.currentTurn].spriteRangeArray;

		UtilComponent.SetActive(this.playPatternArray [this.gmContext.currentTurn].objRange, true);
		UtilComponent.SetActive(this.playPatternArray [this.gmContext.currentTurn].objTarget, true);
		
		this.SetAnimationStartPos();
	}
	
	//-------------------------------------------
	private void SetAnimationStartPos()
	{
		// Demo play leaves the patterns' start points as they are.
		if (this.gameTutorialManager.isDemoPlayMode)
		{
			return;
		}
		
		// targetの移動軌跡に対するランダムな開始地点。ランダムの最大数値は試して調整した
		var randomStartPoint = UnityEngine.Random.Range (1F, 1.9F);
		
		for (int i = 0; i < this.spriteTargetArray.Length; i++) 
		{
			var arr = this.spriteTargetArray[i].GetComponent<GameAnimationBaseComponent>();

			if (arr == null) { continue; }
			
			// One random value is shared by every sprite and divided by each component's
			// TimesSpeed, e.g. a draw of 1.5 with a speed of 3 gives a start point of 0.5.
			arr.SetStartPoint(randomStartPoint / arr.TimesSpeed());
		}
		
		for (int i = 0; i < this.spriteRangeArray.Length; i++) 
		{
			var arr = this.spriteRangeArray[i].GetComponent<GameAnimationBaseComponent>();
		
			if (arr == null) { continue; }
			
			arr.SetStartPoint(randomStartPoint / arr.TimesSpeed());
		}
	}
	
// スコアテキストの更新
	//--------------------------------------------
	private void UpdateScoreText()
	{
		// Runs on every unpaused frame but does work only while a score change is being animated.
		if (!this.isScoreUIUpdate) return;
		
		if (this.gmContext == null) 
		{
			return ;
		}
		
		if (this.tempScore == this.gmContext.score) 
		{
			return;
		}
			
		// Steps the shown value by one fiftieth of the real score per frame, so the count-up takes
		// about fifty frames; with a score of 10000 it rises by 200 each frame.
		this.tempScore += (int)(this.gmContext.score / 50);
		// Snaps to the real score once it is reached or passed, and also when the step rounds to
		// zero (score below 50) while nothing has been shown yet; the grade gauge is updated only
		// at that moment.
		if (this.tempScore >= this.gmContext.score || this.tempScore == 0) // オーバーフローチェック
		{
			this.tempScore = this.gmContext.score;
			this.isScoreUIUpdate = false;
			this.gameGradeGaugeComponent.UpdateGradeGaugeAndSprite(this.gmContext.score, () => { }); 
		}
		
		this.scoreCounter.Set (this.tempScore, string.Empty);

	}

// デッキカードサムネの生成
	//--------------------------------------------
	private void CreateDeckCardThumbs()
	{
		// GameDeckCardDataViewを消す
		if (this.deckCardDataViewList.Count > 0) return;
		
		
		// ユーザー（自分）のデッキのサムネを生成する
		for (int i = 0; i <= this.userDeckCardDataList.Count; i++) 
		{
			// サムネの生成
			var obj = this.prefabInstantiate (this.objdeckCardsParent, this.objDeckCardDataView, 1);
			
			// カードの作成
			var gameDeckCardDataView = obj.GetComponent<GameDeckCardDataView>();
			// The loop runs one step past the deck (<=), and that extra index builds the support
			// card's thumbnail, so a 4-card deck gives 5 entries.
			if (i != this.userDeckCardDataList.Count)  // 自分のデッキのデータの場合
			{
				gameDeckCardDataView.Init(this.userDeckCardDataList[i],
				                          null,
				                          null);
			} else { // サポートのデータの場合
				gameDeckCardDataView.Init(this.supportUserCardData,
				                          null,
				                          null);
			}
			// リストに入れておく
			this.deckCardDataViewList.Add(gameDeckCardDataView);
		}
		
		// 空の枠を作る
		for (int i = 0; i < DEFINE_APP.CARD.DECK_CARD_MAX - this.userDeckCardDataList.Count; i++) 
		{
			// サムネの生成
			var obj = this.prefabInstantiate (this.objdeckCardsParent, this.objDeckCardDataView, 1);
			
			// Filler slots fill up to DECK_CARD_MAX minus the deck size and are not added to
			// deckCardDataViewList, so they never get turn or result styling.
			var gameDeckCardDataView = obj.GetComponent<GameDeckCardDataView>();
			// サムネの影が邪魔なので非表示にする
			gameDeckCardDataView.RemoveImgShadow();
		}
	}

	//--------------------------------------------
	private void SetThumbCardsAppearance()
	{
		var isSuccess = false;
		
		for (int i = 0; i < deckCardDataViewList.Count; i++) 
		{
			var gameDeckCardDataView = deckCardDataViewList[i];
			
			// Arguments are: is this the current turn, has it already been played, and its
			// recorded result; with currentTurn 2, thumbnails 0 and 1 show as played and 2 as
			// current.
			isSuccess = this.gmContext.successArray[i];
			// 経過ターンか、まださわってないか、成功か、失敗か
			gameDeckCardDataView.SetThumbImgStatus((i == this.gmContext.currentTurn), (i + 1 <= this.gmContext.currentTurn), isSuccess);
		}
	}
	#region Steps
	/// <summary>
	/// Shows the opening title and moves to LEADER_SKILL_CHECK from its callback; the save, the
	/// customer info and the start voice run at once, before that callback.
	/// </summary>
	private void StepOpening()
	{
		this.step = STEP.WAIT;
		//DEFINEの文言は、playFabの表示なので難易度が変わっても変更しないように★2固定の表記とさせてもらっています。
		var title = DEFINE.difficultyTitleArray[(int)this.context.selectedCustomer.difficultyId-1];
		this.ShowOpening(title, () =>
		{
			this.step = STEP.LEADER_SKILL_CHECK;
		});
		
		// 戻ってきたデータの場合は除く
		if (!this.isDataSaved)
		{
			// The flag makes this opening save happen once with score 0; the closing save in
			// ShowResultText passes a different second argument and the final score.
			ReceptionGameStorage.DataSave(this, 1, this.context.selectedCustomer.customerType, 0);
			this.isDataSaved = true;
		}
		
		this.SetCustomerInfo();

		// The start voice uses the first deck card, so the deck must hold at least one card here.
		GameVoiceManager.PlayGameStartVoice(this.userDeckCardDataList[0], availableMiniGameVoice);
	}

	/// <summary>
	/// The leader-skill cut-in plays only on the first turn outside the tutorial; otherwise the
	/// machine goes straight to PREPARE.
	/// </summary>
	private void StepLeaderSkillCheck()
	{
		step = STEP.WAIT;

		//1ターン目のみ
		if (this.gmContext.currentTurn == 0 && !AppMgrs.tutorial.isTutorial)
		{
			CutInLeaderSkill(OnFinishLeaderSkillCutIn);
			return;
		}

		step = STEP.PREPARE;
	}

	private void OnFinishLeaderSkillCutIn()
	{
		step = STEP.PREPARE;
	}
	
	//--------------------------------------------
	private void StepPrepare()
	{
		// CreatePlayPatterns must run before SetTargetCardInfo, because the latter moves to START,
		// whose coroutine activates the pattern built here.
		this.step = STEP.WAIT;
		
		// パターンの生成
		this.CreatePlayPatterns();
		
		// ターゲットカードの情報の取得
		this.SetTargetCardInfo();
	}
	
	// ゲーム開始時の演出
	//--------------------------------------------
	private IEnumerator stepStart()
	{
		this.step = STEP.WAIT;
		
		this.objUI.SetActive(true);

		AppMgrs.audio.PlaySe ("se_gm_timing_characutin");
		
		//カットイン表示
		cardCharaAnimator.SetTrigger("FadeIN");

		if (!this.gameTutorialManager.isDemoPlayMode)
		{
			GameVoiceManager.PlayTimingGameCutInVoice(gmContext.targetCardData, availableMiniGameVoice);
		}
		
		// 表示の待ち時間
		yield return new WaitForSeconds(2F);
		
		// ターゲットやレンジの表示
		if (this.gameTutorialManager.isDemoPlayMode) // チュートリアル
		{
			// In demo play the pattern is not shown here and step stays WAIT; the tutorial script
			// advances, and its commands start the tutorial animation instead.
			AppMgrs.tutorial.NextAction ();
		}
		else
		{

			UtilComponent.SetActive(this.playPatternArray [this.gmContext.currentTurn].objRange, true);
			UtilComponent.SetActive(this.playPatternArray [this.gmContext.currentTurn].objTarget, true);
			this.playPatternArray [this.gmContext.currentTurn].gameObject.SetActive (true);
			// PLAY is reached only after the two-second cut-in wait, so the turn timer does not
			// run during it.
			this.step = STEP.PLAY;
		}
	}
	
	//--------------------------------------------
	private void StartGame()
	{		
		this.step = STEP.START;
	}
	
	// プレイ中の処理
	//--------------------------------------------
	private void StepPlay()
	{
		// A judged hit (judge above zero) or an expired timer freezes the gauge at its last value.
		if (this.isTimeUp || (int)judge > 0)
		{
			return;
		}
	
		this.timer += Time.deltaTime * 100;
		
		// viewTime is the remaining share of the turn: with mstTurnTime 5 and no extension the
		// limit is 500, and after 2 seconds timer is 200, so 100 - 20000/500 = 60, which becomes
		// 0.6 after scaling.
		var viewTime = 100 - (this.timer * 100) / this.GetToalLimitTime();
		viewTime *= 0.01F; // パーセンテージを戻す
		
		System.Action callback = null;
		
		if (viewTime <= 0F)
		{
			// 時間切れ
			this.isTimeUp = true;
			viewTime = 0F;
			
			// On timeout the gauge is set to zero first, then the callback moves the turn to
			// TURN_RESULT, which records it as a failure.
			callback = () => {
				this.step = STEP.TURN_RESULT;
			};
		}
		this.gaugeTimer.ForceSet (viewTime);
		if (callback != null && (int)judge <= 0) callback();
	}

	//--------------------------------------------
	private float GetToalLimitTime()
	{
		// Both parts are seconds scaled by 100 to match timer's hundredths; the ExtendTime value
		// is added on top of the master turn time.
		return (this.gmContext.mstTurnTime * 100) + (this.plusTimer * 100);
	}

	//--------------------------------------------
	private void ResetTimerGauge()
	{
		// Called from CreatePlayPatterns and StepChange, so each turn's timer starts from zero.
		this.timer = 0;
		
		this.gaugeTimer.InitGauge();
	}
	
	// 判定をまとめるメソッド
	//--------------------------------------------
	private void StepJudge()
	{
		this.OnTapView();
	}

	// ターン毎の結果
	//--------------------------------------------
	private void StepTurnResult()
	{
		this.step = STEP.WAIT;
		this.ShowResult();
	}
	
	private void ShowResult()
	{
		// リザルト表示
		// レンジ内にターゲットが入っているかどうか
		this.isSuccess = false;
		// Hits are the judge values above zero; a miss or a timeout leaves judge at or below zero.
		if ((int)judge > 0)
		{
			this.isSuccess = true;
		}
	
		// 成功か失敗かを記録しておく
		this.gmContext.successArray[this.gmContext.currentTurn] = this.isSuccess;
		
		// 失敗の場合
		if (!this.isSuccess) 
		{
			// 失敗のアニメーションを再生する
			this.StopAnimation();
			
			// 失敗の演出
			AppMgrs.audio.PlaySe ("se_gm_timing_fail");

			// 失敗したターンの数を増やす
			this.gmContext.missCount += 1;

			UtilComponent.SetActive(this.objFail, true);
		}
		
		// 成功の場合
		if (this.isSuccess) 
		{
			// 成功のアニメーションを再生する
			this.StopAnimation();
			
			// beforeScore is captured before ScoreUpdateAction, so the popup at the end of this
			// block shows only this turn's gain.
			gmContext.beforeScore = gmContext.score;
			//追加スコアを計算
			ScoreUpdateAction();
			//HIT!文言表示
			this.isScoreUIUpdate = true;
			//ヒット文言が出たらボイスを再生
			GameVoiceManager.PlaySuccessVoice(gmContext.targetCardData, availableMiniGameVoice);
			// 成功の演出
			AppMgrs.audio.PlaySe ("se_gm_timing_success");
			//ヒットわに表示
			UtilComponent.SetActive(this.objSuccess, true);
			//得点加算述低表示し始める
			UtilComponent.SetActive(this.objTextScore, true);
			this.objTextScore.GetComponent<GameScoreResultComponent>().SetScore(gmContext.score - gmContext.beforeScore);
		}
		
		// １ターン終了時のタイマーの判定をなくす
		this.isTimeUp = false;
	}
	
	// ターンの変更
	//--------------------------------------------
	public void MoveToNextTurn()
	{
		// Hides the HIT and MISS overlays; StepChange then advances the turn on the next unpaused
		// frame.
		UtilComponent.SetActive(this.objSuccess, false);
		UtilComponent.SetActive(this.objFail, false);

		this.step = STEP.CHANGE;

		this.isSuccess = false;
	}

	// キャラ画像を初期の位置と不透明度に戻す
	//--------------------------------------------
	public void MakeCharaImageDefaultStatus()
	{
		// Restores both character views to the stored position and full opacity; it runs from the
		// animator callback just before PREPARE.
		this.targetCardCharaImageView.transform.localPosition = this.targetCharaDefaultPos;
		var charaColor = this.targetCardCharaImageView.targetTexture.color;
		charaColor.a = 1F;
		this.targetCardCharaImageView.targetTexture.color = charaColor;

		this.targetCardFadeImageView.transform.localPosition = this.targetCharaDefaultPos;
		var fadeColor = this.targetCardFadeImageView.targetTexture.color;
		fadeColor.a = 1F;
		this.targetCardFadeImageView.targetTexture.color = fadeColor;
	}

	//--------------------------------------------
	private void StepChange()
	{
		this.step = STEP.WAIT;

		// Resetting judge to FAIL re-enables StepPlay and taps for the next turn.
		this.judge = DEFINE.JUDGE.FAIL;

		if (this.playPatternArray != null) 
		{
			for (int i = 0; i < this.playPatternArray.Length; i++) 
			{
				UtilComponent.SetActive(this.playPatternArray[i].objRange,false);
				UtilComponent.SetActive(this.playPatternArray[i].objTarget,false);
			}
		}
		
		this.gmContext.currentTurn += 1;
		
		// カードサムネの見た目の変更
		this.SetThumbCardsAppearance();

		// 終了の確認
		if (this.gmContext.currentTurn >= this.playPatternArray.Length) 
		{
		    // After the last pattern the game goes to the finish overlay without fading to another
		    // card.
		    this.step = STEP.RESULT_ANIMATION;	//エフェクト
			return;
		}
		
		// カードのフェードアウト再生＆次のカードを表示する
		this.cardCharaAnimator.SetTrigger("FadeOut");

		// タイマーも0に戻す
		this.ResetTimerGauge ();
		
		// 成功時のアニメーションオブジェクトを消去
		Destroy(this.objSuccessAnimator);
	}
	
	// 最終リザルト・結果発表
	//--------------------------------------------
	private void StepResultAnimation()
	{
		// Shows the final score at once instead of counting up, and disables pause below because
		// no turn remains.
		this.step = STEP.WAIT;
		
		// スコアのアップデート
		this.tempScore = this.gmContext.score;
		this.scoreCounter.Set (this.tempScore, string.Empty);
		
		// 結果の演出
		AppMgrs.audio.PlaySe ("se_gm_timing_finish");

		this.objFinish.SetActive(true); // FINISH!演出表示用のオーバーレイを表示
		this.btnPause.SetEnabled(false);
	}
	
	// クリックイベント
	//--------------------------------------------
	public void MoveToFinish()
	{
		// 表示しているFinish演出を消去
		this.objFinish.SetActive(false);
		
		// All-success needs zero misses and at least five finished turns, so a shorter game never
		// gets the bonus.
		if ((this.gmContext.missCount == 0) && (this.gmContext.currentTurn >= 5))
		{
			// 全成功演出
			this.ShowAllSuccess();
		}
		else
		{
			// 結果発表
			this.FinishGame();	
		}
	}
	
	// 全成功演出
	private void ShowAllSuccess()
	{
		// scoreToAdd is the bonus alone: if GetFinalScore returned 12000 for a score of 10000,
		// 2000 is added and shown as "+2,000".
		var finalScore = GameCalculationFormula.TimingGame.GetFinalScore(this.gmContext.score ,this.gmContext.mstAllSuccessBonus);
		
		// 全成ボーナス分を足した数値を計算し直す
		var scoreToAdd = finalScore - this.gmContext.score;
		
		// スコアを上げる
		this.gmContext.UpdateScore(scoreToAdd);
		
		this.isScoreUIUpdate = true;
		// Calling UpdateScoreText here starts the count-up in the same frame.
		this.UpdateScoreText();

		UtilComponent.SetActive(this.txtScoreAllSuccess.gameObject, true);
		this.txtScoreAllSuccess.text = string.Format("+{0:#,0}", scoreToAdd);
		
		// AllSuccess演出を表示して、結果へ
		AppMgrs.audio.PlaySe ("se_gm_timing_allsucces");
		
		this.objAllSuccess.SetActive(true); // FINISH!演出表示用のオーバーレイを表示
	}
	
	// 結果の判定をして次いく
	public void FinishGame()
	{
		this.step = STEP.FINISH;
	}
	
	// ゲーム終了時の処理
	//--------------------------------------------
	private void StepFinish()
	{
		this.ShowResultText();
	}
	
	//--------------------------------------------
	public void ShowResultText()
	{
		// Saves the final score with a different second argument than the opening save, then hands
		// the score to GoResult.
		this.step = STEP.WAIT;

		//ここでスコアを保存する
		ReceptionGameStorage.DataSave(this, 2, this.context.selectedCustomer.customerType, this.gmContext.score);

		// 結果発表
		this.GoResult(this.gmContext.score, false);
	}
	#endregion Steps
	
	#region // ターゲットカードの情報の取得
	//--------------------------------------------
	private void SetTargetCardInfo()
	{
		if (this.gmContext.currentTurn == 0) 
		{
			this.targetCharaDefaultPos = this.targetCardCharaImageView.transform.localPosition;
			this.targetCharaDefaultPos = this.targetCardFadeImageView.transform.localPosition;
		}		
		// ターンがカードのリストの数を越えていたらリザルトへ移動
		if (this.gmContext.currentTurn >= this.userCardGameDataList.Count) 
		{
			// With fewer cards than patterns the game ends here, even if patterns remain.
			step = STEP.RESULT_ANIMATION;
		} 
		else 
		{
			// Each turn uses the deck card at the same index, so turn 2 shows the third card.
			this.gmContext.targetCardGameData 	= this.userCardGameDataList[this.gmContext.currentTurn];
			this.gmContext.targetCardData 		= this.gmContext.targetCardGameData.userCardData;
			// 解放フレーバーに合わせた差分に変更
			targetCardCharaImageView.LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, this.gmContext.targetCardData);
			targetCardFadeImageView.LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, this.gmContext.targetCardData);

			// サムネの生成
			this.CreateDeckCardThumbs();
			// CreateDeckCardThumbs builds thumbnails only on its first call; their appearance is
			// refreshed every turn.
			this.SetThumbCardsAppearance();

			this.step = STEP.START;
		}
	}
	#endregion
		
	#region // タップ判定
	//--------------------------------------------
	private void OnTapView()
	{
		//プレイ中以外はタップできない
		if (this.gmContext == null || this.isTimeUp || (int)judge > 0 || (this.step != STEP.PLAY && !this.gameTutorialManager.isDemoPlayMode))
		{
			return;
		}
		
		// チュートリアルで timing tap の時しかさわれない
		if (this.gameTutorialManager.isDemoPlayMode && !this.gameTutorialManager.isTutorialTapTiming) 
		{
			return;
		}
		
		// ここで判定をしている
		this.judge = DEFINE.JUDGE.FAIL;
		// Reached from OnPointerDown and StepJudge; outside demo play a tap counts only in PLAY
		// before the turn is decided. judge starts each tap as FAIL so JudgeTap only has to raise
		// it, and a turnTime of zero or less is a miss without measuring.
		if (this.gmContext.turnTime <= 0)
		{
			this.judge = DEFINE.JUDGE.FAIL;
		}
		else
		{
			this.JudgeTap();
		}
		
	    // Missの場合
		if (this.judge == DEFINE.JUDGE.FAIL) 
		{
			// A miss stops the pattern and marks the gauge but leaves step at PLAY, so the turn
			// ends when the timer runs out and is then recorded as a failure.
			AppMgrs.audio.PlaySe ("se_gm_timing_miss");
			
			// Missと同時にアニメーションを止める
			this.StopAnimation();

			this.gaugeTimer.SetMissed ();
			return;
		}
        else
		{
			// Missではない場合、成功時の演出を作成
			// ターゲットの数だけプレハブを出す
			for (int i = 0; i < this.spriteRangeArray.Length; i++) 
			{
				// One effect per range sprite is placed at that range's x and y with z set to 1;
				// objSuccessAnimator keeps the last one created.
				this.objSuccessAnimator = this.prefabInstantiate (this.objPatternPartsParent, this.prefabSuccessAnimator);
				//エフェクトを前へ
				objSuccessAnimator.transform.localPosition = new Vector3(this.spriteRangeArray[i].transform.localPosition.x,this.spriteRangeArray[i].transform.localPosition.y, (float)1);
			}
		}

		// Only a hit moves to TURN_RESULT straight from the tap.
		this.step = STEP.TURN_RESULT; // ターンの結果へ
	}
	
	// タップの位置が正しいかどうかの判定
	//--------------------------------------------
	private void JudgeTap ()
	{
		// Sprite widths are multiplied by 100 before halving to give the radii that are compared
		// with distances between local positions.
		float imageScale = 100;
		// A hit needs at least as many successful targets as there are range sprites.
		var amountOfTrue = this.spriteRangeArray.Length; // ターゲットに対して範囲が持っている数 Perfect成功可能か確認
		var successCount = 0; // ターゲットに対して範囲が持っている数
		var perfectSuccss = 0; // 完全成功
		// Perfect needs the distance under one tenth of the success threshold, or one fifth in
		// demo play.
		float dangerMargin = 10F; // ターゲットの外側ギリギリに明滅が入る問題の対策

		if (this.gameTutorialManager.isDemoPlayMode)
		{
			dangerMargin = 5F;
		}

		// 円の縁の分も計算できるように円の半径を出す
		for (int i = 0; i < this.spriteTargetArray.Length; i++)
		{
			var targetObj = this.spriteTargetArray[i];
			var tagetPosition = targetObj.transform.localPosition;
			var radiusTarget = (targetObj.sprite.bounds.size.x * imageScale) / 2f;

			float distance = 0f; // targetから一番近い距離を求める
			float radiusRange = 0f;

			for (int k = 0; k < this.spriteRangeArray.Length; k++)
			{
				var rangeObj = this.spriteRangeArray [k];
				// 画像の半径を求める
				if (radiusRange == 0f)
				{
					// The radius comes from the first range sprite and is reused for every
					// comparison.
					radiusRange = (rangeObj.sprite.bounds.size.x * imageScale) / 2f;
				}
				// 画像のローカル座標の距離を求める
				var tempDistance = Vector3.Distance (tagetPosition, rangeObj.transform.localPosition);

				// 最短距離を求める
				if (tempDistance < distance || distance == 0f) 
				{
					// distance keeps the nearest range for this target; 0 means it is not set yet.
					distance = tempDistance;
				}
			}

			// Each margin is scaled to the actual sprite size by the ratio of its margin constant
			// to the matching reference radius constant.
			var valueOfDangerZone = (radiusRange * DEFINE.TIMING_GAME_RANGE_MARGIN) / DEFINE.TIMING_GAME_RANGE_RADIUS;
			var valurOfTargetMargin = (radiusTarget * DEFINE.TIMING_GAME_TARGET_MARGIN) / DEFINE.TIMING_GAME_TARGET_RADIUS;

			// 判定　targetから一番近い距離 < (rangeの半径 - 境界線の数値) - (targetの半径 - 中心の数値)
			if (distance < (((radiusRange - valueOfDangerZone) - (radiusTarget - valurOfTargetMargin))))
			{
				// Example: range radius 100 with a danger zone of 10 and target radius 30 with a
				// margin of 5 give a threshold of 90 - 25 = 65; a target 40 away succeeds, and it
				// counts as perfect only under 6.5 with the margin of 10.
				successCount++;
				// Perfectの判定
				if (distance < (((radiusRange - valueOfDangerZone) - (radiusTarget - valurOfTargetMargin))) / dangerMargin)
				{
					perfectSuccss++;
				}
			} else
			{
				// A failing target sets FAIL, but the counts below still make the final decision.
				this.judge = DEFINE.JUDGE.FAIL;
			}
		}
		// 成功の判定
		if (successCount >= amountOfTrue)
		{
			this.judge = DEFINE.JUDGE.SUCCESS;
			// Perfectの判定
			if (perfectSuccss >= amountOfTrue)
			{
				this.judge = DEFINE.JUDGE.PERFECT_SUCCESS;
			}
		}
	}
	#endregion
	
// パターンの一時停止（再生停止）
	//--------------------------------------------
	private void StopAnimation()
	{
		// The arguments tell the pattern whether time ran out and whether the turn succeeded.
		this.playPatternArray [this.gmContext.currentTurn].StopAnimation (this.isTimeUp, this.isSuccess);
	}

	/// <summary>
	/// Ignored in demo play; stops the current pattern as if time had run out and sets isInPause,
	/// which makes Update return early.
	/// </summary>
	protected override void PauseStart()
	{
		if (this.gameTutorialManager.isDemoPlayMode)
		{
			return;
		}

		if (this.gmContext == null)
		{
			return;
		}

		if (this.playPatternArray != null && this.playPatternArray [this.gmContext.currentTurn] != null) 
		{
			this.playPatternArray [this.gmContext.currentTurn].StopAnimation (true, false);
		}

		this.isInPause = true;
    }

	protected override void PauseRelease()
	{
		if (this.gameTutorialManager.isDemoPlayMode)
		{
			return;
		}

		// After returning to the app, saved temporary data is loaded again before the pattern
		// resumes.
		if (this.isComeBack) 
		{
			if (ReceptionGameStorage.IsExistTemporarySaveData(this))
			{
				ReceptionGameStorage.DataLoad(this);
			}
		}
		if (this.playPatternArray != null && this.playPatternArray [this.gmContext.currentTurn] != null) 
		{
			this.playPatternArray [this.gmContext.currentTurn].RestartAnimation();
		}
		this.isInPause = false;
    }

	// 戻るなどのイベント
	//--------------------------------------------
	DEFINE_APP.PANEL_ID ReceptionGameStorage.IReceptionGameStorage.GetMainPanelId()
	{
		return DEFINE_APP.PANEL_ID.RECEPTION_TIMING_GAME;
	}
	//--------------------------------------------
	AppData ReceptionGameStorage.IReceptionGameStorage.GetSaveData() {
		// Save data comes from the context plus the support leader card.
		return this.gmContext.CreateSaveData(this.supportLeaderCardGameData);
	}
	//--------------------------------------------
	bool ReceptionGameStorage.IReceptionGameStorage.SetTemporaryData( AppData loadData ) {
		// Restores only when no context exists yet, as during InitGameBase's first
		// CheckIfTemporaryDataExist call; the restored context also replaces this panel's context.
		if (this.gmContext == null)
		{
			this.gmContext = new ReceptionGameContext(this);
			var result = this.gmContext.RestoreGame( loadData );
			this.context = this.gmContext.receptionContext;
			this.isComeBack = result;
			return result;
		}
		return false;
	}
	//--------------------------------------------
	public override bool CheckIfTemporaryDataExist() {
		if( ReceptionGameStorage.IsExistTemporarySaveData(this)) {
			ReceptionGameStorage.DataLoad(this);
			return true;
		}
		return false;
	}

	//--------------------------------------------
	protected override void ExtendTime(float time)
	{
		// Replaces any earlier extension instead of adding to it; the gauge and the leftover-time
		// bonus both see it through GetToalLimitTime.
		this.plusTimer = time;
	}

	//--------------------------------------------
	protected override void GiveUp()
	{
		// 戻れないように
		this.DeleteBreakData();
		// The break data is deleted first so the game cannot be resumed, and then a score of zero
		// is reported.
		this.GoResult(0, true);
	}
	
// ーゲットカードのスキル判定を行う
	//--------------------------------------------
	public void CheckTargetCardUniqueSkill()
	{
		if (this.gmContext == null) 
		{
			return;
		}
		
		var mstCardSkillData 	= this.gmContext.targetCardGameData.mstUniqueCardSkillData;
		var skillRatio 			= this.gmContext.targetCardGameData.activeSkillRatio;
		
		var activeSkill = false;
		if (activeSkill)
		{
			// スキルの発動数.0.スキルで必須の値
			SetSkillEffectValue(this.gmContext.currentTurn, this.gmContext.targetCardGameData.mstUniqueCardSkillData);
		}
		
		// スキルが成功した場合
		if (activeSkill)	//更新しておこう
		{
			// スキル発動演出
			gameCardSkillComp.Initialize(mstCardSkillData, this.gmContext.targetCardGameData.userCardData, () => 
			{
				// コールバック
				int addScore = ScoreUpdateAction(true);
				
				this.objTextScore.GetComponent<GameScoreResultComponent>().UpdateScore(addScore, gmContext, () => {
					isScoreUIUpdate 		= true;
					this.MoveToNextTurn();	//送られてきた実数値を入れる
				});
			});
		} 
		else 
		{
			// 得点を表示する
			this.objTextScore.GetComponent<GameScoreResultComponent>().FadeText();
			
			// Without a skill effect, the score text fades and either the tutorial script advances
			// or MoveToNextTurn leads to CHANGE.
			if (this.gameTutorialManager.isDemoPlayMode)	// チュートリアル
			{
				AppMgrs.tutorial.NextAction ();
			}
			else
			{
				this.MoveToNextTurn();
			}
		}
	}
	
// スコアの更新
	//--------------------------------------------
	private int ScoreUpdateAction(bool isSkillBonus = false)
	{
		if (this.gmContext == null) { return 0; }
		
		// 残り時間を計算する
		float leftTime = (GetToalLimitTime() - timer)/100f;
		
		// 得点の取得(ゲームによって、ベースポイントと、タイミングを取る位置を変更しておきましょう)
		float leftTimeBonus = GameCalculationFormula.TimingGame.GetLeftTimeBonus(leftTime, gmContext.mstBasePoint);	//ボーナスを与える
		// The card's score for the master base point plus the leftover-time bonus is the turn's
		// gain; the cast to int drops the fraction.
		float baseScore = gmContext.targetCardGameData.GetScore(gmContext.mstBasePoint);	//必須テーブル
		
		float addScore = 0f;
		if (!isSkillBonus) {
			// 全部を足す
			addScore = baseScore + leftTimeBonus;
		} else { // SkillBonusの時
			addScore = baseScore + leftTimeBonus + (gmContext.beforeScore-gmContext.score);
		}
		
		// 追加
		this.gmContext.UpdateScore((int)addScore);
		return (int)addScore;
	}
	
	#region // マウスクリック・タップ関係
	public void OnPointerDown(PointerEventData pointerEventData)
	{
		// Taps with clickCount above one, such as the second click of a double click, are ignored.
		if (pointerEventData.clickCount > 1) { return; }
		
		this.OnTapView();
	}
#endregion
	
// デモプレイ用 [[ ここから ]]
	//--------------------------------------------
	public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
	{
		// Commands act only while the app's tutorial is running; each string maps to one
		// instruction or play step of the scripted demo.
		if (!AppMgrs.tutorial.isTutorial)
		{
			return;
		}

		switch (tutorialAction.command)
		{
		case "instruction1":
			gameTutorialManager.SetCurtianBgActive(true);
			break;
		case "instruction2":
			gameTutorialManager.ShowTutorialAnimation();
			gameTutorialManager.ShowTutorialTargetInstruction();
			gameTutorialManager.ShowTutorialRangeInstruction();
			break;
		case "instruction3":
			break;
		case "demo_play":
			gameTutorialManager.HideInstruction();
			gameTutorialManager.StartTutorialAnimation();
			break;
		case "instruction4":
			gameTutorialManager.HideInstruction();
			break;
		case "instruction5":
			gameTutorialManager.HideInstruction();
			gameTutorialManager.ShowTutorialTimerInstruction();
			// 奥にあるゲージを手前に持ってくる。枠は背面に隠れて表示されない演出がおちゃめだったので。
			objTimeLimitGauge.transform.SetAsLastSibling();
			break;
		case "change_turn":
			// ターン終了前にゲージを奥に持ってくる
			gameTutorialManager.HideInstruction();
			// Moves the gauge one sibling index back before the turn changes.
			objTimeLimitGauge.transform.SetSiblingIndex(objTimeLimitGauge.transform.GetSiblingIndex()-1);
			gameTutorialManager.SetCurtianBgActive(false);
			MoveToNextTurn();
			break;
		case "instruction6":
			gameTutorialManager.ShowTutorialAnimation();
			break;
		case "instruction7":
			gameTutorialManager.ShowTutorialRangeInstruction();
			break;
		case "instruction8":
			gameTutorialManager.HideInstruction();
			gameTutorialManager.ShowTutorialTargetInstruction();
			break;
		case "play_pattern2":
			// judge is reset so the second demo pattern can be tapped and judged again.
			judge = DEFINE_APP.RECEPTION_GAME.JUDGE.FAIL;
			gameTutorialManager.StartTutorialAnimation();
			break;
		case "instruction9":
			AppMgrs.tutorial.NextAction();
			break;
		case "instruction10":
			gameTutorialManager.HideInstruction();
			gameTutorialManager.SetCurtianBgActive(true);
			break;
		case "continue_game":
			gameTutorialManager.SetCurtianBgActive(false);
			// Leaving demo mode makes taps, voices and pattern display follow normal play from the
			// next turn.
			gameTutorialManager.isDemoPlayMode = false;
			AppDebug.LogError("isDemoPlayModeをfalseにしました", "Develop");
			MoveToNextTurn();
			break;
		}
	}
	
	//--------------------------------------------
	private void TutorialInitialize(ref ReceptionGamePattern tutorialPattern, ref GameAnimationBaseComponent tutorialAnimationComp)
	{
		// チュートリアルはターン1で行っているので例外処理。2つパターンを用意している為、条件分岐。
		if (this.gmContext.currentTurn == 0)
		{
			// On turn 0 the two tutorial patterns overwrite the first two entries of
			// playPatternArray, which must already hold at least two patterns.
			var patterns = new ReceptionGamePattern[]{this.patternTutorial, this.patternTutorial2};
			for (int i = 0; i < patterns.Length; i++) 
			{
				GameObject patternObj = this.prefabInstantiate (this.objPatternPartsParent, patterns[i].gameObject);
				// スタートのオブジェクトたちをチュートリアル用に持ってくる
				ReceptionGamePattern tempTutorialPattern = patternObj.GetComponent<ReceptionGamePattern>();

				// チュートリアルが混ざらないようにアニメーションを止めておく
				tempTutorialPattern.StopAnimation(true, false);

				//この時点では単純に登録してるだけ
				this.playPatternArray[i] = tempTutorialPattern;
				UtilComponent.SetActive(patternObj, false);
			}
		}

		// pattern:target:animation//[0]：start、{1]:パターンA、[2]:パターンB
		tutorialPattern = this.playPatternArray[this.gmContext.currentTurn];
		// animation
		tutorialAnimationComp = tutorialPattern.spriteTargetArray[this.gmContext.currentTurn].gameObject.GetComponentInParent<GameAnimationBaseComponent>();

		// Sampleで判定するのに初期化 ★4 ★5しかないLvを含めて、チュートリアルに必要なパターンを用意する必要がほとんどない。
		this.spriteTargetArray = tutorialPattern.spriteTargetArray;
		// Pointing spriteTargetArray and spriteRangeArray at the tutorial pattern lets JudgeTap
		// measure it like a normal turn.
		this.spriteRangeArray = tutorialPattern.spriteRangeArray;

		// Hides entry 0 and shows the current turn's pattern; on turn 0 both are the same object,
		// so it ends up visible.
		UtilComponent.SetActive(this.playPatternArray[0].gameObject, false);
		UtilComponent.SetActive(tutorialPattern.gameObject, true);
	}

	private void DebugInit()
	{
		// チュートリアル緊急離脱用ボタンを一時的に非表示
		UtilComponent.SetActive(this.debugSkipButton.gameObject, false);
	}

	// [[ ここまで ]]
}
