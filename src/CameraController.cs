/*
 * In Awake, narrows its Camera's viewport to a centred rectangle when the screen ratio lies
 * outside the content range; inside that range the full viewport is kept.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	void Awake() {
		Camera camera = this.GetComponent<Camera>();
		Rect newCameraRect = this.calcAspect();
		camera.rect = newCameraRect;
	}

	private Rect calcAspect() {
		AppScreenManager appScreenManager = AppScreenManager.instance;

		// 基準とする最大/最小の縦横比を算出
		float maxRatio = DEFINE_APP.SCREEN.CONTENT_MAX.x / DEFINE_APP.SCREEN.CONTENT_MIN.y;
		float minRatio = DEFINE_APP.SCREEN.CONTENT_MIN.x / DEFINE_APP.SCREEN.CONTENT_MAX.y;
		
		// 基準解像度との比率を算出
		float currentRatio = appScreenManager.currentSize.x / appScreenManager.currentSize.y;
		float maxFit = currentRatio / maxRatio;
		float minFit = currentRatio / minRatio;
		// 結果格納用
		Rect nextRect = new Rect(0, 0, 1, 1);

		// Example: minRatio 0.5 and a 0.4 screen give minFit 0.8, a viewport 0.8 high starting at
		// y 0.1; maxRatio 0.75 and a square screen give a width of 0.75 starting at x 0.125.
		if (1 > minFit) {
			// 縦に引き延ばす
			nextRect.x = 0;
			nextRect.y = (1 - minFit) / 2;
			nextRect.width = 1;
			nextRect.height = minFit;
		}
		else if (maxFit > 1) {
			// 横に引き延ばす
			float newWidth = 1 / maxFit;
			nextRect.x = (1 - newWidth) / 2;
			nextRect.y = 0;
			nextRect.width = newWidth;
			nextRect.height = 1;
		}
		return nextRect;
	}
}
