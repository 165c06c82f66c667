/*
 * Colours a slider's fill by how much of the gauge is left, and copies that colour to an optional
 * time-limit image every frame. Forward mode treats 1 as full and counts down; reverse mode treats
 * 0 as full and counts up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderMeterColor : MonoBehaviour {
	[SerializeField]
	private Slider slider;
 
	[SerializeField]
	private Image imgFill;

	[SerializeField]
	private Image imgTimeLimit;

	[SerializeField]
	private bool isReverse;

	public void Init( bool isReverse ) {
		this.isReverse = isReverse;
	}

	// Update is called once per frame
	void Update () {

		if ( !isReverse ) {
			imgFill.color = DEFINE_APP.COLOR.colorGauge100percentLeft;

			if ( this.slider.value <= 0.5f && slider.value > 0.25f ) {
				imgFill.color = DEFINE_APP.COLOR.colorGauge80percentLeft;
			}
			if ( this.slider.value <= 0.25f ) {
				imgFill.color = DEFINE_APP.COLOR.colorGauge20percentLeft;
			}
		} else {
			imgFill.color = DEFINE_APP.COLOR.colorGauge100percentLeft;

			// The reverse bands mirror the forward ones: a value of 0.8 here gets the low colour,
			// as 0.2 does in forward mode.
			if ( this.slider.value >= 0.5f && slider.value < 0.75f ) {
				imgFill.color = DEFINE_APP.COLOR.colorGauge80percentLeft;
			}
			if ( this.slider.value >= 0.75f ) {
				imgFill.color = DEFINE_APP.COLOR.colorGauge20percentLeft;
			}
		}

		UpdateImgTimeLimitColor( imgFill.color );
	}

	private void UpdateImgTimeLimitColor( Color color ) {
		if( imgTimeLimit == null ) {
			return;
		}

		imgTimeLimit.color = color;
	}

	/// <summary>
	/// Puts the slider at the full end for the current direction and restores the full colour. Init
	/// must already have set isReverse so the right end is chosen.
	/// </summary>
	public void ResetGauge() {
		if ( !isReverse ) {
			this.slider.value = 1;
		} else {
			this.slider.value = 0;
		}
		imgFill.color = DEFINE_APP.COLOR.colorGauge100percentLeft;

		if( imgTimeLimit == null ) {
			return;
		}

		imgTimeLimit.color = imgFill.color;
	}

}
