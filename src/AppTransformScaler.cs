/*
 * Each frame, if the pixel size has changed, divides its original local scale by the logical
 * layout's vertical stretch from AppScreenManager.
 */
using UnityEngine;

public class AppTransformScaler : MonoBehaviour {

	private Vector3 baseScale;
	private Vector2 currentSize;

	#region MonoBehaviourのコールバック

	void Awake () {
		this.baseScale = this.transform.localScale;
		this.ResizeFit();
	}

	void Update () {
		
		this.ResizeFit();
	}
	
	#endregion

	/// <summary>
	/// サイズの更新
	/// </summary>
	private void ResizeFit() {
		
		Vector2 nextCurrentSize = new Vector2(Screen.width, Screen.height);
		if (this.currentSize.x == nextCurrentSize.x && this.currentSize.y == nextCurrentSize.y) { return; }

		//	了理的符号と比較した拡張値を使う場合は
		AppScreenManager appScreenManager = AppScreenManager.instance;

		// 画面サイズ情報の更新
		appScreenManager.UpdateSize();
		
		Vector3 ratios = appScreenManager.GetScaleSize(this.baseScale, false, true);
		
		// With a unit base scale and currentRatio.y of 1.25 this gives 0.8 on every axis.
		float localScaler = 1f / ratios.y;
		this.transform.localScale = this.baseScale * localScaler;
        this.currentSize = nextCurrentSize;
	}
}
