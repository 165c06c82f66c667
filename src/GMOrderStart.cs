/*
 * Start screen: OnClickStart runs the listener, which must already be set, and marks the screen
 * finished so the next Update destroys it. SetContext does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderStart : MonoBehaviour {

	public delegate void OnClickCallback();
	private OnClickCallback callback;

	private bool isFinish;

	public void SetContext( GMOrderContext context ) {
	}

	public void SetListener( OnClickCallback cb ) {
		this.callback = cb;
	}

	private void Start () {
		isFinish = false;
	}

	private void Update (){
		if( isFinish ) {
			Destroy( this.gameObject );
		}
	}

	private void OnClickStart() {
		this.callback();
		isFinish = true;
	}
}
