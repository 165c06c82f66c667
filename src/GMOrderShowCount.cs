/*
 * Counts down cntTime milliseconds of frame time, filling a reversed progress slider from 0 to 1,
 * and does nothing while the tutorial or the controller is paused. At the end it calls the
 * listener once, starts an alpha tween on the text image and settles in WAIT. The tween's finish
 * handler then restores the image's alpha and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderShowCount : MonoBehaviour {

	[SerializeField]
	private Slider sliderProgBar;

	public delegate void OnFinishCount();
	private OnFinishCount callback;

	private float cntTime;

	private enum STEP {
		COUNT,
		FADE,
		WAIT,
	}
	[SerializeField]
	private TweenAlphaTo twnAlphaImgText;

	[SerializeField]
	private Image imgText;

	private STEP step;

	private GMOrderContext context;

	public void SetListener( OnFinishCount callback, GMOrderContext context, bool isBonusStage = false ) {
		step = STEP.COUNT;
		this.callback = callback;
		this.context = context;

		imgText.gameObject.SetActive( true );

		// Reverse mode makes the meter colours read a rising value as time running out.
		sliderProgBar.GetComponent<GMOrderMeterColor>().Init( true );
		sliderProgBar.gameObject.SetActive ( true );
	}

	public void SetTime(float cntTime) {
		this.cntTime = cntTime;
	}

	// Update is called once per frame
	private void Update () {
		if(context != null && context.orderController != null && context.orderController.GameTutorialMgr != null && context.orderController.GameTutorialMgr.isTutorialPause) {
			return;
		}

		if ( this.context.controller.isInPause) {
			return;
		}

		switch(this.step){
			case STEP.COUNT:
				this.stepCount ();
				break;
			case STEP.FADE:
				this.stepFade ();
				break;
			case STEP.WAIT:
				break;
		}
	}

	private float now;

	private void stepCount(){
		now += Time.deltaTime * 1000.0f;

		float remain = cntTime - now;
		// showTime is only tested for 0, which it reaches once now hits cntTime. With cntTime 3000
		// and now 1200, showTime is 2.8.
		float showTime = remain > 0.0f ? ( remain / 1000.0f ) + 1.0f : 0.0f;

		float rate = now / cntTime;
		this.sliderProgBar.value = rate;

		if ( showTime == 0){
			now = 0;

			if ( this.callback != null ){
				this.callback();
			}
	
			this.step = STEP.FADE;
			this.twnAlphaImgText.callbackTargetObject = this.gameObject;
			// The handler is named by string, so this string must match OnFinishTweennAlpha
			// exactly.
			this.twnAlphaImgText.onFinishedCallback = "OnFinishTweennAlpha";
			this.twnAlphaImgText.Play();
		}
	}

	private void stepFade(){
		this.step = STEP.WAIT;
	}

	private void OnFinishTweennAlpha(){
		UtilComponent.SetGraphicAlpha ( this.imgText, 1f );
		this.imgText.gameObject.SetActive ( false );
	}

	public void Hide() {
		this.gameObject.SetActive ( false );
		this.sliderProgBar.GetComponent<GMOrderMeterColor>().ResetGauge();
	}

}
