using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down from timeCountdown ms (3, 2, 1, START!!), holding still while the game is paused,
/// then fires the callback and destroys itself.
/// </summary>
public class GMPuzzleCountdown : MonoBehaviour
{
	public delegate void OnFinishCountdown();

	[SerializeField]
	private GameObject objNum;
	[SerializeField]
	private int timeCountdown = 3000;

	private GMPuzzleContext context;
	private OnFinishCountdown callback;
	private GMPuzzleTimeCount tcount = new GMPuzzleTimeCount();
	private bool isPausePrev;

	public void SetContext(GMPuzzleContext context)
	{
		this.context = context;
	}

	public void SetListener(OnFinishCountdown callback)
	{
		this.callback = callback;
	}

	void Start()
	{
		tcount.Reset();
	}

	void Update()
	{
		bool is_pause = context != null && context.isPause;
		if(is_pause != isPausePrev)
		{
			if(is_pause){ tcount.Pause(); } else { tcount.Resume(); }
			isPausePrev = is_pause;
		}
		if(is_pause)
		{
			return;
		}
		// 2500 ms left shows 3, 500 ms shows 1, and zero or below shows START!!.
		int dif = timeCountdown - tcount.Now;
		objNum.GetComponent<Text>().text = (dif <= 0) ? "START!!" : (dif / 1000 + 1).ToString();
		if(dif <= 0)
		{
			if(callback != null)
			{
				callback();
			}
			Destroy(gameObject);
		}
	}
}
