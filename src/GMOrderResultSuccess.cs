/*
 * Plays the success presentation as a step machine timed by a TimeCount. The panel grows in, the
 * bonus caption zooms in, and the bonus number and circle appear. The circle then spins and fades
 * while the value counts up to the bonus, the result holds for timeShow, and finally the listener
 * runs and the object hides. SetListener starts the sequence and creates the clock, so it must
 * precede the first Update; SetBonus sets the number counted up to.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderResultSuccess : MonoBehaviour {

	[SerializeField]
	private Animator animSuccess;

	[SerializeField]
	private GameObject objBonusText;

	[SerializeField]
	private GameObject objBonusNum;

	[SerializeField]
	private GameObject objBonusCircle;

	[SerializeField]
	private GameObject objBonusValue;

	[SerializeField]
	private int timeSpark = 100;

	[SerializeField]
	private int timeBonusZoom = 500;

	[SerializeField]
	private int timeCircle = 500;

	[SerializeField]
	private int timeShow = 1000;

	[SerializeField]
	private int timeLeave = 500;

	[SerializeField]
	private float zoomLeave = 10f;

	private enum STEP {
		WAIT,
		SPARK,
		SCORE_BONUS,
		LINE_LIGHT,
		CIRCLE_ANIM,
		SHOW,
		LEAVE,
		DIE,
	}
	private STEP step = STEP.SPARK;

	private TimeCount tCount;

	private int bonus;

	public delegate void OnFinishResult();
	private OnFinishResult callback;
	
	public void SetListener( OnFinishResult callback ){
		tCount = new TimeCount();

		this.gameObject.SetActive ( true );

		this.step = STEP.SPARK;
		tCount.Reset();

		objBonusText.SetActive ( false );
		objBonusNum.SetActive ( false );
		this.animSuccess.Play ( "successAnim" );

		this.callback = callback;
	}

	public void SetBonus( int bonus ){
		this.bonus = bonus;
	}

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
		switch(this.step){
			case STEP.WAIT:
				break;
			case STEP.SPARK:
				this.stepSpark ();
				break;
			case STEP.SCORE_BONUS:
				this.stepScoreBonus ();
				break;
			case STEP.LINE_LIGHT:
				this.stepLineLight ();
				break;
			case STEP.CIRCLE_ANIM:
				this.stepCircleAnim ();
				break;
			case STEP.SHOW:
				this.stepShow ();
				break;
			case STEP.LEAVE:
				this.stepLeave ();
				break;
			case STEP.DIE:
				this.stepDie ();
				break;
		}
	}

	private void stepSpark() {
		int now = tCount.Now;
		if ( now >= this.timeSpark ) {
			this.step = STEP.SCORE_BONUS;

			// Clamping now makes this frame draw scale exactly 1 before the caption step begins
			// from zero.
			now = this.timeSpark;
			tCount.Reset();
			this.objBonusText.SetActive ( true );
			this.objBonusText.transform.localScale = Vector3.zero;
		}

		float rate = (float)now / (float)this.timeSpark;
		// Square root eases out: timeSpark 100 and now 25 give a rate of 0.25 and a scale of 0.5.
		float sqrRate = Mathf.Sqrt( rate );
		this.transform.localScale = Vector3.one * sqrRate;
	}

	private void stepScoreBonus() {
		int now = tCount.Now;
		// There is no reset here: stepLineLight runs for a single frame and resets the clock
		// before the circle step.
		if ( now >= this.timeBonusZoom ) {
			this.step = STEP.LINE_LIGHT;
			now = this.timeBonusZoom;
		}

		float rate = (float)now / (float)this.timeBonusZoom;
		rate = Mathf.Sqrt( rate );
		this.objBonusText.transform.localScale = new Vector3( rate, rate, rate );
	}

	private void stepLineLight() {
		this.objBonusNum.SetActive ( true );

		this.objBonusValue.SetActive ( false );
		this.objBonusCircle.GetComponent<Image>().color = new Color( 1f, 1f, 1f, 0f );
		this.objBonusValue.SetActive ( true );
		this.objBonusValue.transform.localScale = Vector3.zero;

		this.step = STEP.CIRCLE_ANIM;
		tCount.Reset();
	}

	private void stepCircleAnim() {
		int now = tCount.Now;
		if ( now >= this.timeCircle ) {
			now = this.timeCircle;
			this.step = STEP.SHOW;
			tCount.Reset();
		}

		// rate runs from 0 to 1 over timeCircle. The alpha parabola below gives 0 at both ends, 1
		// at rate 0.5 and 0.75 at rate 0.25.
		float rate = ( (float)now / (float)this.timeCircle );

		// 透明度 0 → 1 → 0
		float assignedAlphaRate = 1f - 4f * ( rate - 0.5f ) * ( rate - 0.5f );

		// 長さ 0 → 0 → 1
		float assignedZoomRate  = 2f * rate - 1f;
		if ( assignedZoomRate < 0f ) {
			assignedZoomRate = 0f;
		}
		assignedZoomRate = Mathf.Sqrt( assignedZoomRate );

		// 回転 0 → 1π
		float assignedRotateRate = Mathf.PI * rate;

		float sin = Mathf.Sin ( assignedRotateRate );
		float cos = Mathf.Cos ( assignedRotateRate );
		// A quaternion (0, 0, sin a, cos a) turns about z by 2a, so a = π·rate rotates the circle
		// a full 360 degrees over timeCircle.
		Quaternion rotate = new Quaternion ( 0f, 0f, sin, cos );

		this.objBonusCircle.transform.localRotation = rotate;

		this.objBonusCircle.GetComponent<Image>().color = new Color( 1f, 1f, 1f, assignedAlphaRate );

		this.objBonusValue.transform.localScale = Vector3.one * rate;
		// The cast truncates: a bonus of 300 at rate 0.5 shows +150, and the clamped last frame
		// shows the full bonus.
		this.objBonusValue.GetComponent< Text>().text = string.Format( "+{0}", (int)(( this.bonus * rate )) );;
	}

	private void stepShow() {
		int now = tCount.Now;
		if ( now >= this.timeShow ) {
			this.step = STEP.DIE;
			this.objBonusText.SetActive ( false );
			this.objBonusNum.SetActive ( false );
			tCount.Reset();
		}
	}

	private void stepLeave() {
		int now = tCount.Now;
		if ( now >= this.timeLeave ) {
			now = this.timeLeave;
			this.step = STEP.DIE;
		}

		float rate = (float)now / (float)this.timeLeave;
		rate *= rate;
		// Quadratic ease-in from scale 1 to zoomLeave: zoomLeave 10 and rate 0.5 give 9 × 0.25 + 1
		// = 3.25.
		float assignedZoomRate = ( this.zoomLeave - 1f) * rate + 1f;
		this.transform.localScale = Vector3.one * assignedZoomRate ;
	}

	private void stepDie() {
		// After the listener runs, the object is deactivated with step left at DIE. SetListener
		// resets step and restarts the sequence.
		if ( this.callback != null ){
			this.callback ();
		}
		this.gameObject.SetActive ( false );
	}

}
