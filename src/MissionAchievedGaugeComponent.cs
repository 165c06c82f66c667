/*
 * A progress gauge for one mission. Init stores the status, and Display then writes the percentage
 * text, sets the fill, and switches the gauge sprite and gradient colors at full completion. Init
 * must run before Display.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 *	@brief	ミッション達成バーのコンポーネント
 */

public class MissionAchievedGaugeComponent : PrefabBehaviour {
	[SerializeField] Text	 	  txtAchievedRate	= null;
	[SerializeField] Image	 	  imgAchievedRate	= null;
	[SerializeField] UiEffect.GradientColor gradientColor = null;

	private UserMissionStatusData statusData;

	public void Init( UserMissionStatusData statusData ) {
		this.statusData = statusData;
	}

	/// <summary>
	/// 達成率100%の時はテキストの色とゲージの色を変更する
	/// 達成率100%未満はデフォルト色
	/// </summary>
	private void SetTextColor() {

		// Without a gradient, neither the colors nor the gauge sprite change.
		if ( gradientColor == null ) {
			return;
		}

		if ( statusData.achievedRate >= 100 ) {
			UtilComponent.SetSpriteAtlasUV( imgAchievedRate.GetComponent<SpriteAtlasUV>(), "orange" );
			gradientColor.colorTop    = DEFINE_APP.COLOR.achievedGaugeFullTop;
			gradientColor.colorBottom = DEFINE_APP.COLOR.achievedGaugeFullBottom;
		} else {
			imgAchievedRate.GetComponent<SpriteAtlasUV>().spriteName = "blue";
			gradientColor.colorTop    = DEFINE_APP.COLOR.achievedGaugeNotFullTop;
			gradientColor.colorBottom = DEFINE_APP.COLOR.achievedGaugeNotFullBottom;
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Display() {
		UtilComponent.SetLabel( txtAchievedRate, statusData.achievedRate.ToString() + "%" );
		// The rate is a percentage, so dividing by 100 gives the fill. The clamp makes 120 fill
		// fully and negative values fill nothing.
		UtilComponent.SetImageFillAmount( imgAchievedRate, Mathf.Clamp01( statusData.achievedRate / 100.0f ) );
		SetTextColor();
	}
}
