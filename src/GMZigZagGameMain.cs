/*
 * Runs the zigzag minigame as a state machine stepped from Update. The flow goes from level select
 * to start, then play with a countdown timer, then time-up, and finally either the result screen
 * or a replay of the same course. Init builds the shared context from the sound manager, tap
 * panel, course builder and play log. Each step method does one piece of work and sets the next
 * state. UI callbacks and the player's OnFinishReplay also switch the state from outside. In WAIT
 * and LEVELUP nothing runs, so the game idles until a callback moves it on, and while paused
 * Update returns before doing anything at all.
 */
using UnityEngine;

public class GMZigZagGameMain : MiniGameBasePanelController {
	[SerializeField]
	private GameObject		blocksParent;
	[SerializeField]
	private GameObject		objMainCamera;
	[SerializeField]
	private GameObject		objTapPanel;
	[SerializeField]
	private GameObject		objNormalCamera;
	[SerializeField]
	private GameObject		objMenu;
	[SerializeField]
	private GameObject		obj3D;

	// prefabs
	[SerializeField]
	private GameObject		prefabLevelSelect;
	[SerializeField]
	private GameObject		prefabTapGuide;
	[SerializeField]
	private GameObject		prefabPlayer;
	[SerializeField]
	private GameObject		prefabTimeUp;
	[SerializeField]
	private GameObject		prefabCube;
	[SerializeField]
	private GameObject		prefabLoop;
	[SerializeField]
	private ParticleSystem	prefabThunderParticle;


	public GMZigZagContext	zigzagContext;

	private GMZigZagLocomotionPlayer		zigzagLocomotionPlayer;

	enum GAMESTATUS {
		WAIT,
		SELECT_LEVEL,
		START,
		PLAY,
		LEVELUP,
		TIMEUP,
		FINISH,
		REPLAY_START,
		REPLAY,
	};

	private GAMESTATUS					gameStatus; // ゲームのステータス
	private GameObject					objBarrage;

	override protected void PauseStart() {
		zigzagContext.isPause = true;
	}

	override protected void PauseRelease(){
		zigzagContext.isPause = false;
	}

	override protected void GiveUp(){
		GoResult( null, null, zigzagContext.score );
	}

	override public void Awake() {

		Init();
	}

	public void Init() {
		gameStatus = GAMESTATUS.SELECT_LEVEL;

		GMZigZagReplayInfo replayInfo = null;
		if ( gameStatus == GAMESTATUS.REPLAY ) {
			replayInfo = zigzagContext.replayInfo;
		}

		// The course starts half a unit below the block parent's origin.
		GMZigZagCourseBuilder zigzagCourseBuilder = new GMZigZagCourseBuilder( blocksParent, prefabCube, prefabLoop, Vector3.down * 0.5f );
		GMZigZagPlayLog log = new GMZigZagPlayLog();
		GMZigZagTapPanel panel = objTapPanel.GetComponent<GMZigZagTapPanel>();

		// The context is created here and shared by every part. Update reads
		// zigzagContext.isPause, so Init has to run first, which happens in Awake.
		zigzagContext = new GMZigZagContext( GetComponent<GMZigZagSoundMgr>(), panel, zigzagCourseBuilder, log );

		if ( gameStatus == GAMESTATUS.REPLAY ) {
			zigzagContext.SetGameInfo( replayInfo );
			zigzagContext.SetReplayInfo( new GMZigZagReplayInfo() );
		}
		else {
			zigzagContext.SetGameInfo( new GMZigZagRandomInfo() );
			zigzagContext.SetReplayInfo( new GMZigZagReplayInfo() );
		}
	}

	override public void Start() {
		gameStatus = GAMESTATUS.SELECT_LEVEL;
	}

	void Update() {
		if ( zigzagContext.isPause ) {
			return;
		}

		// This counts every unpaused frame in every state, including WAIT.
		zigzagContext.timeCount += Time.deltaTime;

		switch ( gameStatus ) {
			case GAMESTATUS.WAIT:
				break;

			case GAMESTATUS.SELECT_LEVEL:
				StepSelectLevel();
				break;

			case GAMESTATUS.START:
				StepStart();
				break;

			case GAMESTATUS.PLAY:
				StepPlay();
				break;

			case GAMESTATUS.TIMEUP:
				StepTimeUp();
				break;

			case GAMESTATUS.LEVELUP:
				break;

			case GAMESTATUS.FINISH:
				StepFinish();
				break;

			case GAMESTATUS.REPLAY_START:
				StepReplayStart();
				break;

			case GAMESTATUS.REPLAY:
				StepReplay();
				break;
		}
	}

	// レベル選択
	private void StepSelectLevel(){
		// The menu is created once, and the switch to WAIT keeps it from being created again on
		// the next frame.
		GameObject obj = PrefabInstantiate( objMenu, prefabLevelSelect );
		obj.GetComponent<GMZigZagLevelSelect>().SetListener( OnSelectLevel );

		gameStatus = GAMESTATUS.WAIT;
	}

	private void OnSelectLevel( int selectId ) {
		// Menu ids 0, 1 and 2 become stage parameters 1, 2 and 3.
		zigzagContext.SetStageParameters( selectId + 1 );

		gameStatus = GAMESTATUS.START;
	}

	private void CreatePlayer() {
		// The player from an earlier run, such as before a replay, is destroyed so that only one
		// exists.
		if ( zigzagLocomotionPlayer != null ) {
			Destroy( zigzagLocomotionPlayer.gameObject );
		}
		zigzagLocomotionPlayer = null;
		GameObject objPlayer = PrefabInstantiate( obj3D, prefabPlayer );

		float half_radian = Mathf.PI / 4;
		float sin = Mathf.Sin( half_radian / 2 );
		float cos = Mathf.Cos( half_radian / 2 );
		// The player starts √2 units forward on Z and 0.1 units up. The quaternion (0, sin(π/8),
		// 0, cos(π/8)) turns it 45 degrees about Y.
		objPlayer.transform.localPosition = new Vector3( 0.0f, 0.1f, Mathf.Sqrt( 2 ) );

		objPlayer.transform.localRotation = new Quaternion( 0, sin, 0, cos );

		// プレーヤー制御コンポーネントを取得
		zigzagLocomotionPlayer = objPlayer.GetComponent<GMZigZagLocomotionPlayer>();
		zigzagLocomotionPlayer.SetContext( zigzagContext );
		zigzagLocomotionPlayer.SetMainCamera( objMainCamera );
		zigzagLocomotionPlayer.SetMain( this );
		zigzagLocomotionPlayer.SetPositionNormalCamera( objNormalCamera );
	}

	private void StepStart() {
		zigzagContext.SetReplayFlg( false );
		// Passing false clears the history and builds random blocks that are recorded for a later
		// replay.
		zigzagContext.courseBuilder.InitialBuildCourse( false );
		zigzagContext.playLog.SetReplay( false );

		CreatePlayer();

		gameStatus = GAMESTATUS.PLAY;
	}

	private void StepPlay() {
		zigzagContext.timer -= Time.deltaTime;

		// The timer is clamped to zero, and leaving PLAY means the player's TimeUp is called only
		// once.
		if ( zigzagContext.timer <= 0.0f ) {
			zigzagContext.timer = 0.0f;
			zigzagLocomotionPlayer.TimeUp();
			gameStatus = GAMESTATUS.TIMEUP;
			return;
		}

		if ( zigzagContext.isInvinsibleMode ) {
			UpdateInvinsibleMode();
		}
	}

	private void StepTimeUp() {
		// タイムアップ処理
		GameObject obj = PrefabInstantiate( objMenu, prefabTimeUp );
		GMZigZagTimeUp timeUp = obj.GetComponent<GMZigZagTimeUp>();
		timeUp.SetListener( OnFinish );
		// The state stays in WAIT until the time-up dialog calls OnFinish.
		gameStatus = GAMESTATUS.WAIT;
	}

	private void OnFinish( bool is_replay ) {
		// true starts a replay of the recorded course, and false goes to the result screen.
		gameStatus = is_replay ? GAMESTATUS.REPLAY_START : GAMESTATUS.FINISH;
	}

	private void StepFinish() {
		this.GoResult( null, null, zigzagContext.score );
	}

	private void StepReplayStart() {
		zigzagContext.SetReplayFlg( true );
		// Passing true keeps the history, so the same blocks come back with the same ids. SeekTop
		// rewinds the play log to its beginning.
		zigzagContext.courseBuilder.InitialBuildCourse( true );
		zigzagContext.playLog.SetReplay( true );
		zigzagContext.playLog.SeekTop();

		CreatePlayer();

		gameStatus = GAMESTATUS.REPLAY;
	}

	/// <summary>
	/// Nothing runs per frame here; the replay ends when the player calls OnFinishReplay.
	/// </summary>
	private void StepReplay() {

	}

	// リプレイ終わりに呼ばれる
	public void OnFinishReplay() {
		// Returning to TIMEUP shows the time-up dialog again, which offers another replay or the
		// finish.
		gameStatus = GAMESTATUS.TIMEUP;
	}

	private void UpdateInvinsibleMode() {
		zigzagContext.invinsibleTimer += Time.deltaTime;
		// Invincibility only counts down during PLAY, and it ends once more than 10 seconds have
		// built up.
		if ( zigzagContext.invinsibleTimer > 10.0f ) {
			zigzagContext.SetInvinsibleMode( false );
			zigzagContext.invinsibleTimer = 0.0f;
			// パーティクル停止
			zigzagLocomotionPlayer.invinsibleParticle.Stop();
		}
	}


	// 無敵状態がきれたパーティクルいちど
	public void PlayThunderParticle( Vector3 vector ) {
		ParticleSystem parti = Instantiate( prefabThunderParticle );
		parti.transform.position = vector;
	}

	public void ShowCountDownText( GMZigZagLocomotionPlayer player ) {
	}

	// 案内文表示
	public void ShowBarrage( bool is_show ) {
		if ( is_show ) {
			// This check keeps repeated show calls from creating a second guide.
			if ( objBarrage == null ) {
				objBarrage = PrefabInstantiate( objMenu, prefabTapGuide );
				objBarrage.GetComponent<GMZigZagTapGuide>().SetContext( zigzagContext );
			}
		}
		else {
			if ( objBarrage != null ) {
				objBarrage.GetComponent<GMZigZagTapGuide>().Kill();
			}
		}
	}

	// リプレイボタン押した
	public void TapReplayButton() {
		// This goes to REPLAY_START, so the course and player are rebuilt in StepReplayStart.
		gameStatus = GAMESTATUS.REPLAY_START;
	}

	// 終了ボタン
	public void TapGoResultButton() {
		GoResult( null, null, zigzagContext.score );
	}

	/// <summary>
	/// The prefab is parented to the given object, and its local position, scale and rotation are
	/// reset so that it appears in the parent's space.
	/// </summary>
	private GameObject PrefabInstantiate( GameObject parent, GameObject prefab ) {
		GameObject obj = GameObject.Instantiate( prefab );
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;

		return obj;
	}
}
