/*
 * Heads-up display refreshed every frame from the shared context, showing score, level and
 * remaining stage time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMPuzzleScore : MonoBehaviour
{
	[SerializeField]
	private GameObject objScore;
	[SerializeField]
	private GameObject objLevel;
	[SerializeField]
	private GameObject objTime;
	[SerializeField]
	private GMPuzzleContext context;

	public void SetContext(GMPuzzleContext context, int maxtime)
	{
		this.context = context;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		objScore.GetComponent<Text>().text = context.Score.ToString();
		objLevel.GetComponent<Text>().text = context.Level.ToString();
		bool is_play = context.isPlay && context.isShoot;
		// Converts remaining milliseconds to mm:ss, e.g. 125400 gives 125 s, shown as 02:05;
		// outside active shooting play it reads 00:00.
		int remain_ms = context.StageTime - context.PlayTime.Now;
		int sec = remain_ms / 1000;
		int min = sec / 60;
		int sec2 = sec % 60;
		string remain = is_play == true ? string.Format("{0:00}:{1:00}", min, sec2) : "00:00";
		objTime.GetComponent<Text>().text = remain;
	}
}
