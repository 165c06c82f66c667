/*
 * Shows the remaining turn time as a slider that falls from 1 to 0 as the context's play time
 * reaches turnTime. With a text tween assigned, SetContext pauses play time and fills the gauge.
 * The tween's finish handler, StartMoveGauge, resumes play time, so the gauge moves only after the
 * tween ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderTime : MonoBehaviour {

	[SerializeField]
	private Slider sliderProgBar;

	[SerializeField]
	private TweenAlphaTo twnAlphaImgText;

	[SerializeField]
	private Image imgText;

	private GMOrderContext context;

	private int turnTime;

	/// <summary>
	/// 時間表示を0%にして、ゲージをプレイ時間と同じに進める
	/// </summary>
	public void SetContext(GMOrderContext context, int time) {
		this.gameObject.SetActive( true );
		this.context = context;
		turnTime = time;

		UtilComponent.SetGraphicAlpha ( imgText, 0f );

		if ( this.twnAlphaImgText != null ) {
			this.context.PausePlayTime();

			sliderProgBar.value = 1;
			sliderProgBar.GetComponent<GMOrderMeterColor>().ResetGauge();

			this.twnAlphaImgText.callbackTargetObject = this.gameObject;
			this.twnAlphaImgText.onFinishedCallback = "StartMoveGauge";
			twnAlphaImgText.Play();
		}
	}

	public void SetHeavyDrankerMode(bool is_dranker) {
		// 速度等の定数が書かれていたが、すでにここの表示は消えているので無意味化
	}


    // Update is called once per frame
    private void Update () {
		if (AppMgrs.tutorial.isTutorial) {
			return;
		}
		int playTime = this.context.PlayTime;
		if ( playTime >= this.turnTime ) {
			playTime = this.turnTime;
		}

		// turnTime 30000 and play time 7500 give 0.75. The clamp above keeps the value from going
		// below 0.
		float rate = 1f - (float)playTime / (float)this.turnTime;

		sliderProgBar.value = rate;
    }

	private void StartMoveGauge() {
		this.context.ResumePlayTime();
	}
}
