/*
 * On each frame, writes the context's remaining time as two-digit minutes and seconds and
 * refreshes the score text when the score differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMSortInfo : MonoBehaviour {

	[SerializeField]
	private Text score;
	[SerializeField]
	private Text txtTimeMin;
	[SerializeField]
	private Text txtTimeSec;
    
    private GMSortContext context;

    public void SetContext(GMSortContext context) {
        this.context = context;
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (context == null) return;

        // timeLeft is in milliseconds, e.g. 125400 gives 125 seconds, shown as 02 and 05.
        int t = context.timeLeft / 1000;
        this.txtTimeMin.text = string.Format("{0:00}", t / 60);
        this.txtTimeSec.text = string.Format("{0:00}", t % 60);

		// int.Parse needs the score text to be numeric from the start.
		if (int.Parse(score.text) != context.Score) {
			score.text = context.Score.ToString ();
		}
	}
}
