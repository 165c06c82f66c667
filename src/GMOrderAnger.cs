/*
 * Pulses the object by squashing and stretching its scale on a sine wave of period timeCycle on
 * the TimeCount clock. Each instance starts at a random phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderAnger : MonoBehaviour {

	private TimeCount tCount;

	private int offset;

	[SerializeField]
	private int timeCycle = 1000;

	[SerializeField]
	private float animRate = 0.1f ;

	// Use this for initialization
	private void Start () {
		this.tCount = new TimeCount ();
		this.tCount.Reset ();

		this.offset = UnityEngine.Random.Range ( 0, this.timeCycle );
	}
	
	// Update is called once per frame
	private void Update () {
		int dif = ( this.tCount.Now + this.offset ) % this.timeCycle;

		float rate = (float)dif / (float)this.timeCycle;
		float conv = 2f * Mathf.PI * rate;
		float sin = (float)Mathf.Sin ( conv );

		float addX = sin * this.animRate;
		// Width and height move in opposite directions: with animRate 0.1, a quarter of the way
		// into a cycle sin is 1 and the scale is (1.1, 0.9, 1).
		float scaleX = 1f + addX;
		float scaleY = 1f - addX;

		this.gameObject.transform.localScale = new Vector3 ( scaleX, scaleY, 1f );
	}
}
