/*
 * Scales its transform each frame, also in the editor, so the logical screen height spans two
 * world units.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenScaler : MonoBehaviour {

	private float currentManualSize;
	#region MonoBehaviourのコールバック
	void Awake() {
		this.ResizeFit();
	}

	void Update() {
		this.ResizeFit();
	}

	void OnEnable() {
		this.ResizeFit();
	}
	
	#endregion

	private void ResizeFit() {

		//	論理的サイズと比較した拡張値を使う場合は
		AppScreenManager appScreenManager = AppScreenManager.instance;

		// 画面サイズ情報の更新
		appScreenManager.UpdateSize();

		bool isOK = false;

		isOK |= appScreenManager.manualSize.y != currentManualSize;

		if (!isOK) { return; }
		currentManualSize = appScreenManager.manualSize.y;
		
		// A logical height of 1136 gives 2 / 1136 ≈ 0.00176; the scale is rewritten only when that
		// height changes.
		this.transform.localScale = Vector3.one * (2f / appScreenManager.manualSize.y);
	}
}
