/*
 * Runs the touch puzzle board as a per-frame state machine over STEP. Start parks it in WAIT until
 * StartGame sets SETUP, BUILD creates the stage through the context, and PLAY erases a tapped unit
 * reserved by EraseTrigger or starts a rift-up when the timer runs out. An erase chains callbacks
 * through FALLDOWN, NARROW, FALL2 and a second NARROW, and each callback checks the current step
 * so stray calls are ignored. CheckClearOrLose chooses TIMEUP, CLEAR or LOSE, whose steps end
 * play, sound and tell GMPzTouchMain before returning to WAIT.
 */
using UnityEngine;

public class GMPzTouchBoard : MonoBehaviour {
	#region Method
	//下から使う時のみ
	public void SetContext(GMPzTouchContext context, GMPzTouchMain controller)
	{
		// Must be called before BUILD, since the steps and callbacks use both context and
		// controller.
		this.context = context;
		this.controller = controller;
	}
	#endregion
	//コンテキスト
	private GMPzTouchContext	context;
	private GMPzTouchMain		controller;

	//グリッドのインターバル(ユニット幅)
	private float gridStep;

	//メインオブジェクト
	[SerializeField, TooltipAttribute("メインオブジェクト")]
	private GameObject			objMain;
	[SerializeField, TooltipAttribute("得点エフェクト")]
	private GMPzTouchGetScoreParticle getScoreParticle;
	[SerializeField, TooltipAttribute("オープニング")]
	private AudioSource		soundStart;
	[SerializeField, TooltipAttribute("段追加")]
	private AudioSource		soundRiftUp;
	[SerializeField, TooltipAttribute("勝利")]
	private AudioSource		soundWin;
	[SerializeField, TooltipAttribute("敗北")]
	private AudioSource		soundLose;
	[SerializeField, TooltipAttribute("消去")]
	private AudioSource		soundErase;
	[SerializeField, TooltipAttribute("敵エフェクト")]
	private GameObject objEffectBase;
	[SerializeField, TooltipAttribute("ユニット")]
	private GMPzTouchUnitObj	prefabPuzzleUnitObj;
	[SerializeField, TooltipAttribute("フルーツ")]
	private GameObject[]	prefabFruit;

	private STEP 	step = STEP.SETUP;
	private bool isTrigger;
	
	#region MONOBEHAVIOUR
	private void Start()
	{
		step = STEP.WAIT;
	}

	private void Update()
	{
		// While paused nothing runs, not even the isTrigger reset.
		if (controller != null && controller.isInPause)
		{
			return;
		}
		//-------------------------------
		isTrigger = false;
		//-------------------------------
		switch (step)
		{
		// These steps wait for animation callbacks, which advance the step.
		case STEP.WAIT:
			break;

		case STEP.ERASE:
			break;

		case STEP.FALLDOWN:
			break;

		case STEP.NARROW:
			break;

		case STEP.FALL2:
			break;

		case STEP.RIFTUP:
			break;
		case STEP.SETUP:
			stepSetup();
			break;
		case STEP.BUILD:
			stepBuild();
			break;

		case STEP.PLAY:
			stepPlay();
			break;

		case STEP.CLEAR:
			stepClear();
			break;

		case STEP.LOSE:
			stepLose();
			break;

		case STEP.TIMEUP:
			stepTimeUp();
			break;

		}
	}
	#endregion

	public void StartGame()
	{
		step = STEP.SETUP;	
	}


	private void stepSetup()
	{
		step = STEP.BUILD;
	}

	private void stepBuild()
	{
		if (context.isRestore)
		{
			// On restore the board already exists, so building is skipped.
			step = STEP.PLAY;
			return;
		}
		context.InitGameBoard(0, 0);

		//display ajust
		if (gridStep == 0f)
		{
			// gridStep is read once from the unit prefab.
			gridStep = prefabPuzzleUnitObj.gridStep;
		}
		// Centers the board horizontally; with Width 6, gridStep 1 and scale 1 the x is -(5*1*1)/2
		// = -2.5.
		transform.localPosition = new Vector3(-((context.Width - 1) * gridStep * transform.localScale.x) / 2f, transform.localPosition.y, 0f);

		//Display0 bind
		context.CreateInitialStage(BuildUnitObj, BuildFruitObj, prefabFruit.Length);
		
		step = STEP.PLAY;
		soundStart.Play();
	}

	private void stepPlay()
	{
		if(CheckClearOrLose())
		{
			return;
		}

		if (context.riftUpTimer.Now < context.cfRiftUpTime)
		{
			// Until the rift-up time is reached, each frame takes the reserved tapped unit, if
			// any, and tries to erase it.
			GMPzTouchUnit reserveTarget = context.GetReserveTarget();
			if(reserveTarget != null)
			{
				isTrigger = true;
				EraseUnit(reserveTarget);
			}
			return;
		}

		// RIFTUP is set before calling RiftUp so OnFinishRiftup passes its guard whether it runs
		// at once or later.
		step = STEP.RIFTUP;
		if(context.RiftUp(BuildUnitObj, OnFinishRiftup))
		{
			soundRiftUp.Play();
		}
		else
		{
			// RiftUp returning false means nothing to animate, so the finish runs directly.
			OnFinishRiftup();
		}
	}

	private void OnFinishRiftup()
	{
		if (step != STEP.RIFTUP)
		{
			return;
		}
		step = STEP.PLAY;
		// The timer restarts after each rift-up, so the next one counts from zero.
		context.riftUpTimer.Reset();
		CheckClearOrLose();
	}

	private void stepClear()
	{
		context.PlayEnd();

		soundWin.Play();
		objMain.GetComponent<GMPzTouchMain>().Clear();
		step = STEP.WAIT;
	}

	private void stepLose()
	{
		context.PlayEnd();
		
		soundLose.Play();
		objMain.GetComponent<GMPzTouchMain>().Lose();
		step = STEP.WAIT;
	}

	private void stepTimeUp()
	{
		context.PlayEnd();
		
		soundLose.Play();
		objMain.GetComponent<GMPzTouchMain>().TimeUp();
		step = STEP.WAIT;
	}


	/// <summary>
	/// 領域がタップされた時（消去トリガー）.
	/// </summary>
	/// <param name="unit">Unit.</param>
	private void EraseTrigger(GMPzTouchUnit unit)
	{
		// Every tap pauses the timer, even one ignored below; OnFinishErase or CheckClearOrLose
		// resumes it.
		context.riftUpTimer.Pause();

		if (isTrigger)
		{
			return;
		}
		isTrigger = true;
		context.SetReserveTarget(unit);
	}

	/// <summary>
	/// Erases the unit.
	/// </summary>
	/// <param name="unit">Unit.</param>
	private void EraseUnit(GMPzTouchUnit unit)
	{
		// When TriggerErase returns false the step stays PLAY and no effect is shown.
		if (unit.TriggerErase(OnFinishErase))
		{
			step = STEP.ERASE;
			soundErase.Play();
			var pt = PrefabBehaviour.Load<GMPzTouchGetScoreParticle> (getScoreParticle.gameObject, gameObject.transform, true, null);
			// The score particle flies from the erased unit to the controller's score position.
			pt.Init(unit.obj.transform.position, controller.trScore.position);
			pt.Show(null);
		}
	}

	private void OnFinishErase()
	{
		// A finish arriving outside ERASE only resumes the timer.
		if (step != STEP.ERASE)
		{
			context.riftUpTimer.Resume();
			return;
		}
		Debug.Log ("OnFinishErase");

		step = STEP.FALLDOWN;
		// A false result means nothing falls, so the chain continues at once; the narrowing and
		// fruit steps follow the same pattern.
		if(!context.UnitFalldown(OnFinishFalldown))
		{
			Debug.Log ("return play");
			OnFinishFalldown();
		}
	}

	private void OnFinishFalldown()
	{
		if (step != STEP.FALLDOWN)
		{
			return;
		}
		Debug.Log ("OnFinishFalldown");
		StartNarrow();
	}

	private void StartNarrow()
	{
		step = STEP.NARROW;
		if (!context.UnitNarrowing (OnFinishNarrowing))
		{
			OnFinishNarrowing ();
		}
	}

	private void OnFinishNarrowing()
	{
		if (step != STEP.NARROW)
		{
			return;
		}
		Debug.Log ("OnFinishNarrowing");

		step = STEP.FALL2;
		if (!context.FruitFallDown(OnFinishFruitFalldown))
		{
			OnFinishFruitFalldown();
		}
	}

	private void OnFinishFruitFalldown()
	{
		if (step != STEP.FALL2)
		{
			return;
		}
		Debug.Log ("OnFinishFall2");
		StartNarrowingAfterFruitFallDown ();
	}

	private void StartNarrowingAfterFruitFallDown()
	{
		Debug.Log (context.lstFruit);
		step = STEP.NARROW;
		if (!context.UnitNarrowing (OnFinishtNarrowingAfterFruitFallDown))
		{
			OnFinishtNarrowingAfterFruitFallDown();
		}
	}

	private void OnFinishtNarrowingAfterFruitFallDown()
	{
		CheckClearOrLose ();
	}

	//ここで何ボードかのチェックも行う
	//勝ち負けのチェックなので、常にチェックする可能性があるメソッド
	private bool CheckClearOrLose()
	{
		// Order decides priority: time up beats clear, which beats lose.
		context.CheckIfFlashUpperBlank();
		//TimeUp
		if (context.PlayTime >= context.cfTotalTimeLimit)
		{
			step = STEP.TIMEUP;
			return true;
		}
		//クリア
		if (context.isClear)
		{
			step = STEP.CLEAR;
			return true;
		}

		//ゲームオーバー
		if (context.isLose)
		{
			step = STEP.LOSE;
			return true;
		}

		//落とし判定
		bool isFruitAllReady = true;
		// An empty fruit list counts as ready; a single fruit not in WAIT skips the deletion check
		// and returns to PLAY.
		if (context.lstFruit.Count != 0)// 初回稼働分(OK)
		{
			foreach (var fruit in context.lstFruit)
			{
				if (fruit.obj.GetComponent<GMPzTouchFruitObj>().step != GMPzTouchFruitObj.STEP.WAIT)
				{
					isFruitAllReady = false;
					break;
				}
			}
		}
		if (isFruitAllReady)
		{
			// The step stays as it was until the context calls back, and the callback sets PLAY.
			context.CheckIfCanDeleteToCurrentPuzzles(BuildUnitObj, ()=>
				{
					step = STEP.PLAY;
					return;
				});
		}
		else
		{
			step = STEP.PLAY;
		}

		// Resumed on every non-ending check, matching the pause in EraseTrigger.
		context.riftUpTimer.Resume();
		return false;
	}
	#region BuildUnitObj
	/// <summary>
	/// Builds the unit object.
	/// </summary>
	/// <returns>The unit object.</returns>
	/// <param name="unit">Unit.</param>
	public GameObject BuildUnitObj(GMPzTouchUnit unit)
	{
		var ret = prefabInstantiate(gameObject, prefabPuzzleUnitObj.gameObject);
		var objUnit = ret.GetComponent<GMPzTouchUnitObj> ();
		objUnit.Initialize (this.context, unit, objEffectBase);
		// Each unit object reports taps to EraseTrigger.
		objUnit.SetListener(EraseTrigger);
		return ret;
	}
	#endregion
	#region BuildFruitObj
	private GameObject BuildFruitObj(int index)
	{
		var ret = prefabInstantiate(gameObject, prefabFruit[index]);
		return ret;
	}
	public GMPzTouchContext.DisplayFruit GetBuildFruitObjFunc()
	{
		// The method group converts to the context's DisplayFruit delegate, so the context can
		// build fruit objects with it.
		return BuildFruitObj;
	}
	#endregion

	//	private function.
	private GameObject prefabInstantiate(GameObject parent, GameObject prefab)
	{
		// The instance is placed under the parent with its local transform reset to identity.
		var obj = GameObject.Instantiate<GameObject> (prefab);

		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		return obj;
	}

	public enum STEP
	{
		WAIT,
        SETUP,
		BUILD,
		PLAY,
		CLEAR,
		LOSE,
        TIMEUP,
		ERASE,
		FALLDOWN,
		NARROW,
		FALL2,
		RIFTUP,
		CUTIN,
	}
}
