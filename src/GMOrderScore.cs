/*
 * Base for score screens. SetContext writes the context's total score and total misses into two
 * texts. After a subclass calls OnFinish, the next Update runs the listener, if set, and destroys
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderScore : MonoBehaviour {

	[SerializeField]
	private GameObject objScore;

	[SerializeField]
	private GameObject objMiss;

	public delegate void OnFinishResult();
	private OnFinishResult callback;

	private bool isFinish;

	public void SetContext( GMOrderContext context ) {
		Text txtScore = objScore.GetComponent<Text>();
		Text txtMiss = objMiss.GetComponent<Text>();

		txtScore.text = context.totalScore.ToString();
		txtMiss.text = context.TotalMiss.ToString();
	}

	public void SetListener( OnFinishResult cb ) {
		this.callback = cb;
	}

	private void Start () {
		isFinish = false;
	}

	private void Update (){
		if( isFinish ) {
			if ( this.callback != null ) {
				this.callback();
			}
			Destroy( this.gameObject );
		}
	}

	protected void OnFinish() {
		isFinish = true;
	}
}
