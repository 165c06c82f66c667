/*
 * Shows a "+bonus" label and destroys its object once timeShow has elapsed on a TimeCount that
 * stops while the context's controller is paused. SetBonus must be called before the first Update,
 * because Update reads the context.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderBonus : MonoBehaviour {

	[SerializeField]
	private GameObject objBonus;

	private GMOrderContext context;

	[SerializeField]
	private int timeShow = 2000;

	private TimeCount tCount = new TimeCount ();


	public void SetBonus( GMOrderContext context, int bonus ) {
		this.context = context;

		this.objBonus.GetComponent<Text>().text = "+" + bonus;
	}

	// Use this for initialization
	private void Start () {
		tCount.Reset ();
	}

	// Update is called once per frame
	private void Update () {
		if ( context.controller.isInPause ) {
			tCount.Pause();
			return;
		}
		tCount.Resume();

		int now = tCount.Now;
		if ( now >= this.timeShow ) {
			Destroy(this.gameObject);
		}
	}

}
