/*
 * Shows a message until timeShow has elapsed on a TimeCount started in Start. It then calls the
 * finish listener, if one is set, and destroys its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderResult : MonoBehaviour {

	[SerializeField]
	private GameObject objLabel;

	public delegate void OnFinishResult();
	private OnFinishResult callback;

	private TimeCount tCount;

	[SerializeField]
	private int timeShow = 2000;

	public void SetListener( OnFinishResult cb ) {
		this.callback = cb;
	}

	public void SetMessage( string msg ) {
		Text txtMessage = objLabel.GetComponent<Text>();
		txtMessage.text = msg;
	}

	private void Start () {
		tCount = new TimeCount();
		tCount.Reset();
	}

	private void Update (){
		int now = tCount.Now;
		if ( now >= this.timeShow ) {
			if ( this.callback != null ) {
				this.callback();
			}
			Destroy( this.gameObject );
		}
	}


}
