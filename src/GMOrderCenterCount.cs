/*
 * Shows a "num/denom" label with an optional combo line, then fades both out. SetNumber fills the
 * texts and enters DISP, which holds full opacity for timeDisp; FADE then lowers alpha to zero
 * over timeFade, and WAIT leaves everything as it is. The clock stops while the context's
 * controller is paused, so SetContext must run before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderCenterCount : MonoBehaviour {

	[SerializeField]
	private GameObject objLabel;

	[SerializeField]
	private GameObject objCombo;

	private enum STEP {
		WAIT,
		DISP,
		FADE,
	}
	private STEP step;

	[SerializeField]
	private int timeDisp = 500;

	[SerializeField]
	private int timeFade = 500;

	private TimeCount tCount = new TimeCount ();

	private float alphaCombo;

	private GMOrderContext context;

	public void SetContext( GMOrderContext context ) {
		this.context = context;
	}

	public void SetNumber( int num, int denom, int combo ) {
		Text txtNumber = this.objLabel.GetComponent<Text>();
		txtNumber.text = string.Format( "{0}/{1}", num, denom );
		txtNumber.color = new Color( 1f, 1f, 1f, 1f );

		// alphaCombo multiplies the combo alpha in setAlpha, so for a combo of 0 or 1 the combo
		// line stays invisible in every step.
		this.alphaCombo = 0f;
		if ( combo > 1 ) {
			Text txtCombo = this.objCombo.GetComponent<Text>();
			// Example: combo 3 shows "3 COMBO BONUS +200".
			txtCombo.text = string.Format( "{0} COMBO BONUS +{1}", combo, (combo -1) * 100);
			txtCombo.color = new Color( 1f, 1f, 1f, 1f );
			this.alphaCombo = 1f;
		}

		this.step = STEP.DISP;
		tCount.Reset ();
	}

	// Use this for initialization
	private void Start () {
		tCount.Reset ();
		setAlpha( 0f );

		this.step = STEP.WAIT;
	}
	
	// Update is called once per frame
	private void Update () {
		if ( context.controller.isInPause ) {
			tCount.Pause();
			return;
		}
		tCount.Resume();

		switch ( this.step ) {
		case STEP.WAIT:
			break;
		case STEP.DISP:
			this.stepDisp();
			break;
		case STEP.FADE:
			this.stepFade();
			break;
		}
	}

	private void stepDisp() {
		int now = this.tCount.Now;

		if ( now >= this.timeDisp ) {
			tCount.Reset ();
			this.step = STEP.FADE;
		}

		this.setAlpha( 1f );
	}

	private void stepFade() {
		int now = this.tCount.Now;
		if ( now >= this.timeFade ) {
			this.step = STEP.WAIT;
		}

		// Linear fade: timeFade 500 and now 250 give alpha 0.5. The clamp covers the frame where
		// now passes timeFade.
		float rate = 1f - (float)now / (float)this.timeFade;
		if ( rate < 0f ) {
			rate = 0f;
		}

		setAlpha( rate );
	}

	private void setAlpha( float alpha ) {
		Text txtLabel = this.objLabel.GetComponent<Text>();
		txtLabel.color = new Color( 1f, 1f, 1f, alpha );

		Text txtCombo = this.objCombo.GetComponent<Text>();
		txtCombo.color = new Color( 1f, 1f, 1f, alpha * this.alphaCombo );
	}

}
