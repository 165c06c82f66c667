/*
 * Keeps the action given to Init and invokes it from FinishAnimation, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;


public class GMOrderResultComponent : MonoBehaviour {

	private System.Action callback;

	public void Init( System.Action callback ) {
		this.callback = callback;
	}

	public void FinishAnimation() {
		// 終了処理を呼ぶ(オーダーコントローラ)
		this.callback.Invoke();
	}

}
