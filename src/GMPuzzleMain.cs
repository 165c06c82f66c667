/*
 * Runs a puzzle mini-game as a per-frame state machine. Update dispatches on step, and each step
 * method either moves step on itself or spawns a modal panel and parks in WAIT until the panel's
 * callback moves it on. All game data lives in the shared GMPuzzleContext built in Start. A stage
 * runs through STAGE_START (load the track), PROGRESS (pre-fill units), COUNTDOWN and PLAY, then
 * GAMECLEAR or GAMEOVER, and ends in a result panel that chains to the next stage or ends the run.
 * savePoint records how far the run has got, so MiniGameStorage can save on pause and
 * SetTemporaryData can rebuild the stages, track, units and step on load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;

public class GMPuzzleMain : MiniGameBasePanelController, MiniGameStorage.IMiniGameStorage
{
	/// <summary>
	/// Update dispatches on these values; WAIT does nothing and leaves control to a panel callback
	/// or to a load.
	/// </summary>
	enum STEP
	{
		WAIT,
		SETUP,
		TITLE,
		STAGE_START,
		PROGRESS,
		COUNTDOWN,
		PLAY,
		FLOWSTOP,
		LEVELUP,
		SKILL,
		FINISHGAME,
		GAMEOVER,
		GAMECLEAR,
		RESULT,
	};

	/// <summary>
	/// Saved as its int value, and SetTemporaryData depends on the order: values 1 and up rebuild
	/// the stage list, and values 2 and up also rebuild the track and units.
	/// </summary>
	enum SAVEPOINT
	{
		PRE_START,
		STAGE_START,
		PLAYING,
		GAME_OVER,
		GAME_CLEAR,
	}

	[SerializeField]
	private GameObject[]	prefabStages;
	[SerializeField]
	private string[]		spriteNames;
	[SerializeField]
	private string[]		skillNames;
	/// <summary>
	/// Per-run stage list copied from context.prefabStages after setDifficulty; loadTrack picks
	/// regular stages from it.
	/// </summary>
	private GameObject[]	prefabStage;
	[SerializeField]
	private GameObject	prefabUnit;
	[SerializeField]
	private GameObject	prefabTitle;
	[SerializeField]
	private GameObject	prefabCountdown;
	[SerializeField]
	private GameObject	prefabGameOver;
	[SerializeField]
	private GameObject	prefabGameClear;
	[SerializeField]
	private GameObject	prefabResult;
	[SerializeField]
	private GameObject	prefabLevelUp;
	[SerializeField]
	private GameObject	objMenu;
	[SerializeField]
	private GameObject	objStream;
	[SerializeField]
	private GameObject	objBattery;
	[SerializeField]
	private GameObject	objStart;
	[SerializeField]
	private GameObject	objGoal;
	[SerializeField]
	private GameObject	objScoreBoard;
	[SerializeField]
	private GameObject	objStage;
	[SerializeField]
	private int			timeInitialAddSpan = 5000;
	[SerializeField]
	private int			totalPlayTime = 300 * 1000;
	[SerializeField]
	private int			numEraseCount = 3;
	[SerializeField]
	private int			speedUpCount = 15;
	[SerializeField]
	private float		speedUpRate = 1.1f;
	[SerializeField]
	private float		minDistance = 32.0f;
	private STEP			step = STEP.SETUP;
	private GMPuzzleContext		context;
	private GameObject		nowModal;
	private SAVEPOINT		savePoint = SAVEPOINT.PRE_START;
	/// <summary>
	/// Filled by SkillStart and drained one entry per SKILL step.
	/// </summary>
	LinkedList<old_MstCardSkillData> skillQueue = new LinkedList<old_MstCardSkillData>();

	/// <summary>
	/// Last context.Level seen; stepPlay compares against it to detect a level change.
	/// </summary>
	private int preLevel;
	/// <summary>
	/// Current track instance; loadTrack destroys it before creating the next one.
	/// </summary>
	private GameObject		objTrack;

	/// <summary>
	/// Parks the state machine and saves at once, so the save holds the savePoint in effect when
	/// the pause began.
	/// </summary>
	override protected void PauseStart()
	{
		step = STEP.WAIT;
		MiniGameStorage.DataSave(this);
	}

	override protected void PauseRelease()
	{
		AppDebug.Log(nowModal, "Develop");
		// Loading goes through SetTemporaryData, which sets step from the saved point and replaces
		// the WAIT set by PauseStart.
		if(MiniGameStorage.IsExistTemporarySaveData(this) == true)
		{
			MiniGameStorage.DataLoad(this);
		}
	}

	override protected void GiveUp()
	{
		GoResult(null, null, context.Score);
	}

	/// <summary>
	/// A negative num picks a random bonus map; otherwise num wraps around the stage list, e.g. num
	/// 5 with 3 stages loads index 2. NowStage 0 therefore gives num -1 and a bonus map.
	/// </summary>
	private GMPuzzleTrack loadTrack(int num)
	{
		GameObject prefab_track = null;
		if(num >= 0)
		{
			int n = num % prefabStage.Length;
			prefab_track = prefabStage[n];
		}
		else
		{
			int n = UnityEngine.Random.Range(0, context.cfBonusStageMapId.Length);
			// The chosen bonus map id is used as the prefabStages index as it stands.
			prefab_track = prefabStages[context.cfBonusStageMapId[n]];
		}
		if(objTrack != null)
		{
			Destroy(objTrack);
		}
		GameObject obj = prefabInstantiate(objStage, prefab_track);
		objTrack = obj;
		// The track reports reaching its goal through GoalTrack, which switches the game to
		// GAMEOVER.
		GMPuzzleCatmullRomTrack track = new GMPuzzleCatmullRomTrack(new GMPuzzleTrack.Goal(GoalTrack));
		obj.GetComponent<GMPuzzleTrackSetup>().SetupTrack(track);
		context.SetTrack(track);

		Vector3 stream;
		objStart.transform.localPosition = context.Track.GetStartPosition(out stream);
		// Turns the start marker so its local +X axis points along the track direction at the
		// start.
		objStart.transform.localRotation = Quaternion.FromToRotation(new Vector3(1, 0, 0), stream);
		objGoal.transform.localPosition = context.Track.GetGoalPosition();
		return track;
	}

	 override public void Start()
	{
		int diff = 1;
		// With diff at 1, this reads master row puzzleShoot[2].
		MstPuzzleShootData mst_shoot = MasterDataPack.instance.gm.puzzleShoot[diff + 1];

		// The context must exist before the score board and battery receive it, and before Update
		// runs, because Update reads context.isPause.
		this.context = new GMPuzzleContext(numEraseCount, speedUpCount, speedUpRate, spriteNames, skillNames);
		this.context.SetController(this);
		objScoreBoard.GetComponent<GMPuzzleScore>().SetContext(context, totalPlayTime);
		objBattery.GetComponent<GMPuzzleBattery>().SetContext(context);
		this.context.SetDifficulty(
			mst_shoot.stageInitPuzzleCount
			, mst_shoot.stageClearPuzzleCount
			, mst_shoot.puzzleCount
			, mst_shoot.puzzleWildCardRatio
			, mst_shoot.puzzleSpeedUpCount
			, mst_shoot.puzzleSpeedUpTimes
			, mst_shoot.basePoint
			, mst_shoot.comboAddPoint
			, mst_shoot.bonusAddPoint
			, 0
			, mst_shoot.stageTimeLimit
			, mst_shoot.stageMapId
			, mst_shoot.puzzleSkillIds
			, mst_shoot.puzzleSkillRatio
			, mst_shoot.bonusStageMapId);
		nowModal = null;
		savePoint = SAVEPOINT.PRE_START;
		step = STEP.SETUP;
		// If a saved run is found, the step it restores overrides the SETUP set just above.
		CheckIfTemporaryDataExist();
	}

	void Update()
	{
		// While the context is paused, no step method runs.
		if(this.context.isPause == true)
		{
			return;
		}
		switch(step)
		{
		case STEP.WAIT:
			break;
		case STEP.SETUP:
			stepSetup();
			break;
		case STEP.TITLE:
			stepTitle();
			break;
		case STEP.STAGE_START:
			stepStageStart();
			break;
		case STEP.PROGRESS:
			stepProgress();
			break;
		case STEP.COUNTDOWN:
			stepCountdown();
			break;
		case STEP.PLAY:
			stepPlay();
			break;
		case STEP.FLOWSTOP:
			stepFlowStop();
			break;
		case STEP.LEVELUP:
			stepLevelup();
			break;
		case STEP.SKILL:
			stepSkill();
			break;
		case STEP.FINISHGAME:
			stepFinishGame();
			break;
		case STEP.GAMEOVER:
			stepGameOver();
			break;
		case STEP.GAMECLEAR:
			stepGameClear();
			break;
		case STEP.RESULT:
			stepResult();
			break;
		}
	}

	private void stepSetup()
	{
		// Goes straight to OnFinishTitle with its default diff of 0 instead of showing the title
		// panel.
		OnFinishTitle();
	}

	private void setDifficulty()
	{
		GameObject[] prefabStage = new GameObject[this.context.cfStageMapId.Length];
		for(int i = 0; i < this.context.cfStageMapId.Length; i++)
		{
			// Map ids are 1-based: id 1 selects prefabStages[0].
			prefabStage[i] = prefabStages[this.context.cfStageMapId[i] - 1];
		}
		this.context.SetStages(prefabStage);
	}

	private void OnFinishTitle(int diff = 0)
	{
		// Builds the stage list, resets the context with the initial add span, advances to the
		// first stage and leaves loading it to the next frame.
		nowModal = null;
		setDifficulty();
		this.prefabStage = this.context.prefabStages;
		this.context.InitStage(timeInitialAddSpan);
		this.context.NextStage();
		this.step = STEP.STAGE_START;
	}

	private void stepTitle()
	{
		GameObject obj = prefabInstantiate(objMenu, prefabTitle);
		GMPuzzleTitle panelTitle = obj.GetComponent<GMPuzzleTitle>();
		panelTitle.SetContext(context);
		panelTitle.SetListener(new GMPuzzleTitle.OnStart(OnFinishTitle));
		nowModal = obj;
		step = STEP.WAIT;
	}

	private void stepStageStart()
	{
		savePoint = SAVEPOINT.STAGE_START;
		// Regular stages are 1-based here, so stage 1 loads list index 0.
		loadTrack(context.NowStage - 1);
		step = STEP.PROGRESS;
	}

	private void stepProgress()
	{
		// Adds half the initial add span of progress per frame, e.g. 2500 ms with the default
		// 5000, until the threshold below is reached.
		context.AddProgress(timeInitialAddSpan / 2, minDistance, new GMPuzzleContext.AddUnitDelegate(AddUnit));
		// The threshold is a percentage of track length: a length of 1000 and
		// cfStageInitPuzzleCount 40 start the countdown at progress 400.
		if(context.NowProgress >= context.Track.Length() * context.cfStageInitPuzzleCount / 100)
		{
			step = STEP.COUNTDOWN;
		}
	}

	private void OnFinishCountdown()
	{
		nowModal = null;
		startPlay();
	}

	private void stepCountdown()
	{
		GameObject obj = prefabInstantiate(objMenu, prefabCountdown);
		GMPuzzleCountdown panelCountdown = obj.GetComponent<GMPuzzleCountdown>();
		panelCountdown.SetContext(context);
		panelCountdown.SetListener(new GMPuzzleCountdown.OnFinishCountdown(OnFinishCountdown));
		nowModal = obj;
		step = STEP.WAIT;
	}

	private void stepGameOver()
	{
		// Set before the panel appears, so a save made while the panel is up restores into
		// game-over handling.
		savePoint = SAVEPOINT.GAME_OVER;
		context.FinishStage();
		GameObject obj = prefabInstantiate(objMenu, prefabGameOver);
		GMPuzzleGameOver panelGameOver = obj.GetComponent<GMPuzzleGameOver>();
		panelGameOver.SetListener(new GMPuzzleGameOver.OnFinishGameOver(OnFinishGameOver));
		nowModal = obj;
		step = STEP.WAIT;
	}

	private void stepGameClear()
	{
		savePoint = SAVEPOINT.GAME_CLEAR;
		GameObject obj = prefabInstantiate(objMenu, prefabGameClear);
		GMPuzzleGameOver panelGameClear = obj.GetComponent<GMPuzzleGameOver>();
		panelGameClear.SetListener(new GMPuzzleGameOver.OnFinishGameOver(OnFinishGameClear));
		context.FinishStage();
		nowModal = obj;
		step = STEP.WAIT;
	}

	private GMPuzzleResult dispResult()
	{
		// RESULT is an idle step; the result panel's callback takes over from here.
		step = STEP.RESULT;
		GameObject obj = prefabInstantiate(objMenu, prefabResult);
		GMPuzzleResult resultPanel = obj.GetComponent<GMPuzzleResult>();
		resultPanel.SetContext(context);
		nowModal = obj;
		return resultPanel;
	}

	private void OnFinishGameClear()
	{
		nowModal = null;
		GMPuzzleResult resultPanel = dispResult();
		resultPanel.SetListener(new GMPuzzleResult.OnFinishResult(this.OnFinishResultClear));
	}

	private void OnFinishGameOver()
	{
		nowModal = null;
		GMPuzzleResult resultPanel = dispResult();
		resultPanel.SetListener(new GMPuzzleResult.OnFinishResult(this.OnFinishResult));
	}

	private void stepResult()
	{
	}

	private void OnFinishResultClear()
	{
		nowModal = null;
		// Ends the run after a bonus stage (NowStage 0), or after the last regular stage when no
		// bonus time is left.
		if(context.NowStage == 0 || (context.NowStage == this.context.cfStageMapId.Length && context.BonusTime == 0))
		{
			OnFinishResult();
			return;
		}
		// After the last regular stage with bonus time left, a bonus stage follows; otherwise the
		// next regular stage starts.
		if(context.NowStage == this.context.cfStageMapId.Length && context.BonusTime > 0)
		{
			context.BonusStage();
		}
		else
		{
			context.NextStage();
		}
		step = STEP.STAGE_START;
	}

	private void OnFinishResult()
	{
		nowModal = null;
		// If GoResult throws, the state machine restarts from SETUP.
		try
		{
			GoResult(null, null, context.Score);
		}
		catch (Exception e)
		{
			step = STEP.SETUP;
		}
	}

	/// <summary>
	/// Goal callback handed to the track: reaching the goal counts as a game over.
	/// </summary>
	private void GoalTrack()
	{
		step = STEP.GAMEOVER;
	}

	private void stepFinishGame()
	{
	}

	private void startPlay()
	{
		context.PlayStart();
		// Seeds preLevel so the first PLAY frame does not report a level-up.
		preLevel = context.Level;
		step = STEP.PLAY;
	}

	private void stepPlay()
	{
		// Delta moves the unit timer's baseline, so it is read once per frame and gives the time
		// since the previous read.
		int delta = context.UnitTime.Delta;
		int time = context.PlayTime.Now;
		savePoint = SAVEPOINT.PLAYING;
		// Running out of stage time counts as a clear.
		if(time >= context.StageTime)
		{
			step = STEP.GAMECLEAR;
			return;
		}
		// Only regular stages check progress; a bonus stage (NowStage 0) ends by time or by
		// reaching the goal.
		if(context.NowStage > 0)
		{
			// Progress as a percent of track length, e.g. 150 of 1000 gives 15; a value below
			// cfStageClearPuzzleCount clears the stage.
			float p = context.NowProgress * 100 / context.Track.Length();
			if((int)p < context.cfStageClearPuzzleCount)
			{
				step = STEP.GAMECLEAR;
				return;
			}
		}
		// Pending skills pause the unit timer and are handled before any progress is added this
		// frame.
		if(0 < skillQueue.Count)
		{
			context.UnitTime.Pause();
			step = STEP.SKILL;
			return;
		}
		context.AddProgress(delta, minDistance, new GMPuzzleContext.AddUnitDelegate(AddUnit));
		if(context.isFlow == false)
		{
			// ラインが塞がって流れが止まったら失敗
			step = STEP.FLOWSTOP;
			context.UnitTime.Pause();
		}

		int level = context.Level;
		// If flow stopped in the same frame, LEVELUP replaces FLOWSTOP as the step.
		if(level != preLevel)
		{
			preLevel = level;
			step = STEP.LEVELUP;
			context.UnitTime.Pause();

			// The level-up panel resumes play through OnFinishLevelUp.
			GameObject obj = prefabInstantiate(objStream, prefabLevelUp);
			GMPuzzleLevelup levelup = obj.GetComponent<GMPuzzleLevelup>();
			levelup.SetListener(new GMPuzzleLevelup.OnFinish(OnFinishLevelUp));
		}
	}

	/// <summary>
	/// Removes one queued skill per visit and resumes at once; if more are queued, the next PLAY
	/// frame returns here.
	/// </summary>
	private void stepSkill()
	{
		if(0 < skillQueue.Count)
		{
			skillQueue.RemoveFirst();
		}
		OnFinishSkillCutIn();
	}

	private void OnFinishSkillCutIn()
	{
		context.UnitTime.Resume();
		step = STEP.PLAY;
	}

	private void OnFinishLevelUp()
	{
		context.UnitTime.Resume();
		step = STEP.PLAY;
	}

	/// <summary>
	/// Waits with the unit timer paused until the context reports flow again.
	/// </summary>
	private void stepFlowStop()
	{
		if(context.isPause == true)
		{
			return;
		}

		if(context.isFlow == false)
		{
			return;
		}
		step = STEP.PLAY;
		context.UnitTime.Resume();
	}

	private void stepLevelup()
	{
		// レベルアップしたらここを通る、演出が完了したら PLAY に戻る
	}

	//
	// 弾の生成と削除、判定のメソッドは以下に記載
	//
	public GameObject AddUnit()
	{
		return prefabInstantiate(objStream, prefabUnit);
	}

	public void RemoveAllUnits()
	{
		foreach(Transform t in objStream.transform)
		{
			Destroy(t.gameObject);
		}
	}

	/// <summary>
	/// Called when a shot hits a unit. A new unit of colour attr is inserted before or after the
	/// hit unit, at its position; then either the run of matching colours is erased, or the chain
	/// is pushed apart to minDistance.
	/// </summary>
	public void HitTarget(GMPuzzleUnitInfo info, bool is_prev, int attr)
	{
		context.ComboReset();
		GameObject objUnit = prefabInstantiate(objStream, prefabUnit);
		objUnit.transform.localPosition = info.objUnit.transform.localPosition;
		GMPuzzleUnitInfo new_info = null;
		if(is_prev == true)
		{
			new_info = info.InsertPrev(attr, objUnit);
		}
		else
		{
			new_info = info.InsertNext(attr, objUnit);
		}

		// With the default numEraseCount of 3, a new unit that makes a run of three or more
		// triggers removal.
		if(new_info.GetContinuousCount() >= numEraseCount)
		{
			new_info.RemoveSameColor(minDistance, 0);
		}
		else
		{
			// The sound plays only for a hit that does not erase.
			GetComponent<AudioSource>().Play();
			new_info.RecalcPush(minDistance);
		}
	}



	/// <summary>
	/// 共通 prefab 生成処理
	/// </summary>
	/// <returns>作成したパーツの Transform</returns>
	/// <param name="parent">親となるオブジェクトの transform</param>
	/// <param name="prefab">生成元のPrefab</param>
	private GameObject prefabInstantiate(GameObject parent, GameObject prefab)
	{
		// The parent is set through transform.parent, and local position, rotation and scale are
		// then reset so the instance sits at the parent's origin.
		GameObject obj = Instantiate(prefab);
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		return obj;
	}



	//
	// 中断処理インターフェース
	//
	PANEL_ID MiniGameStorage.IMiniGameStorage.GetMainPanelId()
	{
		return PANEL_ID.MINIGAME_GM_PUZZLESHOOTING_MAIN;
	}

	AppData MiniGameStorage.IMiniGameStorage.GetSaveData()
	{
		// stepNo is a coarse stage of progress: game over and game clear save the same stepNo as
		// playing, and the exact savePoint is stored alongside it.
		int stepNo = 0;
		switch(savePoint)
		{
		case SAVEPOINT.PRE_START:	stepNo = 0;	break;
		case SAVEPOINT.STAGE_START:	stepNo = 1;	break;
		case SAVEPOINT.PLAYING:		stepNo = 2;	break;
		case SAVEPOINT.GAME_OVER:	stepNo = 2;	break;
		case SAVEPOINT.GAME_CLEAR:	stepNo = 2;	break;
		}

		return context.CreateSaveData(stepNo, (int)savePoint);
	}

	bool MiniGameStorage.IMiniGameStorage.SetTemporaryData(AppData loadData)
	{
		// RestoreGame returns the saved point; a negative value means the load fails.
		int savepoint = context.RestoreGame(loadData);
		if(savepoint < 0)
		{
			return false;
		}
		if(savepoint >= 1)
		{
			// The stage list must exist before loadTrack indexes it below.
			setDifficulty();
			this.prefabStage = this.context.prefabStages;
		}
		if(savepoint >= 2)
		{
			loadTrack(context.NowStage - 1);
			// Units are rebuilt through the same spawn and clear methods used during play.
			context.RestoreStream(loadData, new GMPuzzleContext.AddUnitDelegate(AddUnit), new GMPuzzleContext.RemoveUnitsDelegate(RemoveAllUnits));
		}

		// Shooting is enabled only when resuming straight into PLAY.
		context.isShoot = false;
		switch((SAVEPOINT)savepoint)
		{
		case SAVEPOINT.PRE_START:
			step = STEP.SETUP;
			break;
		case SAVEPOINT.STAGE_START:
			step = STEP.STAGE_START;
			break;
		case SAVEPOINT.PLAYING:
			step = STEP.PLAY;
			context.isShoot = true;
			break;

		case SAVEPOINT.GAME_OVER:
			// If a panel is still up, wait for its callback; otherwise run the step again to show
			// the panel anew.
			step = (nowModal != null) ? STEP.WAIT : STEP.GAMEOVER;
			break;
		case SAVEPOINT.GAME_CLEAR:
			step = (nowModal != null) ? STEP.WAIT : STEP.GAMECLEAR;
			break;
		}

		return true;
	}

	public void AddCombo(int combo)
	{
		AddComboCount(combo);
	}

	protected override void SkillStart(old_MstCardSkillData skill, System.Action callback)
	{
		// The callback runs immediately; stepPlay picks up the queued entry on its next frame.
		skillQueue.AddLast(skill);
		callback();
	}

	protected override void SkillEnd(EffectData effect)
	{
	}

	protected override void ExtendTime(float addTime)
	{
		// Converts seconds to milliseconds, e.g. 2.5 becomes 2500.
		context.ExtendTime((int)(addTime * 1000.0f));
	}

	private void CheckIfTemporaryDataExist()
	{
		if(MiniGameStorage.IsExistTemporarySaveData(this) == true)
		{
			MiniGameStorage.DataLoad(this);
		}
		else
		{
			Debug.Log("データなし");
		}
	}
}
