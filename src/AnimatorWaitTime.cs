/*
 * Counts waitTime down by frame time and mirrors it into the Animator float, stopping once it
 * falls below minValue.
 */
using UnityEngine;

public class AnimatorWaitTime : MonoBehaviour {
	public Animator myAnimator;
	public string keyFloatWaitTime = "waitTime";
	public float waitTime = 0.5f;
	public float minValue = 0f;

	void Start () {
		myAnimator.SetFloat( keyFloatWaitTime, waitTime );
	}

	void Update () {
		if ( waitTime >= minValue ) {
			waitTime -= Time.deltaTime;

			myAnimator.SetFloat( keyFloatWaitTime, waitTime );
		}
	}
}
