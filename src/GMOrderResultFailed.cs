/*
 * SetListener shows the object, plays the "badAnim" state and keeps the listener.
 * FinishFailAnimation calls that listener, if any, and hides the object again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderResultFailed : MonoBehaviour {

	[SerializeField]
	private Animator animFail;

	private System.Action callback;

	public void SetListener( System.Action callback ){
		this.gameObject.SetActive ( true );

		this.animFail.Play ( "badAnim" );

		this.callback = callback;
	}

	/// <summary>
	/// 失敗表示が終了したら呼ばれる
	/// </summary>
	void FinishFailAnimation (){
		if ( this.callback != null ){
			this.callback ();
		}
		this.gameObject.SetActive ( false );
	}
}
