/*
 * Runs the match-puzzle mini-game as a per-frame state machine driven by gameStatus. Awake builds
 * a GMMatchPuzzleContext from the inspector settings, with one attribute per tile prefab, and
 * registers OnCreateUnit as its tile factory. Each Step method either spawns an overlay or starts
 * a board phase in the context, then parks in WAIT until the matching callback sets the next
 * state. The board cycles ERASE, FALLDOWN, ADDTO until nothing matches, then PLAY waits for a swap
 * or for time-up. After each time-up NEXTSTAGE advances until context.Stage reaches 3, and the
 * total score is then reported through GoResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GMMatchPuzzleGameController : MiniGameBasePanelController , MiniGameStorage.IMiniGameStorage
{
	public enum GAMESTATUS
	{
		WAIT = 0,
		TITLE,
		STAGE,
		COUNTDOWN,
		ERASE,
		FALLDOWN,
		ADDTO,
		PLAY,
		TIMEUP,
		TIMEUPWAIT,
		NEXTSTAGE,
		FINISH,
	}
	/// <summary>
	/// Start overwrites this with TITLE, so the session begins at the title overlay.
	/// </summary>
	public GAMESTATUS gameStatus = GAMESTATUS.PLAY;
	public GMMatchPuzzleContext context;
	[SerializeField]
	private GameObject prefabTitle;
	[SerializeField]
	private GameObject prefabTimeUp;
	[SerializeField]
	private GameObject prefabCountdown;
	[SerializeField]
	private GameObject objMenu;
	[SerializeField]
	private GameObject gameFrame;
	[SerializeField]
	private GameObject grid;
	[SerializeField]
	private int time = 60;
	[SerializeField]
	private int columnCount = 6;
	[SerializeField]
	private int rowCount = 6;
	[SerializeField]
	public List<GameObject> prefPuzzleList;
	[SerializeField]
	public ParticleSystem deleteParticle;
	[SerializeField]
	public ParticleSystem canMoveMarkParticlePref;
	public delegate GameObject[] Callback();
	protected override void PauseStart()
	{
		context.SetPauseStatus(true);
		// Saves through MiniGameStorage on pause; PauseRelease loads the data back only when
		// temporary save data exists.
		MiniGameStorage.DataSave(this);
	}
	protected override void PauseRelease()
	{
		if(MiniGameStorage.IsExistTemporarySaveData(this)){
			MiniGameStorage.DataLoad(this);
		}
		context.SetPauseStatus(false);
	}
	protected override void GiveUp()
	{
		// Giving up ends the game the same way StepFinish does, with the score reached so far.
		GoResult(null, null, context.totalScore);
	}

	private bool canPuzzleBeMoved;
	private int maxAttrib;
	/// <summary>
	/// Set in Update once the timer passes playTime and cleared when a countdown ends; it is read
	/// only in PLAY, so a time-up during an erase or fall cascade takes effect once the board
	/// settles.
	/// </summary>
	private bool isTimeUp = false;
	//必ず呼ばれる関数
	public override void Awake ()
	{
		// Attribute values index prefPuzzleList in OnCreateUnit, so the context must produce
		// attributes from 0 to maxAttrib - 1.
		maxAttrib = prefPuzzleList.Count;
		context = new GMMatchPuzzleContext( time, maxAttrib, columnCount, rowCount );
		context.SetUnitCreateMethod( new GMMatchPuzzleContext.CreateUnit( OnCreateUnit ) );
		context.InitStage( 0 );
		// The frame width becomes the base size that tiles use for their own size and for
		// grid-to-position math.
		context.SetPuzzleBaseSize( gameFrame.GetComponent<RectTransform>().sizeDelta.x );
	}
	
	public override void Start ()
	{
		gameStatus = GAMESTATUS.TITLE;
	}
	
	private void Update()
	{
		// While paused nothing advances, including the time-up check below.
		if( context.isPause ){
			return;
		}
		
		// Pausing timeCount stops the clock, so later frames do not trigger this again until it is
		// reset.
		if( context.timeCount.Now > context.playTime){
			context.timeCount.Pause();
			isTimeUp = true;
		}
		
		// WAIT and TIMEUPWAIT have no case, so the machine idles until a callback changes
		// gameStatus.
		switch( gameStatus){
		case GAMESTATUS.TITLE:		StepTitle();		break;
		case GAMESTATUS.STAGE:		StepStage();		break;
		case GAMESTATUS.COUNTDOWN:	StepCountdown();	break;
		case GAMESTATUS.ERASE:		StepErase();		break;
		case GAMESTATUS.FALLDOWN:	StepFalldown();		break;
		case GAMESTATUS.ADDTO:		StepAddTo();		break;
		case GAMESTATUS.PLAY:		StepPlay();			break;
		case GAMESTATUS.TIMEUP:		StepTimeUp();		break;
		case GAMESTATUS.NEXTSTAGE:	StepNextStage();	break;
		case GAMESTATUS.FINISH:		StepFinish();		break;
		}
	}
	private void StepTitle()
	{
		GameObject title = prefabInstantiate( objMenu, prefabTitle );
		title.GetComponent<GMMatchPuzzleTitle>().SetListener( new GMMatchPuzzleTitle.OnFinishTitle( OnFinishTitle ) );
		gameStatus = GAMESTATUS.WAIT;
	}
	private void OnFinishTitle( int difficulty )
	{
		context.InitStage( 0 );
		gameStatus = GAMESTATUS.STAGE;
	}
	private void StepStage()
	{
		// Tiles ignore drags while play is inactive, so input is blocked during the countdown.
		context.SetPlayActive( false );
		gameStatus = GAMESTATUS.COUNTDOWN;
	}
	private void StepCountdown()
	{
		GameObject countdown = prefabInstantiate( objMenu, prefabCountdown );
		GMMatchPuzzleCountdown script = countdown.GetComponent<GMMatchPuzzleCountdown>();
		script.SetContext( context );
		script.SetListener( new GMMatchPuzzleCountdown.OnFinishCountdown( OnFinishCountdown ) );
		gameStatus = GAMESTATUS.WAIT;
	}
	private void OnFinishCountdown()
	{
		isTimeUp = false;
		gameStatus = GAMESTATUS.ERASE;
		// The play timer restarts only after the countdown, so countdown time is not counted
		// against playTime.
		context.timeCount.Reset();
	}
	
	
	private void StepErase()
	{
		context.SetPlayActive( false );

		// True means matches were marked: RemoveUnit animates them and calls OnFinishErase. False
		// means the board is stable, so input is enabled and OnFinishPlay waits for a swap. A swap
		// that makes a match runs PLAY, ERASE, FALLDOWN, ADDTO, ERASE, and the cycle repeats while
		// refills create new matches.
		bool result = context.MarkDeleteUnit();
		if( result ){
			context.RemoveUnit( new GMMatchPuzzleContext.OnFinishStep( OnFinishErase ) );
			gameStatus = GAMESTATUS.WAIT;
		}
		else{
			context.SetMoveListener( new GMMatchPuzzleContext.OnFinishStep( OnFinishPlay ) );
			context.SetPlayActive( true );
			gameStatus = GAMESTATUS.PLAY;
		}		
	}
	private void OnFinishErase()
	{
		gameStatus = GAMESTATUS.FALLDOWN;
	}
	private void StepFalldown()
	{
		bool result = context.FalldownUnit( new GMMatchPuzzleContext.OnFinishStep( OnFinishFalldown ) );
		// False means nothing had to fall, so the callback will not come and the machine goes
		// straight to ADDTO.
		gameStatus = result ? GAMESTATUS.WAIT : GAMESTATUS.ADDTO;
	}
	private void OnFinishFalldown()
	{
		gameStatus = GAMESTATUS.ADDTO;
	}
	private void StepAddTo()
	{
		bool result = context.AddNewUnit( new GMMatchPuzzleContext.OnFinishStep( OnFinishAddTo ) );
		// False means no units were added, so the machine returns to ERASE without waiting.
		gameStatus = result ? GAMESTATUS.WAIT : GAMESTATUS.ERASE;
	}
	private void OnFinishAddTo()
	{
		gameStatus = GAMESTATUS.ERASE;
	}

	private void StepPlay()
	{
		if( isTimeUp ){
			context.SetPlayActive(false);
			gameStatus = GAMESTATUS.TIMEUP;
			return;
		}
	}
	private void OnFinishPlay()
	{
		// Called by the context after a swap; input is turned off before the cascade starts.
		context.SetPlayActive(false);
		gameStatus = GAMESTATUS.ERASE;
	}

	private void StepTimeUp()
	{
		GameObject countdown = prefabInstantiate( objMenu, prefabTimeUp );
		GMMatchPuzzleTimeUp script = countdown.GetComponent<GMMatchPuzzleTimeUp>();
		script.SetContext( context );
		script.SetListener( new GMMatchPuzzleTimeUp.OnFinishTimeUp( OnFinishTimeUp ) );
		// TIMEUPWAIT has no case in Update, so the overlay's callback alone moves on to NEXTSTAGE.
		gameStatus = GAMESTATUS.TIMEUPWAIT;
	}
	private void OnFinishTimeUp()
	{
		gameStatus = GAMESTATUS.NEXTSTAGE;
	}
	private void StepNextStage()
	{
		// Starting from stage 0, and if NextStage adds one each time, stages 0 to 3 are played
		// before FINISH.
		if( context.Stage < 3 ){
			context.NextStage();
			gameStatus = GAMESTATUS.STAGE;
		}
		else{
			gameStatus = GAMESTATUS.FINISH;
		}
	}
	private void StepFinish()
	{
		GoResult(null, null, context.totalScore);
		// Moving to WAIT makes GoResult run only once.
		gameStatus = GAMESTATUS.WAIT;
	}
	private GameObject OnCreateUnit( GMMatchPuzzleContext context, int attribute )
	{
		
		// The tile is sized to one cell of puzzleBaseSize and given the context it needs for
		// positions and drag checks.
		GameObject obj = prefabInstantiate( grid, prefPuzzleList[attribute] );
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2( context.puzzleBaseSize.x, context.puzzleBaseSize.y );
		obj.GetComponent<GMMatchPuzzleTile>().SetContext( context );
		return obj;
	}
	public GameObject prefabInstantiate( GameObject parent, GameObject src )
	{
		GameObject obj = (GameObject)Instantiate( src );
		// Assigning transform.parent keeps the world transform, so scale and local position are
		// reset to place the object at the parent's origin.
		obj.transform.parent = parent.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		return obj;
	}

	DEFINE_APP.PANEL_ID MiniGameStorage.IMiniGameStorage.GetMainPanelId()
	{
		return DEFINE_APP.PANEL_ID.MINIGAME_GM_MATCHPUZZLE_MAIN;
	}
	
	AppData MiniGameStorage.IMiniGameStorage.GetSaveData()
	{
		return TreeData.Map;
	}
	
	bool MiniGameStorage.IMiniGameStorage.SetTemporaryData( AppData loadData )
	{
		return true;
	}
}
