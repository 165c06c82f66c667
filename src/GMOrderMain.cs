/*
 * Runs an order-memory minigame panel as a per-frame state machine. Update dispatches on step.
 * Most step methods do one piece of work, then set step to WAIT so they run only once, and a
 * callback (visit finished, count finished, animation ended, result closed) picks the next step. A
 * GMOrderContext holds the score, stage, group, miss and timer state shared with customers,
 * buttons and the time bar. It is built in InitGame from master data for the customer's level, or
 * rebuilt earlier through SetTemporaryData from a temporary save. Normal groups cycle VISIT,
 * ORDER, READY, PLAY, SUCCESS or FAILED, then OnFinishResult. Past the last stage, bonus mode runs
 * the HD_ steps, and tutorial mode swaps random counts and positions for fixed arrays driven
 * through CallTutorialAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// GMオーダーメモリー
/// </summary>
public class GMOrderMain : ReceptionGameBasePanelController, ReceptionGameStorage.IReceptionGameStorage
{
	[SerializeField]
	private OrderMemoryGameTutorialManager gameTutorialMgr = null;

	[SerializeField]
	private ButtonComponent debugSkipButton = null;

	[SerializeField]
	private ButtonComponent debugToBonusStageButton = null;

	[SerializeField]
	private Color[] customerColors = null;

	[SerializeField]
	private ButtonComponent btnPause = null;

	[SerializeField]
	private GameImageView		imgCustomer = null;					
	[SerializeField]
	private Text				txtCustomerComment = null;			
	[SerializeField]
	private ButtonComponent		btnGameStart = null;

	[SerializeField]
	private GameObject			objCustomerComment = null;			

	[SerializeField]
	private GameObject			posTopLeft = null;					

	 
	[SerializeField]
	private GameSatisfactionGaugeComponent gaugeSatisfaction = null;

	[SerializeField]
	private GameObject prefabCustomer = null;

	[SerializeField]
	private GMOrderCountdown countDown = null;

	[SerializeField]
	private StageChangeManager stageChangeMgr = null;

	[SerializeField]
	private GMOrderShowCount showCount = null;

	[SerializeField]
	private GameObject prefabButton = null;

	[SerializeField]
	private GMOrderTime timeBar = null;

	[SerializeField]
	private GameObject prefabHeavyDranker = null;

	[SerializeField]
	private GMOrderResultSuccess resultSuccess = null;

	[SerializeField]
	private GMOrderResultFailed resultFail = null;

	[SerializeField]
	private GameObject objCocktailBtnsParent = null;

	[SerializeField]
	private GameObject objOrderCocktailsParent = null;

	[SerializeField]
	private GameObject objTimerParent = null;

	[SerializeField]
	private EarningsCounter scoreCounter = null;

	[SerializeField]
	private EarningsCounter scoreMaxCounter = null;
		
	/// <summary>
	/// Pool of customer objects built once in stepVisit, one per MAX_ORDER_COUNT, each parented to
	/// objJoint at the same index; groups reuse entries by the indices in jointIndexArray.
	/// </summary>
	private List<GMOrderCustomer> customerList = null;

	[SerializeField]
	private GameObject objImgMemorying = null;

	[SerializeField]
	private GameObject objReady = null;

	[SerializeField]
	private AnimationEndHandler animReady = null;

	/// <summary>
	/// Anchor objects for customers; stepVisit parents pooled customer i to objJoint[i], and
	/// GetJointIndexArray draws positions from indices 0 to 7.
	/// </summary>
	[SerializeField]
	private GameObject[] objJoint = null;

	[SerializeField]
	private GameObject objBossJoint = null;

	[SerializeField]
	private GameObject objBossCaption = null;

	[SerializeField]
	private Animation animResultFinish = null;		

	/// <summary>
	/// Shared game state; null until InitGame or SetTemporaryData creates it, and SetTemporaryData
	/// only fills it while still null.
	/// </summary>
	private GMOrderContext orderContext = null;		

	[SerializeField]
	private GameObject objTutorialBg = null;

	private GameObject objCountDownGameStart = null;

	/// <summary>
	/// Stage number for which cocktail buttons were last built; ShowSelectCocktailButtons returns
	/// early while it equals NumStage, so buttons are made at most once per stage.
	/// </summary>
	private int tempNumStage = 0;

	/// <summary>
	/// Counts OnFinishVisit callbacks for the current group; reset to zero in stepVisit before
	/// customers are activated.
	/// </summary>
	private int numVisit = 0;
		
	private GameObject objCountMemory = null;

	/// <summary>
	/// Boss instance created in stepHD_Enter; later HD steps fetch its GMOrderHeavyDranker
	/// component from it.
	/// </summary>
	private GameObject objHeavyDranker = null;

	/// <summary>
	/// Single saved sibling index, overwritten by every SetObjAsLastSibling call, so only the most
	/// recently raised object can be put back in place.
	/// </summary>
	private int defaultSibling = 0;

	/// <summary>
	/// States dispatched by Update; WAIT does nothing, so while in WAIT only callbacks move the
	/// game on.
	/// </summary>
	public enum STEP
	{
		WAIT = 0,
		CUSTOMER_APPEAR,
		BEGIN,
		TITLE,
		COUNTDOWN,
		FINISH,
		RESULT,
		STAGE_FINISH,
		SKILL_CHECK,
		VISIT,
		ORDER,
		READY,
		PLAY,
		PLAY_END_SUCCESS,
		PLAY_END_FAILED,
		SUCCESS,
		FAILED,
		HD_CAPTION,
		HD_ENTER,
		HD_ORDER,
		HD_ORDER_COUNT,
		HD_ANSWER,
		HD_SUCCESS,
		HD_FAILED,
		HD_RESULT,
	}

	public OrderMemoryGameTutorialManager GameTutorialMgr => this.gameTutorialMgr;

	/// <summary>
	/// ステップ.
	/// </summary>
	public STEP step { get; private set; }

	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override void InitGameBase()
	{
		DebugInit();

		// InitGame is registered as the initialize callback rather than called here.
		callBackInitialize = InitGame;

		this.stageChangeMgr.gameObject.SetActive(false);

		this.btnPause.BtnInit(()=> {
			this.Pause();
		});

		// May restore a saved run before InitGame runs; InitGame then relies on isComeBack to skip
		// building a fresh context.
		this.CheckIfTemporaryDataExist();
	}

	private void Pause()
	{
		OnPause();
	}

	/// <summary>
	/// ゲーム初期化
	/// </summary>
	public void InitGame()
	{
		//一時記録されたデータの確認・更新が入ってなかった場合新規で入って更新する
		if (!isComeBack)
		{
			// Only a fresh run reads master data; a comeback keeps the context that
			// SetTemporaryData restored.
			ReceptionContext receptionContext = GetOption<ReceptionGameMainPanelDisplayOption>().context;
			MstOrderMemoryData data = Cache.mst.gm.orderMemory[receptionContext.selectedCustomer.customerLevel];
			// Memory and answer times are multiplied by 1000 before reaching the context, so a
			// memoryTime of 5 becomes 5000; stepPlay and stepHD_Answer compare PlayTime against
			// these scaled answer times.
			this.orderContext = new GMOrderContext(receptionContext.selectedCustomer.customerLevel, data.selectCocktailIds, data.minCustomer, data.maxCustomer,
													data.memoryTime * 1000.0f, data.answerTime * 1000, data.stageCount, data.stageGroup,
													data.basePoint, data.comboAddPoint, data.turnBonusPoint,
													data.bonusStageCount, data.bonusStageMemoryTime * 1000, data.bonusStageAnswerTime * 1000,
													data.bonusStageAddPoint, data.timeBonusBasePoint,
													receptionContext, this, this);
		}

		// Keeps orders locked until moveToSelectCocktail or a tutorial command calls
		// unlockButtons.
		this.orderContext.SetOrderLock(true);

		StartGame();
	}

	/// <summary>
	/// ゲームスタート.
	/// </summary>
	private void StartGame()
	{
		UtilComponent.SetActive(this.btnGameStart.gameObject, false);
		SetCustomerInfo();

		// BEGIN moves to TITLE, which calls NewGame and moves to COUNTDOWN, so a restored game
		// also passes through NewGame.
		this.step = STEP.BEGIN;
	}
		
	/// <summary>
	/// Called every frame, so each step method either changes step or is repeated on the next
	/// frame.
	/// </summary>
	private void Update()
	{
		switch (this.step)
		{
			case STEP.WAIT:
				break;
			case STEP.CUSTOMER_APPEAR:
				this.stepCustomerAppear();
				break;
			case STEP.BEGIN:
				this.stepBegin();
				break;
			case STEP.TITLE:
				this.stepTitle();
				break;
			case STEP.COUNTDOWN:
				this.stepCountdown();
				break;
			case STEP.FINISH:
				this.stepFinish();
				break;
			case STEP.VISIT:
				this.stepVisit();
				break;
			case STEP.ORDER:
				this.stepOrder();
				break;
			case STEP.READY:
				this.stepReady();
				break;
			case STEP.PLAY:
				this.stepPlay();
				break;
			case STEP.PLAY_END_SUCCESS:
				this.stepPlayEndSuccess();
				break;
			case STEP.PLAY_END_FAILED:
				this.stepPlayEndFailed();
				break;
			case STEP.SUCCESS:
				this.stepSuccess();
				break;
			case STEP.FAILED:
				this.stepFailed();
				break;
			case STEP.RESULT:
				this.stepResult();
				break;
			case STEP.STAGE_FINISH:
				this.stepStageFinish();
				break;
			case STEP.HD_CAPTION:
				this.stepHD_Caption();
				break;
			case STEP.HD_ENTER:
				this.stepHD_Enter();
				break;
			case STEP.HD_ORDER:
				this.stepHD_Order();
				break;
			case STEP.HD_ORDER_COUNT:
				this.stepHD_OrderCount();
				break;
			case STEP.HD_ANSWER:
				this.stepHD_Answer();
				break;
			case STEP.HD_SUCCESS:
				this.stepHD_Success();
				break;
			case STEP.HD_FAILED:
				this.stepHD_Failed();
				break;
			case STEP.HD_RESULT:
				this.stepHD_Result();
				break;
		}
	}
		
	/// <summary>
	/// CustomerInfoをセットする.
	/// </summary>
	private void ShowCustomerObjects()
	{
		UtilComponent.SetActive(this.imgCustomer.gameObject, true);
		UtilComponent.SetActive(this.objCustomerComment, true);
		this.imgCustomer.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_STAND, this.orderContext.receptionContext.selectedCustomer.customerId, (long)this.orderContext.receptionContext.selectedCustomer.attributeId);
		this.txtCustomerComment.text = this.orderContext.receptionContext.selectedCustomer.commentTop;
	}

	private void stepCustomerAppear()
	{
	}

	private void stepBegin()
	{
		this.step = STEP.TITLE;
	}

	/// <summary>
	/// ゲームスタートのタップが押されたら
	/// </summary>
	public void OnClickStart()
	{
		this.step = STEP.COUNTDOWN;
	}

	// Title step
	private void stepTitle()
	{
		this.orderContext.NewGame();
		this.step = STEP.COUNTDOWN;
	}

	/// <summary>
	/// Passed to stageChangeMgr in MoveToNewStage. It saves a temporary record once per run
	/// (guarded by isDataSaved) and resets the gauge and maximum score. While paused it stops
	/// before any cut-in or visit starts.
	/// </summary>
	public void OnFinishCountdown()
	{
		if (!this.isDataSaved)
		{
			ReceptionGameStorage.DataSave(this, ReceptionGameStorage.LEVELUP_TABLE.ORDER_MEMORY, this.context.selectedCustomer.customerType);
			this.isDataSaved = true;
		}

		this.stageChangeMgr.gameObject.SetActive(false);
		SetGaugeSatisfactionValueAndScore(0);
		this.scoreMaxCounter.Set(this.context.selectedCustomer.customerMaxHp, string.Empty);

		if (this.isInPause)
		{
			return;
		}

		// The leader skill cut-in plays only on the first stage; later stages go straight to
		// VISIT.
		if (this.orderContext.NumStage == 1)
		{
			CutInLeaderSkill(OnFinishCutIn);
		}
		else
		{
			OnFinishCutIn();
		}
	}

	private void OnTapCocktailButton()
	{
		this.orderContext.AddScorePerTap(this.userCardGameDataList, SetGaugeSatisfactionValueAndScore);

		bool isChara = ShowAvatarChara(orderContext.Combo);
		if (isChara)
		{
			AppMgrs.audio.PlaySe("se_gm_om_tap2");
		}
		else 
		{
			AppMgrs.audio.PlaySe("se_gm_om_tap1");
		}
	}

	/// <summary>
	/// Fires only on combos that are a multiple of the interval constant, including combo 0. The
	/// chance grows with combo. For example, with a base rate of 10 and a combo rate of 5, combo 10
	/// passes when the roll from 0 to 99 is at most 12, and then avatarId is 10/5+1 = 3.
	/// </summary>
	public override bool ShowAvatarChara(int comboCount)
	{
		if (comboCount % MST_CONFIG.ORDER_MEMORY_AVATAR_EEFECT_INTARVAL != 0)
		{
			return false;
		}

		int baseRate		= MST_CONFIG.ORDER_MEMORY_AVATAR_EEFECT_BASE_RATE;
		int correctionRate	= MST_CONFIG.ORDER_MEMORY_AVATAR_EEFECT_COMBO_RATE;
															
		int rate			= UnityEngine.Random.Range(0, 100);
		if (rate <= baseRate + (comboCount / correctionRate))
		{ 
			int avatarId	= (comboCount / 5) + 1;
			avatarMgr.Entry(avatarId, availableMiniGameVoice);
			return true;
		}
		return false;
	}

	private void SetCustomerAttributeImg(DEFINE_APP.COMMON.ATTRIBUTE attribute)
	{
		this.imgCustomerAttribute.spriteName = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ATTRIBUTE_ICON, (int)attribute);
	}

	/// <summary>
	/// The value shown always comes from orderContext.totalScore, whatever is passed in. For
	/// example, a totalScore of 300 against customerMaxHp 1200 sets the gauge to 0.25.
	/// </summary>
	private void SetGaugeSatisfactionValueAndScore(int totalScore = 0)
	{
		float gaugeValue = (float)this.orderContext.totalScore / (float)this.orderContext.receptionContext.selectedCustomer.customerMaxHp;
		this.gaugeSatisfaction.SetGaugeValue(gaugeValue);
		this.scoreCounter.Set(this.orderContext.totalScore, string.Empty);
	}

	private void dispFinish()
	{

	}

	private void stepFinish()
	{
		this.timeBar.gameObject.SetActive(false);
		this.step = STEP.RESULT;
	}

	/// <summary>
	/// Switches to bonus mode once NumStage passes cfStageCount. Stage 1 is shown without
	/// advancing, because MoveToNewStage(true) skips NextStage. WAIT then hands control to
	/// stageChangeMgr's callbacks.
	/// </summary>
	private void stepCountdown()
	{
		if (this.orderContext.NumStage > this.orderContext.cfStageCount)
		{
			this.orderContext.SetNowMode(GMOrderContext.MODE.BONUS_GAME);
		}

		if (this.objCountDownGameStart == null)
		{
			AppDebug.LogError(this.orderContext.NumStage, "Develop");
			MoveToNewStage(this.orderContext.NumStage == 1);
			this.step = STEP.WAIT;
		}
	}

	private void OnFinishCutIn()
	{
		this.step = STEP.VISIT;
	}

	/// <summary>
	/// Builds one button per selectable cocktail, spaced (buttonWidth + 20) apart around the
	/// centre. Spacing always uses cfSelectCocktailIds.Length, even when the tutorial array sets
	/// the count.
	/// </summary>
	private void ShowSelectCocktailButtons()
	{
		if (this.tempNumStage == this.orderContext.NumStage)
		{
			return;
		}

		int length = AppMgrs.tutorial.isTutorial ? OrderMemoryGameTutorialManager.selectCocktailIdArray.Length : this.orderContext.cfSelectCocktailIds.Length;
		for (int i = 0; i < length; ++i)
		{
			GameObject buttonObj = prefabInstantiate(objCocktailBtnsParent, prefabButton, 0.9f);
			GMOrderButton button = buttonObj.GetComponent<GMOrderButton>();

			bool isEven = this.orderContext.cfSelectCocktailIds.Length % 2 == 0;
			float buttonWidth = button.GetComponent<LayoutElement>().preferredWidth;
			float margin = 20.0f;
			// With 3 ids and width 100, the distances are 120, 0 and 120; isLeft is true only for
			// i at or past half, which keeps x positive. The result is -120, 0 and 120.
			float buttonPositionX = Mathf.Abs(this.orderContext.cfSelectCocktailIds.Length / 2 - i) * (buttonWidth + margin);
			bool isLeft = this.orderContext.cfSelectCocktailIds.Length - i + 1 <= i + 1;        
			buttonPositionX = isLeft ? buttonPositionX : -buttonPositionX;
			// An even count shifts everything by half a step. With 4 ids: -240, -120, 0 and 120
			// become -180, -60, 60 and 180.
			button.gameObject.transform.localPosition = new Vector3(buttonPositionX + (isEven ? (margin + buttonWidth) / 2.0f : 0.0f), button.gameObject.transform.localPosition.y, 1.0f);
		
			int selectCocktailId = AppMgrs.tutorial.isTutorial ? OrderMemoryGameTutorialManager.selectCocktailIdArray[i] : this.orderContext.cfSelectCocktailIds[i];
			button.SetContext(this.orderContext, selectCocktailId, base.gameObject, OnTapCocktailButton);
		}
	
		this.tempNumStage = this.orderContext.NumStage;
	}

	public int[] jointIndexArray { get; private set; } = null;
	
	/// <summary>
	/// Starts a group. It sends the previous group's customers away and clears the list. In bonus
	/// mode it goes to the boss only when TotalMiss is 0, and otherwise ends at RESULT. Otherwise
	/// it picks a customer count, activates that many pooled customers and waits for their visit
	/// callbacks.
	/// </summary>
	private void stepVisit()
	{
		if (this.customerList == null)
		{
			customerList = new List<GMOrderCustomer>();
			for (int i = 0; i < GMOrderContext.MAX_ORDER_COUNT; ++i)
			{
				GameObject customerObj = prefabInstantiate(objJoint[i], prefabCustomer, 1.0f);
				GMOrderCustomer customer = customerObj.GetComponent<GMOrderCustomer>();
				customerObj.SetActive(false);
				customerList.Add(customer);
			}
		}

		posTopLeft.SetActive(true);

		ShowSelectCocktailButtons();

		foreach (GMOrderCustomer customer in this.orderContext.listCustomer)
		{
			customer.Leave();
		}
		this.orderContext.listCustomer.Clear();

		if (this.orderContext.nowMode == GMOrderContext.MODE.BONUS_GAME)
		{
			this.step = (this.orderContext.TotalMiss == 0) ? STEP.HD_CAPTION : STEP.RESULT;
			return;
		}

		this.orderContext.NewGroup();
		this.orderContext.SetOrderLock(true);
		// The integer upper bound of Random.Range is exclusive, hence the +1; min 2 and max 4
		// yields 2, 3 or 4.
		int num = UnityEngine.Random.Range(this.orderContext.cfMinVisit, this.orderContext.cfMaxVisit + 1);

		if (AppMgrs.tutorial.isTutorial)
		{
			num = OrderMemoryGameTutorialManager.waveOrderIdArrayArray[this.gameTutorialMgr.wave].Length;
		}

		this.numVisit = 0;
		this.jointIndexArray = null;
		// The tutorial overwrites this random layout with its fixed per-wave indices just below.
		this.jointIndexArray = GetJointIndexArray(num);

		if (AppMgrs.tutorial.isTutorial)
		{
			this.jointIndexArray = OrderMemoryGameTutorialManager.waveOrderIndexArrayArray[this.gameTutorialMgr.wave];
		}

		for (int i = 0; i < num; ++i)
		{
			// Inside the loop num is at least 1, so the index always comes from jointIndexArray.
			int randId = num >= 1 ? this.jointIndexArray[i] : UnityEngine.Random.Range(0, this.customerList.Count - 1);
			GMOrderCustomer customer = customerList[randId];
			customer.gameObject.SetActive(true);
			this.orderContext.listCustomer.AddLast(customer);
			customer.SetContext(this.orderContext);
			// Staggers entries: customers 0, 1 and 2 get delays 500, 600 and 700.
			customer.SetDelay((i * 100) + 500);
			customer.SetListener(OnFinishVisit);
		}

		this.orderContext.SetCustomerNum(num);

		this.step = STEP.WAIT;
	}

	/// <summary>
	/// Sets WAIT first so the ready animation starts once; animReady calls moveToSelectCocktail
	/// when it ends.
	/// </summary>
	private void stepReady()
	{
		this.step = STEP.WAIT;

		UtilComponent.SetActive(this.objReady, true);
		this.animReady.Init(moveToSelectCocktail);
		this.animReady.StartAnimation();
	}

	/// <summary>
	/// Ends the memory phase: hides the ready and count displays, shows the time bar, unlocks
	/// orders and starts PLAY polling.
	/// </summary>
	private void moveToSelectCocktail()
	{
		if (AppMgrs.tutorial.isTutorial)
		{
			AppMgrs.tutorial.NextAction();
		}

		UtilComponent.SetActive(this.objReady, false);
		this.showCount.Hide();
		UtilComponent.SetActive(this.timeBar.gameObject, true);

		unlockButtons();

		this.step = STEP.PLAY;
	}

	private void HideCocktailFrameImage(int index)
	{
	}

	private void DestroyCocktails()
	{
		for (int i = 0; i != this.objJoint.Length; ++i)
		{
			foreach (Transform child in this.objJoint[i].transform)
			{
				Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Draws num distinct indices from 0 to 7 without replacement, so no two customers share a
	/// joint. num must not exceed 8, the size of this pool.
	/// </summary>
	private int[] GetJointIndexArray(int num)
	{
		List<int> indexList = new List<int>
		{
			0, 1, 2,
			3, 4, 5,
			6, 7
		};

		int[] viewIndexArray = new int[num];
		for (int i = 0; i < num; ++i)
		{
			int index = UnityEngine.Random.Range(0, indexList.Count);
			int viewIndex = indexList[index];
			indexList.RemoveAt(index);

			viewIndexArray[i] = viewIndex;
		}

		indexList.Clear();
		indexList = null;
		return viewIndexArray;
	}

	/// <summary>
	/// Pre-increment, so the last customer's callback makes numVisit equal the list count and moves
	/// the game to ORDER exactly once.
	/// </summary>
	private void OnFinishVisit()
	{
		if (++numVisit >= this.orderContext.listCustomer.Count)
		{
			this.step = STEP.ORDER;
		}
	}

	/// <summary>
	/// Starts the memory countdown with cfMemoryTime; when it ends, OnFinishShowCount moves to
	/// READY. The false flag differs from the true passed for the boss in stepHD_OrderCount.
	/// </summary>
	private void ShowCount()
	{
		if (this.objCountMemory != null)
		{
			Destroy(this.objCountMemory);
		}
		this.showCount.gameObject.SetActive(true);
		this.showCount.SetListener(OnFinishShowCount, this.orderContext, false);
		this.showCount.SetTime(this.orderContext.cfMemoryTime);
	}

	private void OnFinishShowCount()
	{
		this.step = STEP.READY;
	}

	/// <summary>
	/// Unlocks ordering. The heavy-drinker flag marks the boss answer phase. The tutorial skips the
	/// time bar here and shows it from its own commands.
	/// </summary>
	private void unlockButtons(bool is_heavydranker = false)
	{
		this.orderContext.SetOrderLock(false);
		if (is_heavydranker)
		{
			this.orderContext.isHDAnswer = true;
		}

		if (AppMgrs.tutorial.isTutorial)
		{
			return;
		}

		ShowTimeBar(is_heavydranker);
	}

	private void ShowTimeBar(bool is_heavydranker)
	{
		this.timeBar.SetContext(this.orderContext, this.orderContext.cfAnswerTime);
		this.timeBar.SetHeavyDrankerMode(is_heavydranker);
	}

	/// <summary>
	/// In the tutorial's first wave, the memory countdown is not started here; the tutorial calls
	/// ShowCount later via "instruction3".
	/// </summary>
	private void stepOrder()
	{
		AppMgrs.audio.PlaySe ("se_gm_om_setstart");
		foreach (GMOrderCustomer customer in this.orderContext.listCustomer)
		{
			customer.ShowOrder();
		}

		if (AppMgrs.tutorial.isTutorial && this.gameTutorialMgr.wave == 0)
		{
			this.step = STEP.WAIT;
			AppMgrs.tutorial.NextAction();

			return;
		}

		ShowCount();

		UtilComponent.SetActive(this.objImgMemorying, true);
		this.step = STEP.WAIT;
	}

	/// <summary>
	/// Polls each frame during play. Time-up or too many misses is checked first, so it wins over a
	/// cleared customer list in the same frame. In the tutorial nothing ends play here;
	/// "result_first_wave" and "result_second_wave" call stepSuccess instead.
	/// </summary>
	private void stepPlay()
	{
		UtilComponent.SetActive(this.objImgMemorying, false);

		if (AppMgrs.tutorial.isTutorial)
		{
			return;
		}

		if (this.orderContext.PlayTime >= this.orderContext.cfAnswerTime || this.orderContext.Miss >= this.orderContext.numMaxMiss)
		{
			this.step = STEP.PLAY_END_FAILED;
			return;
		}
		if (this.orderContext.LeftCustomer == 0)
		{
			this.step = STEP.PLAY_END_SUCCESS;
		}
	}

	private void stepPlayEndSuccess()
	{
		this.orderContext.Success();
		// Restarts the timer that stepSuccess and stepFailed wait on before showing their result.
		this.timeResult.Reset();
		avatarMgr.SetAvatarSmile();

		this.step = STEP.SUCCESS;
	}

	private void stepPlayEndFailed()
	{
		this.orderContext.Failed();
		this.timeResult.Reset();
		avatarMgr.Exit();

		this.step = STEP.FAILED;
	}

	private TimeCount timeResult = new TimeCount();
	/// <summary>
	/// Repeats each frame until timeResult reaches 1000, disabling pause early when score plus the
	/// pending bonus would fill the customer's HP. After that it adds the bonus once, updates the
	/// gauge, plays a voice for a random card and hands off to resultSuccess. The card list must
	/// not be empty.
	/// </summary>
	private void stepSuccess()
	{
		HidePauseBtn();

		int totalScore = this.orderContext.totalScore + this.orderContext.GetBonus();
		if (totalScore >= this.orderContext.receptionContext.selectedCustomer.customerMaxHp)
		{
			this.btnPause.SetEnabled(false);
		}

		if (this.timeResult.Now < 1000)
		{
			return;
		}

		this.timeBar.gameObject.SetActive(false);

		int bonus = this.orderContext.AddBonus();
		SetGaugeSatisfactionValueAndScore(this.orderContext.totalScore);
		if (this.orderContext.totalScore >= this.orderContext.receptionContext.selectedCustomer.customerMaxHp)
		{
			this.btnPause.SetEnabled(false);
		}

		int index = UnityEngine.Random.Range(0, this.userCardGameDataList.Count);
		UserCardData userCardData = this.userCardGameDataList[index].userCardData;
		GameVoiceManager.PlaySuccessVoice(userCardData, availableMiniGameVoice);

		this.resultSuccess.SetBonus(bonus);
		this.resultSuccess.SetListener(OnFinishResult);
		AppMgrs.audio.PlaySe ("se_gm_om_success");
		this.step = STEP.WAIT;
	}

	/// <summary>
	/// Same delay as stepSuccess, but no bonus is added; resultFail calls OnFinishResult when done.
	/// </summary>
	private void stepFailed()
	{
		HidePauseBtn();

		if (this.timeResult.Now < 1000)
		{
			return;
		}

		this.timeBar.gameObject.SetActive(false);

		this.resultFail.SetListener(OnFinishResult);
		AppMgrs.audio.PlaySe ("se_gm_om_failed");
		this.step = STEP.WAIT;
	}

	/// <summary>
	/// Disables pause when the gauge is full, or on the last group of the last stage. cfStageGroups
	/// is indexed by NumStage - 1 because stages count from 1.
	/// </summary>
	private void HidePauseBtn()
	{
		if (this.gaugeSatisfaction.gaugeRate >= 1.0f)
		{
			this.btnPause.SetEnabled(false);
		}
		else if (this.orderContext.NowGroup >= this.orderContext.cfStageGroups[this.orderContext.NumStage - 1] && this.orderContext.NumStage == this.orderContext.cfStageCount)
		{
			this.btnPause.SetEnabled(false);
		}
	}

	/// <summary>
	/// Order matters. A full gauge ends the game at once. Otherwise more groups in this stage loop
	/// back to VISIT, the last stage finishes, and any other stage advances. For example, with
	/// cfStageGroups {3, 4}, stage 1 after group 2 revisits, and after group 3 goes to
	/// STAGE_FINISH. In the tutorial, each result instead advances the wave.
	/// </summary>
	public void OnFinishResult()
	{
		if (AppMgrs.tutorial.isTutorial)
		{
			this.gameTutorialMgr.PlusWave();
			AppMgrs.tutorial.NextAction();

			return;
		}

		if (this.gaugeSatisfaction.gaugeRate >= 1.0f)
		{
			ShowResultFinishImage(() =>
			{
				this.step = STEP.RESULT;
			});
			return;
		}
		else if (this.orderContext.NowGroup < this.orderContext.cfStageGroups[this.orderContext.NumStage - 1])
		{
			this.step = STEP.VISIT;
		}
		else if (this.orderContext.NumStage == this.orderContext.cfStageCount)
		{
			ShowResultFinishImage(() =>
			{
				this.step = STEP.RESULT;
			});
			return;
		}
		else
		{
			this.step = STEP.STAGE_FINISH;
		}
	}

	private void stepStageFinish()
	{
		MoveToNewStage();
		this.step = STEP.WAIT;
	}

	/// <summary>
	/// Advances stage counters except for the first stage. It then opens stageChangeMgr, which
	/// later calls OnFinishCountdown and OnClickNext.
	/// </summary>
	private void MoveToNewStage(bool isFirstStage = false)
	{
		if (!isFirstStage)
		{
			this.orderContext.NextStage();
			this.orderContext.NewStage();
		}

		this.stageChangeMgr.gameObject.SetActive(true);
		this.stageChangeMgr.SetCharaInfo(GetAvatarCostumeId(userDeckCardDataList[0].charaId, false));
		this.stageChangeMgr.SetContext(this.orderContext.NumStage, this.orderContext.cfStageCount, this, OnFinishCountdown);
		this.stageChangeMgr.SetListener(OnClickNext, isFirstStage);
	}

	public void OnClickNext()
	{
		this.step = STEP.COUNTDOWN;
	}

	/// <summary>
	/// Clears the temporary save before recording the result, so leaving now cannot resume the
	/// finished run. It is also reached from the tutorial's "move_to_result" command.
	/// </summary>
	private void stepResult()
	{
		this.step = STEP.WAIT;

		//RESULT遷移時に一時記録されたデータを削除
		Cache.kvsBreak.ClearTemporarySaveData(this.context.minigameId);
		//リザルト出したタイミングで記録しておく
		ReceptionGameStorage.DataSave(this, ReceptionGameStorage.LEVELUP_TABLE.ORDER_MEMORY_RESULT, this.context.selectedCustomer.customerType, this.orderContext.score);
		GoResult(this.orderContext.score, false);
	}

	/// <summary>
	/// Locks orders and shows the boss caption; OnFinishBossCaption hides it and moves to HD_ENTER.
	/// </summary>
	private void stepHD_Caption()
	{
		this.orderContext.SetOrderLock(true);
		this.orderContext.BossGameStart();
		this.step = STEP.WAIT;
		this.objBossCaption.SetActive(true);
	}

	private void OnFinishBossCaption()
	{
		objBossCaption.SetActive(false);
		this.step = STEP.HD_ENTER;
	}

	/// <summary>
	/// Swaps in the bonus-stage parameters before spawning the boss, so its context reads the bonus
	/// times; Entry calls OnFinishEntry when done.
	/// </summary>
	private void stepHD_Enter()
	{
		this.step = STEP.WAIT;
		this.orderContext.SetParametersForBonusStage();
		GameObject hd = prefabInstantiate(this.objBossJoint, this.prefabHeavyDranker, 1.0f);
		this.objHeavyDranker = hd;
		GMOrderHeavyDranker heavydranker = hd.GetComponent<GMOrderHeavyDranker>();
		heavydranker.SetContext(this.orderContext);
		this.step = STEP.WAIT;
		heavydranker.Entry(OnFinishEntry);
	}

	private void OnFinishEntry()
	{
		this.step = STEP.HD_ORDER;
	}

	/// <summary>
	/// The boss shows cfBonusStageCount orders and calls OnFinishShowOrder, which starts the memory
	/// count.
	/// </summary>
	private void stepHD_Order()
	{
		this.orderContext.NewBossStage();
		this.orderContext.SetOrderLock(true);
		this.step = STEP.WAIT;
		this.objHeavyDranker.GetComponent<GMOrderHeavyDranker>().Order(this.orderContext.cfBonusStageCount, OnFinishShowOrder);
	}

	private void OnFinishShowOrder()
	{
		this.step = STEP.HD_ORDER_COUNT;
	}

	private void stepHD_OrderCount()
	{
		this.step = STEP.WAIT;
		this.showCount.gameObject.SetActive(true);
		this.showCount.SetListener(OnAnswer, this.orderContext, true);
		this.showCount.SetTime(this.orderContext.cfMemoryTime);
	}

	/// <summary>
	/// Runs when the boss memory count ends. It unlocks in heavy-drinker mode, starts HD_ANSWER
	/// polling and lets the boss report success or failure through OnFinishTurn.
	/// </summary>
	private void OnAnswer()
	{
		unlockButtons(true);
		this.step = STEP.HD_ANSWER;
		this.objHeavyDranker.GetComponent<GMOrderHeavyDranker>().Hide(OnFinishTurn);
		this.orderContext.SetOrderLock(false);
	}

	/// <summary>
	/// Once PlayTime reaches cfAnswerTime, it calls OnTimeUp on every frame for as long as step
	/// stays HD_ANSWER.
	/// </summary>
	private void stepHD_Answer()
	{
		GMOrderHeavyDranker hd = this.objHeavyDranker.GetComponent<GMOrderHeavyDranker>();
		if (this.orderContext.PlayTime < this.orderContext.cfAnswerTime)
		{
			return;
		}
		else
		{
			hd.OnTimeUp();
		}
	}

	private void OnFinishTurn(bool is_success)
	{
		this.step = is_success ? STEP.HD_SUCCESS : STEP.HD_FAILED;
	}

	/// <summary>
	/// The score returned by AddBonusStageSuccessScore is shown as the bonus on the success result;
	/// both HD outcomes then lead to RESULT through OnHD_FinishResult.
	/// </summary>
	private void stepHD_Success()
	{
		this.btnPause.SetEnabled(false);
		int totalScore = this.orderContext.AddBonusStageSuccessScore(this.userCardGameDataList, SetGaugeSatisfactionValueAndScore);
		this.timeBar.gameObject.SetActive(false);
		this.orderContext.BossSuccess();
		this.resultSuccess.SetListener(OnHD_FinishResult);
		this.resultSuccess.SetBonus(totalScore);
		this.step = STEP.WAIT;
	}

	private void stepHD_Failed()
	{
		this.btnPause.SetEnabled(false);
		this.timeBar.gameObject.SetActive(false);
		this.orderContext.BossFailed();
		this.resultFail.SetListener(OnHD_FinishResult);
		this.step = STEP.WAIT;
	}

	private void OnHD_FinishResult()
	{
		this.step = STEP.HD_RESULT;
	}

	private void stepHD_Result()
	{
		this.step = STEP.RESULT;
	}

	public void OnFinishStageResult()
	{
		this.step = STEP.COUNTDOWN;
	}

	/// <summary>
	/// The callback is handed to GMOrderResultComponent before the finish animation object is
	/// activated.
	/// </summary>
	private void ShowResultFinishImage(System.Action callback)
	{
		this.animResultFinish.GetComponent<GMOrderResultComponent>().Init(callback);
		UtilComponent.SetActive(this.animResultFinish.gameObject, true);
	}

	#region Pause
	/// <summary>
	/// Freezes the play timer and customers so PlayTime stops advancing; isInPause also stops
	/// OnFinishCountdown from starting the next phase.
	/// </summary>
	protected override void PauseStart()
	{
		this.isInPause = true;
		this.orderContext.PausePlayTime();
		this.orderContext.PauseCustomer();
	}

	/// <summary>
	/// On a comeback with saved data, the save is loaded before the timers resume.
	/// </summary>
	protected override void PauseRelease()
	{
		if (this.isComeBack && ReceptionGameStorage.IsExistTemporarySaveData(this))
		{
			//一時記録データを取得して展開
			ReceptionGameStorage.DataLoad(this);
		}
		this.isInPause = false;
		this.orderContext.ResumePlayTime();
		this.orderContext.ResumeCustomer();
	}

	/// <summary>
	/// Discards the break data and reports a score of 0 as a give-up.
	/// </summary>
	protected override void GiveUp()
	{
		DeleteBreakData();
		GoResult(0, true);
	}
	#endregion Pause

	#region Implementation of IReceptionGameStorage
	DEFINE_APP.PANEL_ID ReceptionGameStorage.IReceptionGameStorage.GetMainPanelId()
	{
		return DEFINE_APP.PANEL_ID.MINIGAME_GM_ORDER_MEMORY_MAIN;
	}

	AppData ReceptionGameStorage.IReceptionGameStorage.GetSaveData()
	{
		return this.orderContext.CreateSaveData(supportLeaderCardGameData);
	}

	/// <summary>
	/// Restores only while no context exists; once a game is running it returns false and keeps the
	/// live state. The restored reception context replaces context.
	/// </summary>
	bool ReceptionGameStorage.IReceptionGameStorage.SetTemporaryData(AppData loadData)
	{
		if (this.orderContext == null)
		{
			this.orderContext = new GMOrderContext(this, this);
			bool isComeBack = this.orderContext.RestoreGame(loadData);
			context = this.orderContext.receptionContext;
			this.isComeBack = isComeBack;
			return isComeBack;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns true when a temporary save existed and was loaded.
	/// </summary>
	public override bool CheckIfTemporaryDataExist()
	{
		if (ReceptionGameStorage.IsExistTemporarySaveData(this))
		{
			ReceptionGameStorage.DataLoad(this);
			return true;
		}

		return false;
	}
	#endregion Implementation of IReceptionGameStorage


	#region LeaderSkill implementation
	/// <summary>
	/// Leader skill effect: scales the memory time by the given rate through the context.
	/// </summary>
	protected override void ExtendTime(float addTimeRate)
	{
		this.orderContext.ExtendMemoryTime(addTimeRate);
	}
	#endregion LeaderSkill implementation

	#region Tutorial
	/// <summary>
	/// Tutorial commands. Each "instruction" step raises one panel above the tutorial background
	/// and puts the previous one back, relying on the single saved defaultSibling. The tap commands
	/// allow only the named cocktail, and the result commands call stepSuccess directly. Command
	/// strings are matched exactly as written, including "instructiokn5".
	/// </summary>
	public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
	{
		switch (tutorialAction.command)
		{
			case "nothing":
				break;
			case "instruction1":
				UtilComponent.SetActive(this.objTutorialBg, true);
				SetObjAsLastSibling(this.objOrderCocktailsParent);
				this.gameTutorialMgr.SetArrowsActiveForOrderCocktails(true);
				break;
			case "instruction2":
				SetObjAsDefaultSibling(this.objOrderCocktailsParent);
				SetObjAsLastSibling(this.objCocktailBtnsParent);
				this.gameTutorialMgr.SetArrowsActiveForSelectCocktails(true);
				unlockButtons();
				break;
			case "instruction3":
				SetObjAsDefaultSibling(this.objCocktailBtnsParent);
				SetObjAsLastSibling(this.objTimerParent);
				ShowCount();
				this.gameTutorialMgr.SetArrowActiveForTimeLimitGauge(true);
				break;
			case "instruction4":
				SetObjAsDefaultSibling(this.objTimerParent);
				this.gameTutorialMgr.SetArrowActiveForTimeLimitGauge(false);
				break;
			case "memory_time":
				UtilComponent.SetActive(this.objTutorialBg, false);
				moveToSelectCocktail();
				break;
			case "tap_cocktail_1_first_wave":
				SetCocktailButtonEnable(1);
				UtilComponent.SetActive(this.timeBar.gameObject, true);
				this.gameTutorialMgr.SetArrowActiveForTimeLimitGauge(false);
				this.gameTutorialMgr.SetTutorialPause(false);
				this.gameTutorialMgr.ShowCocktailTapInstruction(1);
				break;
			case "tap_cocktail_2_first_wave":
				SetCocktailButtonEnable(2);
				this.gameTutorialMgr.ShowCocktailTapInstruction(2);
				break;
			case "tap_cocktail_3_first_wave":
				SetCocktailButtonEnable(3);
				this.gameTutorialMgr.ShowCocktailTapInstruction(3);
				break;
			case "result_first_wave":
				SetCocktailButtonEnable();
				this.gameTutorialMgr.HideInstructions();
				stepSuccess();
				break;
			case "instructiokn5":
				UtilComponent.SetActive(this.objTutorialBg, true);
				break;
			case "change_wave":
				UtilComponent.SetActive(this.objTutorialBg, false);
				this.step = STEP.VISIT;
				AppMgrs.tutorial.NextAction();
				break;
			case "wave_prepare":
				break;
			case "tap_cocktail_1_second_wave":
				SetCocktailButtonEnable(1);
				UtilComponent.SetActive(this.timeBar.gameObject, true);
				this.gameTutorialMgr.SetTutorialPause(false);
				this.gameTutorialMgr.ShowCocktailTapInstruction(1);
				break;
			case "tap_cocktail_2_second_wave":
				SetCocktailButtonEnable(2);
				this.gameTutorialMgr.ShowCocktailTapInstruction(2);
				break;
			case "tap_cocktail_3_second_wave":
				SetCocktailButtonEnable(3);
				this.gameTutorialMgr.ShowCocktailTapInstruction(3);
				break;
			case "tap_cocktail_4_second_wave":
				SetCocktailButtonEnable(1);
				this.gameTutorialMgr.ShowCocktailTapInstruction(1);
				break;
			case "result_second_wave":
				SetCocktailButtonEnable();
				this.gameTutorialMgr.HideInstructions();
				stepSuccess();
				break;
			case "instruction6":
				UtilComponent.SetActive(this.objTutorialBg, true);
				break;
			case "finish":
				UtilComponent.SetActive(this.objTutorialBg, false);
				ShowResultFinishImage(() =>
				{
					AppMgrs.tutorial.NextAction();
				});
				break;
			case "move_to_result":
				stepResult();
				break;
		}
	}

	/// <summary>
	/// タップを無効にする.
	/// </summary>
	/// <param name="num">Number.</param>
	private void SetCocktailButtonEnable(int num = -1)
	{
		List<int> idList = new List<int>(OrderMemoryGameTutorialManager.waveOrderIdArrayArray[this.gameTutorialMgr.wave]);

		foreach (Transform child in this.objCocktailBtnsParent.transform)
		{
			GMOrderButton button = child.GetComponent<GMOrderButton>();
			if (button == null)
			{
				continue;
			}

			button.isTapEnable_Tutorial = false;
			if (idList.Contains(num) && num == button.orderId)
			{
				button.isTapEnable_Tutorial = true;
			}
		}
	}

	/// <summary>
	/// Saves the current index before moving obj to the top so SetObjAsDefaultSibling can put it
	/// back; calling this twice without a restore loses the first index.
	/// </summary>
	private void SetObjAsLastSibling(GameObject obj)
	{
		this.defaultSibling = obj.transform.GetSiblingIndex();
		obj.transform.SetAsLastSibling();
	}

	private void SetObjAsDefaultSibling(GameObject obj)
	{
		obj.transform.SetSiblingIndex(this.defaultSibling);
	}
	#endregion Tutorial

	/// <summary>
	/// デバッグ用のボタンの初期化
	/// </summary>
	private void DebugInit()
	{
		// Both debug buttons are hidden on every initialization.
		UtilComponent.SetActive(this.debugSkipButton.gameObject, false);
		UtilComponent.SetActive(this.debugToBonusStageButton.gameObject, false);
	}
}
