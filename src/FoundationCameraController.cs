/*
 * Keeps its GameObject active only when the screen ratio falls outside the allowed content range,
 * the same test CameraController uses to shrink its viewport, and it checks this once in Awake.
 */
using UnityEngine;

public class FoundationCameraController : MonoBehaviour {

	private void Awake() {
		this.gameObject.SetActive(this.checkControlAspect());
	}

	private bool checkControlAspect() {
		AppScreenManager appScreenManager = AppScreenManager.instance;

		// 基準とする最大/最小の縦横比を算出
		float maxRatio = DEFINE_APP.SCREEN.CONTENT_MAX.x / DEFINE_APP.SCREEN.CONTENT_MIN.y;
		float minRatio = DEFINE_APP.SCREEN.CONTENT_MIN.x / DEFINE_APP.SCREEN.CONTENT_MAX.y;
		
		// 基準解像度との比率を算出
		float currentRatio = appScreenManager.currentSize.x / appScreenManager.currentSize.y;
		float maxFit = currentRatio / maxRatio;
		float minFit = currentRatio / minRatio;

		return (1 > minFit || maxFit > 1);
	}
}
