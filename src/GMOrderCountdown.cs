/*
 * Runs a timed start-of-round countdown as a per-frame step machine. SetListener resets the timer
 * and sets the step to SETUP. Update then moves through the fade, difficulty, line, stage, count
 * and start phases. Each phase reads elapsed milliseconds from the shared TimeCount and resets it
 * when its duration is reached. Update does nothing until a controller is supplied, and it holds
 * the timer while that controller reports a pause. The count phase invokes the callback when
 * timeWait is reached; the start phase then shrinks the items root to zero and deactivates the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderCountdown : MonoBehaviour {
	[SerializeField]
	private GameObject	objItems;
	[SerializeField]
	private GameObject	objFilter;
	[SerializeField]
	private GameObject	objStage;
	[SerializeField]
	private GameObject	objLine;
	[SerializeField]
	private GameObject	objCircle;
	[SerializeField]
	private GameObject	objLabel;
	[SerializeField]
	private GameObject	objDifficulty;
	[SerializeField]
	private GameObject	objCountTime;

	[SerializeField]
	private int			timeWait	= 3000;
	[SerializeField]
	private string		strMessage	= "0";

	[SerializeField]
	private int			timeShow	= 500;
	[SerializeField]
	private int			timeFadeOut	= 500;
	[SerializeField]
	private int			timeDifficulty= 200;
	[SerializeField]
	private int			timeLine	= 500;
	[SerializeField]
	private int			timeStage	= 400;

	/// <summary>
	/// Shared by every phase; each phase resets it when it finishes, so the next phase measures
	/// from zero.
	/// </summary>
	private TimeCount	timeCount	= new TimeCount();
	private System.Action callback = null;

	private ReceptionGameBasePanelController controller = null;

	// 完了通知リスナー
	public delegate void OnFinishCountdown();

	private enum STEP {
		SETUP,
		FADE_OUT,
		DIFFICULTY,
		STAGE,
		LINE,
		COUNT,
		START,
	}
	private STEP step = STEP.COUNT;

	/// <summary>
	/// Needed before anything animates, because Update returns early while controller is null;
	/// restoring objItems to full scale undoes the shrink from a previous start phase.
	/// </summary>
	public void SetListener( ReceptionGameBasePanelController controller, System.Action cb ) {
		timeCount            = new TimeCount();
		objItems.transform.localScale = Vector3.one;
		this.step            = STEP.SETUP;
		this.controller      = controller;
		this.callback        = cb;
	}

	public void SetStageNumber( int difficulty, int num ){
		objStage    .SetActive( true );
		objCountTime.SetActive( true );
		// Jumps straight to the count phase without the intro animations; the timer is not reset
		// here.
		step        = STEP.COUNT;
	}

	void Start () {
		this.timeCount.Resume();
		this.timeCount.Reset		();
	}

	void Update () {
		if( controller == null )
		{
			return;
		}
		// While paused the timer is held and no step runs, so pause time is not counted toward any
		// phase.
		if (controller.isInPause)
		{
			this.timeCount.Pause();
			return;
		}
		else
		{
			this.timeCount.Resume();
		}

		switch( this.step ) {
		case STEP.SETUP:
			this.stepSetup();
			break;
		case STEP.FADE_OUT:
			this.stepFadeOut();
			break;
		case STEP.DIFFICULTY:
			this.stepDifficulty();
			break;
		case STEP.LINE:
			this.stepLine();
			break;
		case STEP.STAGE:
			this.stepStage();
			break;
		case STEP.COUNT:
			this.stepCount();
			break;
		case STEP.START:
			this.stepStart();
			break;

		}

	}

	private void stepSetup() {
		// Every part starts at zero scale so each can appear in its own phase.
		objDifficulty.transform.localScale	= Vector3.zero;
		objStage.transform.localScale		= Vector3.zero;
		objLine.transform.localScale		= Vector3.zero;
		objCountTime.transform.localScale	= Vector3.zero;
		objFilter.transform.localScale		= Vector3.zero;

		this.timeCount.Reset();
		this.step = STEP.FADE_OUT;
	}
	private void stepFadeOut() {
		int time	= this.timeCount.Now;
		// Clamping to the duration makes the last frame draw at rate 1 before the timer is reset
		// for the next phase.
		if( time >= this.timeFadeOut ) {
			time	= this.timeFadeOut;
			this.step	= STEP.DIFFICULTY;
			this.timeCount.Reset();
		}
		float rate = (float)time / (float)this.timeFadeOut;
		rate = Mathf.Sqrt( rate );
		objFilter.transform.localScale = Vector3.one;
	}
	private void stepDifficulty() {
		int time	= this.timeCount.Now;
		if( time >= this.timeDifficulty ) {
			time	= this.timeDifficulty;
			this.step	= STEP.LINE;
			this.timeCount.Reset();
		}
		float rate = (float)time / (float)this.timeDifficulty;
		// Square-root easing grows fast then slows: at 50 of 200 ms the rate 0.25 becomes a scale
		// of 0.5.
		rate = Mathf.Sqrt( rate );
		objDifficulty.transform.localScale = Vector3.one * rate;
	}
	private void stepLine() {
		int time	= this.timeCount.Now;
		if( time >= this.timeLine ) {
			time	= this.timeLine;
			this.step	= STEP.STAGE;
			this.timeCount.Reset();
		}
		float rate = (float)time / (float)this.timeLine;
		// The line grows only along x, from 0 to full width.
		objLine.transform.localScale = new Vector3( rate, 1.0f, 1.0f );
	}
	private void stepStage() {
		int time	= this.timeCount.Now;
		if( time >= this.timeStage ) {
			time	= this.timeStage;
			this.step	= STEP.COUNT;
			this.timeCount.Reset();
		}
		float rate = (float)time / (float)this.timeStage;
		rate = Mathf.Sqrt( rate );
		objStage.transform.localScale = Vector3.one * rate;
	}
	private void stepCount() {
		int time	= this.timeCount.Now;
		var label	= this.objLabel.GetComponent<Text>();
		if( time >= this.timeWait ) {
			time			= this.timeWait;
			this.step		= STEP.START;
			this.timeCount.Reset();
			label.text		= this.strMessage;
			if( this.callback != null ) {
				this.callback();
			}
		}
		// Seconds left, rounded up: with timeWait 3000, elapsed 0–999 shows 3, 1000–1999 shows 2,
		// 2000–2999 shows 1, and the clamped 3000 also gives 1.
		int time2	= (this.timeWait - time) / 1000 + 1;
		label.text	= time2.ToString();
		// Fraction of the current second, from 0 up to just under 1.
		float frame	= time % 1000 / 1000.0f;


		// A quaternion (0, 0, sin a, cos a) turns by 2a about z, so the circle makes one full turn
		// per second.
		float angle = frame * Mathf.PI;
		float z		= Mathf.Sin( angle );
		float w		= Mathf.Cos( angle );
		Quaternion q	= new Quaternion( 0.0f, 0.0f, z, w );


		this.objCircle.transform.localRotation = q;

		// The label pops in during the first quarter of each second: frame 0.125 gives 0.5, then
		// about 0.71 after the root; from 0.25 on it stays at 1.
		float scale = frame * 4.0f;
		if( scale >= 1.0f ) {
			scale = 1.0f;
		}
		scale = Mathf.Sqrt( scale );
		objLabel.transform.localScale = Vector3.one * scale;
	}
	/// <summary>
	/// Last phase: the items shrink from 1 to 0 over timeShow; the timer is not reset because
	/// nothing follows.
	/// </summary>
	private void stepStart() {
		bool end	= false;
		int time	= this.timeCount.Now;
		if( time >= this.timeShow ) {
			end		= true;
			time	= this.timeShow;
		}
		float rate = (float)time / (float)this.timeShow;
		rate = Mathf.Sqrt( rate );
		objItems.transform.localScale	= Vector3.one * (1.0f - rate);
		if( end ) {
			// Deactivating the object stops further Update calls, which ends the sequence.
			gameObject.SetActive( false );
		}
	}
}
