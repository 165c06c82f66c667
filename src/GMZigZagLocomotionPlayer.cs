/*
 * Runs a tapping runner character as a per-frame state machine. Update takes the taps gathered
 * since the last frame, checks the play log for a finish point and calls the handler for
 * playerStatus. It then passes speed to the locomotion helper, handles pause changes and points
 * the camera. The player stays near the origin while the course moves: SetLocomotion shifts the
 * blocks by the player's horizontal offset, and SetKinematic casts a ray down to find the cube
 * underneath, track block ids and detect falls or loop gates. Start, turn, loop, beat, term, die
 * and time-up events are written to the play log, and in replay that log is read back to inject
 * taps and snap the course onto logged positions. SetContext must be called before Start, which
 * uses the context without a null check.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class GMZigZagLocomotionPlayer : MonoBehaviour {
	/// <summary>
	/// NORMAL is an alias of BACK, so the default view traces the normal camera point.
	/// </summary>
	private enum CAMERAVIEW {
		BACK,
		FRONT,
		BACK_NEAR,
		STAY,
		NORMAL = BACK
	}
	public enum playerStatusEnum
	{
		WAIT,
		STAND,
		START,
		RUN,
		GATELOOP,
		ENTERLOOP,
		RUNUPLOOP,
		SHUTTLELOOP,
		FALLLOOP,
		FALLING,
		FALLRESTART,
		FALLSTAND,
		DAMAGED,
		DIE,
		FALLWAIT,
		FALLDOWN,
		TIMEUP,
	}
	public ParticleSystem invinsibleParticle;
	[SerializeField]
	private GameObject objCameraZoomPoint;
	[SerializeField]
	private GameObject objPosFrontCamera;
	[SerializeField]
	private GameObject objPosBackNearCamera;

	/// <summary>
	/// Not serialized; it is set through SetPositionNormalCamera and traced by the BACK view.
	/// </summary>
	private GameObject objPosNormalCamera;

	private GMZigZagCameraTrace mainCamera = null;
	private GameObject objMainCamera = null;
	private GMZigZagContext zigzagContext = null;
	private GMZigZagLocomotion zigzagLocomotion = null;
	private Rigidbody rigidbodyPlayer = null;

	private float timeAcceleration = 3.0f;
	protected Animator animator;
	private float speed;
	private float direction;
	private float accelerationElapsedTime = 0;
	
	/// <summary>
	/// lastBlockId is the id of the cube last found under the player, and maxBlockId is the highest
	/// id reached so far; -1 means no cube has been seen yet.
	/// </summary>
	private int lastBlockId = -1;
	private int maxBlockId = -1;
	
	// Animator
	private const string CONST_MOTION_FALLACTION = "FallAction";
	private const string CONST_MOTION_STAND = "Stand";
	private const string CONST_MOTION_DAMAGED = "DamagedAction";

	private CAMERAVIEW modeCamera = CAMERAVIEW.NORMAL;
	/// <summary>
	/// TapCallback only increments hideCntTap; Update moves that count into cntTap once per frame
	/// and clears it, so two taps between frames give cntTap 2 and hideCntTap 0.
	/// </summary>
	private int cntTap = 0;
	private int hideCntTap = 0;
	/// <summary>
	/// Starting at true means that on the first unpaused frame the change branch in Update runs and
	/// restores animator.speed from the pauseSpeed captured in Start.
	/// </summary>
	private bool prePause = true;
	private float pauseSpeed = 0;

	private Vector3 vecForward = new Vector3();
	
	private GMZigZagGameMain main = null;

	public void SetMain(GMZigZagGameMain main) {
		this.main = main;
	}

	public Vector3 playerDirection {
		get;
		private set;
	}
	private playerStatusEnum playerStatus = playerStatusEnum.STAND;
	public void SetContext(GMZigZagContext zigzagContext) {
		this.zigzagContext = zigzagContext;
	}
	public void SetMainCamera(GameObject objCamera) {
		objMainCamera = objCamera;
		mainCamera = objMainCamera.GetComponent<GMZigZagCameraTrace>();
	}

	public void SetPositionNormalCamera(GameObject obj) {
		objPosNormalCamera = obj;
	}
	
	void TapCallback() {
		hideCntTap++;
	}

	public Vector3 playerLocalRotation {
		get;
		private set;
	}
	public void SetPlayerLocalRotation(Vector3 rotation) {
		playerLocalRotation = rotation;
	}

	Vector3 prevPos = Vector3.zero;
	Quaternion prevQuat = Quaternion.identity;

	/// <summary>
	/// Called every frame with modeCamera, so changing modeCamera is enough to switch the view;
	/// STAY looks at the zoom point instead of tracing a position.
	/// </summary>
	void ChangeCamera(CAMERAVIEW cview) {
		switch (cview) {
		case CAMERAVIEW.BACK:
			mainCamera.Trace(objPosNormalCamera);
			break;
		case CAMERAVIEW.FRONT:
			mainCamera.Trace(objPosFrontCamera);
			break;
		case CAMERAVIEW.BACK_NEAR:
			mainCamera.Trace(objPosBackNearCamera);
			break;
		case CAMERAVIEW.STAY:
			mainCamera.LookAt(objCameraZoomPoint);
			break;
		}
	}
	
	/// <summary>
	/// Stops the player and sets TIMEUP, so the next Update writes the time-up entry to the log.
	/// </summary>
	public void TimeUp() {
		motionStand();
		playerStatus = playerStatusEnum.TIMEUP;
	}

	/// <summary>
	/// The animator must be fetched before the locomotion helper is built around it; SeekTop
	/// rewinds the play log so replay reads from its first entry.
	/// </summary>
	void Start() {
		hideCntTap = 0;
		animator = GetComponent<Animator>();
		zigzagLocomotion = new GMZigZagLocomotion(animator);
		playerStatus = playerStatusEnum.START;
		zigzagContext.tapPanel.SetFinishCallback(new GMZigZagTapPanel.FinishSet(TapCallback));
		rigidbodyPlayer = (this.gameObject.GetComponent(typeof(Rigidbody))) as Rigidbody;
		SetKinematic();
		zigzagContext.playLog.SeekTop();
		pauseSpeed = animator.speed;
	}

	// Update is called once per frame
	void Update () {
		// A logged finish counts as reached when the current block's offset from the logged
		// position has a dot product of 0 or less with the logged direction; for example, an
		// offset of (0,0,-1) against a direction of (0,0,1) gives -1, which triggers time-up.
		if (zigzagContext != null) {
			GMZigZagPlayLog.EventLog log = zigzagContext.playLog.GetItem();
			if (log != null && log is GMZigZagPlayLog.FinishLog) {
				GMZigZagPlayLog.FinishLog finishLog = (GMZigZagPlayLog.FinishLog)log;
				Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(lastBlockId);
				Vector3 distance = posBlock - finishLog.localpos;
				if (Vector3.Dot(distance, finishLog.dir) <= 0) {
					zigzagContext.playLog.NextItem();
					playerStatus = playerStatusEnum.TIMEUP;
				}
			}
		}
		cntTap = hideCntTap;
		hideCntTap -= cntTap;
		// In replay, live taps are ignored; taps come only from logged turns and beats.
		if (zigzagContext.isReplay) {
			cntTap = 0;
		}

		// The Vector3 becomes a Vector4 with w = 0, so the matrix ignores translation and yields
		// the facing direction only.
		vecForward = transform.localToWorldMatrix * Vector3.forward;

		switch (playerStatus) {
			case playerStatusEnum.WAIT:
				break;
			case playerStatusEnum.STAND:
				UpdateStand();
				break;
			case playerStatusEnum.START:
				UpdateStart();
				break;
			case playerStatusEnum.RUN:
				UpdateRun();
				break;
			case playerStatusEnum.GATELOOP:
				UpdateGateLoop();
				break;
			case playerStatusEnum.ENTERLOOP:
				UpdateEnterLoop();
				break;
			case playerStatusEnum.RUNUPLOOP:
				UpdateRunUpLoop();
				break;
			case playerStatusEnum.SHUTTLELOOP:
				UpdateShuttleLoop();
				break;
			case playerStatusEnum.FALLLOOP:
				UpdateFallLoop();
				break;
			case playerStatusEnum.FALLING:
				UpdateLoopFalling();
				break;
			case playerStatusEnum.FALLRESTART:
				UpdateFallRestart();
				break;
			case playerStatusEnum.FALLSTAND:
				UpdateFallStand();
				break;
			case playerStatusEnum.DAMAGED:
				UpdateDamaged();
				break;
			case playerStatusEnum.DIE:
				UpdateDie();
				break;
			case playerStatusEnum.FALLWAIT:
				UpdateFallWait();
				break;
			case playerStatusEnum.FALLDOWN:
				UpdateFalldown();
				break;
			case playerStatusEnum.TIMEUP:
				UpdateTimeUp();
				break;
		}
		// Locomotion is skipped while paused so the animation does not advance.
		if (zigzagContext.isPause == false) {
			zigzagLocomotion.Do(speed, direction*180.0f);
		}
		// Acts only on the frame the pause state changes: it freezes the animator and drops
		// pending taps, or restores the saved animator speed.
		if (prePause != zigzagContext.isPause) {
			if (zigzagContext.isPause) {
				pauseSpeed = animator.speed;
				animator.speed = 0;
				cntTap = 0;
			} else {
				animator.speed = pauseSpeed;
			}
			prePause = zigzagContext.isPause;
		}

		ChangeCamera(modeCamera);

		if (zigzagContext.isPause) {
			return;
		}
	}

	/// <summary>
	/// Makes the body kinematic without gravity so physics cannot move a standing player.
	/// </summary>
	void motionStand() {
		rigidbodyPlayer.isKinematic = true;
		rigidbodyPlayer.useGravity = false;

		Animator animator = GetComponent<Animator>();
		animator.SetBool(CONST_MOTION_STAND, true);
		speed = 0;
	}

	void motionRun() {
		Animator animator = GetComponent<Animator> ();
		animator.SetBool(CONST_MOTION_STAND, false);

		// Speed is re-read from the context every running frame, so changes to the speed level
		// take effect at once.
		speed = zigzagContext.totalSpeed;
	}
	
	/// <summary>
	/// Turns once for each pending tap; this leaves cntTap at -1, which Update overwrites on the
	/// next frame.
	/// </summary>
	public void StartRun() {
		zigzagContext.SetSpeedLevel(1);
		while (cntTap-- > 0) {
			ChangeDirection();
		}
		playerStatus = playerStatusEnum.RUN;
	}

	void Replay() {
		if (zigzagContext != null && zigzagContext.isReplay) {
			// In replay, drops the tapped-timer entry once the elapsed count reaches it, and
			// returns to STAND when the timer has run out.
			float log = zigzagContext.gameInfo.GetTappedTimer();
			if (zigzagContext.timeCount >= log) {
				zigzagContext.gameInfo.RemoveTappedTimer();
			}
			if (zigzagContext.timer <= 0) {
				playerStatus = playerStatusEnum.STAND;
			}
		}
	}
	
	void SetPlayerPosition() {
		// Places the player on the start pad at local z = √2 (about 1.414), then probes for the
		// cube underneath.
		transform.localPosition = new Vector3(0f, 0.1f, Mathf.Sqrt(2f));
		SetKinematic();
	}

	/// <summary>
	/// Reached after a fall or damage: the course is reset around the last block, and the player
	/// waits in START for a tap.
	/// </summary>
	void UpdateStand() {
		zigzagContext.courseBuilder.ResetBlocks(lastBlockId);
		motionStand();
		SetPlayerPosition();
		playerStatus = playerStatusEnum.START;
		ChangeDirection();
	}
	
	void UpdateStart() {
		motionStand();
		// Writes a start entry; if the next entry read is a StartLog for the same block, the
		// player is turned to the logged direction and the course is shifted by the logged offset
		// so the replay starts aligned.
		if (zigzagContext.isReplay || cntTap > 0) {
			// Log start
			Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(lastBlockId);
			zigzagContext.playLog.Start(lastBlockId, posBlock, vecForward);
			GMZigZagPlayLog.EventLog log = zigzagContext.playLog.GetItem();
			if (log != null && log is GMZigZagPlayLog.StartLog) {
				GMZigZagPlayLog.StartLog startLog = (GMZigZagPlayLog.StartLog)log;
				if (startLog.blockId == lastBlockId) {
					Vector3 distance = posBlock - startLog.localpos;
					Quaternion rot = transform.rotation;
					rot.SetLookRotation(startLog.dir, Vector3.up);
					transform.rotation = rot;
					zigzagContext.courseBuilder.MoveBlocks(distance);
					zigzagContext.playLog.NextItem();
				}
			}
			StartRun();
		}
	}


	void UpdateRun() {
		SetLocomotion();
		Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(lastBlockId);
		GMZigZagPlayLog.EventLog log = zigzagContext.playLog.GetItem();
		GMZigZagPlayLog.TurnLog turnLog = log as GMZigZagPlayLog.TurnLog;
		// Replay turn: once the block under the runner (the logged one, the start pad too) has
		// reached the logged turn point, the course is snapped by the offset, the logged position
		// is used, and one tap is injected.
		if (turnLog != null && lastBlockId == turnLog.blockId) {
			Vector3 distance = posBlock - turnLog.localpos;
			if (Vector3.Dot(distance, turnLog.dir) <= 0) {
				zigzagContext.courseBuilder.MoveBlocks(distance);
				posBlock = turnLog.localpos;
				cntTap = 1;
				zigzagContext.playLog.NextItem();
			}
		}
		// Probes after any replay shift so the raycast sees the snapped course.
		SetKinematic();

		// One mile is added for each running frame.
		int mile = 1;
		zigzagContext.AddMile(mile);

		// At most one turn happens per frame, because Update overwrites cntTap on the next frame
		// and extra taps from the same frame are dropped.
		if (cntTap-- > 0) {
			// Log turn point
			zigzagContext.playLog.Turn(lastBlockId, posBlock, vecForward);
			ChangeDirection();
		}
	}

	float loop_dist = 0;
	/// <summary>
	/// Adds the world distance moved since prevPos to loop_dist, then asks the loop for the
	/// position, rotation and angle at that distance. The rotation is applied on top of prevQuat,
	/// which is taken when the loop is entered, and callers compare the returned angle against π/4
	/// and π.
	/// </summary>
	float RunInTheLoop() {
		loop_dist += Vector3.Distance(prevPos, transform.position);
		Quaternion rot = new Quaternion();
		Vector3 pos = new Vector3();
		float angle = 0;
		prevPos = pos;
		// The place on the loop after loop_dist, as UpdateEnterLoop takes it on entering.
		specialCourseObj.GetComponent<GMZigZagShuttleLoop>().GetPositionOnLoop(loop_dist, out prevPos, out rot, out angle);
		transform.position = prevPos;
		transform.rotation = prevQuat * rot;

		return angle;
	}
	/// <summary>
	/// The cube that carries a loop, set by SetKinematic while the player stands on it and cleared
	/// on any other cube.
	/// </summary>
	GameObject specialCourseObj = null;
	/// <summary>
	/// Runs normally until the loop reports the entry point, then shows the barrage, moves the
	/// camera closer, restarts the beat clock and handles entry on the same frame.
	/// </summary>
	void UpdateGateLoop() {
		UpdateRun();
		GMZigZagShuttleLoop shuttleLoop = specialCourseObj.GetComponent<GMZigZagShuttleLoop>();
		if (shuttleLoop.IsEnter(transform.position)) {
			ShowHit();
			modeCamera = CAMERAVIEW.BACK_NEAR;
			playerStatus = playerStatusEnum.ENTERLOOP;
			timeBaseLoop = System.Environment.TickCount;
			UpdateEnterLoop();
		}
	}
	int timeBaseLoop = 0;
	/// <summary>
	/// A positive entry distance means the player is on the loop: the body becomes kinematic, the
	/// rotation is saved for RunInTheLoop, and the climb starts. Until then, taps keep counting
	/// toward loop speed.
	/// </summary>
	void UpdateEnterLoop() {
		GMZigZagShuttleLoop shuttleLoop = specialCourseObj.GetComponent<GMZigZagShuttleLoop>();
		float distance = shuttleLoop.EnterDistance(transform.position);
		loop_dist = distance;
		if (distance > 0) {
			rigidbodyPlayer.isKinematic = true;
			prevQuat = transform.rotation;
			Quaternion rot = new Quaternion();
			float angle = 0;
			shuttleLoop.GetPositionOnLoop(distance, out prevPos, out rot, out angle);
			transform.position = prevPos;
			playerStatus = playerStatusEnum.RUNUPLOOP;
			UpdateRunUpLoop();
		} else {
			SpeedHit();
		}
	}

	void UpdateRunUpLoop() {
		float angle = RunInTheLoop();
		SpeedHit();
		// At 45 degrees up the loop, tapping ends: leftover BeatLogs are skipped, a logged loop
		// count is forced in replay, a loop entry is written, and loop speed decides between
		// completing the loop and falling.
		if (angle >= (Mathf.PI/4)) {
			HideHit();
			GMZigZagPlayLog.EventLog log = null;
			while ((log = zigzagContext.playLog.GetItem()) != null && log is GMZigZagPlayLog.BeatLog) {	// Skip BEAT Log
				zigzagContext.playLog.NextItem();
			}
			if (log is GMZigZagPlayLog.LoopLog) {
				GMZigZagPlayLog.LoopLog loopLog = (GMZigZagPlayLog.LoopLog)log;
				zigzagContext.ForceLoopCount(loopLog.loopCnt);
				zigzagContext.playLog.NextItem();
			}
			modeCamera = CAMERAVIEW.STAY;
			// Log loop
			zigzagContext.playLog.Loop(zigzagContext.loopCnt, Vector3.zero, Vector3.zero);
			if (zigzagContext.IsSufficientLoopSpeed()) {
				playerStatus = playerStatusEnum.SHUTTLELOOP;
			} else {
				// On a fall, a pending TermLog is consumed before the new term entry is written,
				// so the live and logged sequences stay aligned.
				log = zigzagContext.playLog.GetItem();
				if (log != null && log is GMZigZagPlayLog.TermLog) {
					zigzagContext.playLog.NextItem();
				}
				zigzagContext.playLog.Term(Vector3.zero, Vector3.zero);
				playerStatus = playerStatusEnum.FALLLOOP;
			}
		}
	}
	
	void UpdateShuttleLoop() {
		GMZigZagShuttleLoop shuttleLoop = specialCourseObj.GetComponent<GMZigZagShuttleLoop>();
		// Leaving the loop returns to normal running behind the player.
		if (shuttleLoop.IsExit(transform.position)) {
			modeCamera = CAMERAVIEW.BACK;
			playerStatus = playerStatusEnum.RUN;
		}
	}
	
	void UpdateFallLoop() {
		float angle = RunInTheLoop();
		// At the top of the loop (angle π) a free fall begins. The end rotation turns the start
		// rotation by -90 degrees about local x using the quaternion (sin(-π/4), 0, 0, cos(-π/4)),
		// which is about (-0.707, 0, 0, 0.707).
		if (angle >= Mathf.PI) {
			beginFallTime = System.Environment.TickCount;
			beginHeight = transform.position.y;
			beginRot = transform.localRotation;
			angle = -Mathf.PI/2;
			float qx = Mathf.Sin(angle/2);
			float qw = Mathf.Cos(angle/2);
			endRot = beginRot * new Quaternion(qx, 0, 0, qw);
			speed = 0;
			playerStatus = playerStatusEnum.FALLING;
		}
	}

	int beginFallTime = 0;
	float beginHeight = 0;
	Quaternion beginRot = new Quaternion();
	Quaternion endRot = new Quaternion();
	/// <summary>
	/// Height follows h = h0 − 9.81·t²/2 with t in seconds, clamped at the floor of 0.5. r is the
	/// fraction of that drop already covered and drives the Slerp; for example, h0 = 5.5 and t =
	/// 0.5 give h ≈ 4.27 and r ≈ 0.25, and r reaches 1 after about 1.01 s.
	/// </summary>
	void UpdateLoopFalling() {
		int elapsedTime = System.Environment.TickCount - beginFallTime;
		float t = elapsedTime / 1000f;
		Vector3 pos = transform.position;
		float h = beginHeight - ((9.81f*t*t)/2);
		float r = 1 - ((h - 0.5f) / (beginHeight - 0.5f));
		if (r >= 1.0f) {
			r = 1.0f;
			playerStatus = playerStatusEnum.FALLRESTART;
			beginFallTime = System.Environment.TickCount;
		}
		pos.y = h >= 0.5f ? h : 0.5f;
		transform.position = pos;
		transform.localRotation = Quaternion.Slerp(beginRot, endRot, r);
	}

	/// <summary>
	/// After 3000 ms the player is moved to the loop exit with the pre-loop rotation and loop_dist
	/// set to the full loop length. The log moves to the next timeline, skips a stale StartLog and
	/// writes a fresh start entry before running resumes.
	/// </summary>
	void UpdateFallRestart() {
		int elapsedTime = System.Environment.TickCount - beginFallTime;
		if (elapsedTime >= 3000) {
			GMZigZagShuttleLoop shuttleLoop = specialCourseObj.GetComponent<GMZigZagShuttleLoop>();
			transform.position = shuttleLoop.GetExitPosition();
			transform.rotation = prevQuat;
			loop_dist = shuttleLoop.GetTotalLoopLength();
			modeCamera = CAMERAVIEW.BACK;
			Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(lastBlockId);
			
			zigzagContext.playLog.NextTL();	// TERM
			GMZigZagPlayLog.EventLog log = zigzagContext.playLog.GetItem();
			if (log != null && log is GMZigZagPlayLog.StartLog) {
				zigzagContext.playLog.NextItem();
			}
			// Recomputed because the rotation changed after Update calculated vecForward this
			// frame.
			vecForward = transform.localToWorldMatrix * Vector3.forward;
			zigzagContext.playLog.Start(lastBlockId, posBlock, vecForward);
			
			playerStatus = playerStatusEnum.RUN;
		}
	}

	void UpdateFallStand() {
	}

	private void ShowHit() {
		main.ShowBarrage(true);
	}

	private void HideHit() {
		main.ShowBarrage(false);
	}
	
	/// <summary>
	/// loopTime is the number of milliseconds since timeBaseLoop. Logged beats with t at or below
	/// it are added to cntTap, so with loopTime 1200 a beat at 500 ms is taken and one at 1500 ms
	/// waits. Any taps are logged as a beat and added to loop speed.
	/// </summary>
	void SpeedHit() {
		int timeNow = System.Environment.TickCount;
		int loopTime = timeNow - timeBaseLoop;
		GMZigZagPlayLog.EventLog log = null;
		while ((log = zigzagContext.playLog.GetItem()) != null) {	// Log beat
			if ((log is GMZigZagPlayLog.BeatLog) == false) {
				break;
			}
			GMZigZagPlayLog.BeatLog beatLog = (GMZigZagPlayLog.BeatLog)log;
			if (loopTime < beatLog.t) {
				break;
			}
			cntTap += beatLog.cnt;
			zigzagContext.playLog.NextItem();
		}

		if (cntTap > 0) {
			zigzagContext.playLog.Beat(loopTime, cntTap, Vector3.zero, Vector3.zero);
		}

		zigzagContext.AddLoopSpeed(cntTap);
	}

	/// <summary>
	/// Requires an animator and a main camera. The player's horizontal offset is handed to the
	/// blocks and then removed from the player, so the player stays at x = z = 0.
	/// </summary>
	void SetLocomotion() {
		if (animator && Camera.main) {
			motionRun();
			zigzagContext.SetBlocksPosition(new Vector3(transform.position.x, 0, transform.position.z));
			transform.position += new Vector3(-transform.position.x, 0, -transform.position.z);
		}
	}

	/// <summary>
	/// Casts a ray down from each marker (here only the local origin, using w = 1 so translation
	/// applies) and keeps the hit cube with the highest priority.
	/// </summary>
	void SetKinematic() {
		Vector4[] listMarker = new Vector4[] {
			new Vector4(0, 0, 0, 1.0f),
		};
		RaycastHit hit;
		GameObject objHitCube = null;
		int priority = -1;
		foreach (Vector4 marker in listMarker) {
			Vector4 scaleup = new Vector4(marker.x, marker.y, marker.z, 1.0f);
			Vector4 posMarker = transform.localToWorldMatrix * scaleup;
			bool detected = Physics.Raycast(posMarker, Vector3.down, out hit);
			if ( detected == false ) {
				continue;
			}
			GameObject obj = hit.collider.gameObject;
			GMZigZagCube cube = obj.GetComponent<GMZigZagCube>();
			if (cube == null) {
				continue;
			}
			if (cube.priority > priority) {
				priority = cube.priority;
				objHitCube = obj;
			}
		}
		// In replay, a logged death takes effect once the furthest block reaches the logged point,
		// even if a cube is under the player.
		bool isDieLogTurn = false;
		GMZigZagPlayLog.EventLog log = zigzagContext.playLog.GetItem();
		if (log != null && log is GMZigZagPlayLog.DieLog) {
			GMZigZagPlayLog.DieLog dieLog = (GMZigZagPlayLog.DieLog)log;
			Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(maxBlockId);
			Vector3 distance = posBlock - dieLog.localpos;
			if (Vector3.Dot(distance, dieLog.dir) <= 0) {
				isDieLogTurn = true;
				objHitCube = null;
				zigzagContext.playLog.NextItem();
			}
		}
		if (objHitCube == null) {
			// Losing ground means death on a normal cube or at the loop gate; during other loop
			// states specialCourseObj is still set, so no death is recorded.
			if (isDieLogTurn || specialCourseObj == null || playerStatus == playerStatusEnum.GATELOOP) {
				// Log die
				Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(maxBlockId);
				Vector3 posPlayerDir = transform.localToWorldMatrix * Vector3.forward;
				zigzagContext.playLog.Die(posBlock, posPlayerDir);
				playerStatus = playerStatusEnum.DIE;
			}

			return;
		}
		GMZigZagCube cubeHit = objHitCube.GetComponent<GMZigZagCube>();
		if (cubeHit != null) {
			Vector3 playerDirection = cubeHit.playerDirection;
			// A cube direction shorter than 0.5 leaves the previous direction in place.
			if (Vector3.Distance(Vector3.zero, playerDirection) >= 0.5f) {
				this.playerDirection = cubeHit.playerDirection;
			}
			 SetMarkSpeed(cubeHit);
			// A block is added only when the player steps onto a new cube with a higher id than
			// any reached before; the first cube found never adds one.
			if (lastBlockId >= 0 &&
			    lastBlockId != cubeHit.blockId &&
			    maxBlockId < cubeHit.blockId) {
				zigzagContext.courseBuilder.AddBlock(zigzagContext.isReplay);
				maxBlockId = cubeHit.blockId;
			}
			lastBlockId = cubeHit.blockId;

			// Cleared on every successful probe, so only a cube with a loop keeps it set.
			specialCourseObj = null;
			if (cubeHit.specialCourseObj != null) {
				// Log Loop
				specialCourseObj = objHitCube;
				zigzagContext.SetMapSpeedEffect(0);
				zigzagContext.InitLoopSpeed(100);
				timeBaseLoop = System.Environment.TickCount;

				playerStatus = playerStatusEnum.GATELOOP;
			}
		}
	}

	void SetMarkSpeed(GMZigZagCube zigzagCube) {
		// ACC gives a map speed effect of +2, DEC gives -2 and NORMAL gives 0; any other value
		// leaves the current effect unchanged.
		switch(zigzagCube.speed) {
		case GMZigZagCourseItem.SPEED.ACC:
			zigzagContext.SetMapSpeedEffect(2);
			break;
		case GMZigZagCourseItem.SPEED.DEC:
			zigzagContext.SetMapSpeedEffect(-2);
			break;
		case GMZigZagCourseItem.SPEED.NORMAL:
			zigzagContext.SetMapSpeedEffect(0);
			break;
		}
	}

	/// <summary>
	/// Adds frame time and, once timeAcceleration (3 s) has passed, resets the clock and switches
	/// to RUN.
	/// </summary>
	void SetAcceleration() {
		accelerationElapsedTime += Time.deltaTime;

		float timeRate = accelerationElapsedTime / timeAcceleration;
        if (timeRate >= 1) {
            timeRate = 1;
			accelerationElapsedTime = 0;
            playerStatus = playerStatusEnum.RUN;
        }
	}

	void UpdateDamaged() {
		Damaged();
	}

	float damagedTimer = 0;
	/// <summary>
	/// Plays the thunder effect at the player's position, with y scaled by 100, on every frame of
	/// the damage. After 2 s it shows the countdown, writes a term entry, returns to STAND and
	/// lowers the speed level by one.
	/// </summary>
	void Damaged() {
		Vector3 particlePoint = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y * 100f, gameObject.transform.position.z);
		main.PlayThunderParticle (particlePoint);
		speed = 0f;
		damagedTimer += Time.deltaTime;

		if (damagedTimer > 2f) {
			main.ShowCountDownText (this);

			Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(lastBlockId);
			GMZigZagPlayLog.EventLog log = zigzagContext.playLog.GetItem();
			if (log != null && log is GMZigZagPlayLog.TermLog && !zigzagContext.playLog.NextItem()) {
				zigzagContext.playLog.NextTL();
			}
			zigzagContext.playLog.Term(posBlock, vecForward);

			playerStatus = playerStatusEnum.STAND;
			damagedTimer = 0;
            zigzagContext.SetSpeedLevel (zigzagContext.lvSpeed - 1);
		}
	}

	/// <summary>
	/// Runs for a single frame: a pending tap can still turn the player, a term entry is written,
	/// and the fall clock starts.
	/// </summary>
	void UpdateDie() {
		if (cntTap > 0) {
			ChangeDirection();
		}
		Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(lastBlockId);
		GMZigZagPlayLog.EventLog log = zigzagContext.playLog.GetItem();
		// A run's termination entry ends its timeline, unless the time-up came while down: its
		// finish entry follows in the same timeline.
		if (log != null && log is GMZigZagPlayLog.TermLog && !zigzagContext.playLog.NextItem()) {
			zigzagContext.playLog.NextTL();
		}
		zigzagContext.playLog.Term(posBlock, vecForward);
		playerStatus = playerStatusEnum.FALLWAIT;
		beginFallTime = System.Environment.TickCount;
	}

	/// <summary>
	/// Puts the player back at the local origin with no rotation and clears the damage timer.
	/// </summary>
	public void ResetPlayerStatus() {
		playerLocalRotation = Vector3.zero;
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		damagedTimer = 0;
	}
	/// <summary>
	/// Waits 100 ms before handing the body to gravity.
	/// </summary>
	void UpdateFallWait() {
		int elapsedTime = System.Environment.TickCount - beginFallTime;
		speed = 0;
		if (elapsedTime < 100) {
			return;
		}
		playerStatus = playerStatusEnum.FALLDOWN;
		rigidbodyPlayer.useGravity = true;
		rigidbodyPlayer.isKinematic = false;
	}
	void UpdateFalldown() {
		int elapsedTime = System.Environment.TickCount - beginFallTime;
		// The fall ends when the player drops below local y -5 or after 3000 ms, whichever comes
		// first; STAND then resets the course.
		if (transform.localPosition.y > -5f && elapsedTime < 3000) {
			return;
		}
		speed = 0;
		playerStatus = playerStatusEnum.STAND;
	}

	/// <summary>
	/// Runs for a single frame: it writes the time-up entry, tells main when a replay has finished,
	/// and parks the player in WAIT.
	/// </summary>
	void UpdateTimeUp() {
		Vector3 posBlock = zigzagContext.courseBuilder.GetPosition(lastBlockId);
		zigzagContext.playLog.TimeUp(posBlock, vecForward);
		speed = 0;
		if (zigzagContext.isReplay) {
			main.OnFinishReplay();
		}
		playerStatus = playerStatusEnum.WAIT;
	}

	void Fall() {
		speed = 0;
		rigidbodyPlayer.isKinematic = false;
		rigidbodyPlayer.useGravity = true;
	}

	/// <summary>
	/// Faces the player along the direction taken from the last cube with a long enough direction;
	/// it does nothing while in DIE.
	/// </summary>
	void ChangeDirection() {
		if (playerStatus == playerStatusEnum.DIE) {
			return;
		}
		Debug.Log("playerDirection ==" + playerDirection);
		Quaternion rot = Quaternion.identity;
		rot.SetLookRotation(playerDirection, Vector3.up);
		transform.rotation = rot;
	}

	/// <summary>
	/// Takes effect on the next Update, where Damaged runs every frame until its 2 s timer ends.
	/// </summary>
	public void OnDamage() {
		playerStatus = playerStatusEnum.DAMAGED;
	}

}
