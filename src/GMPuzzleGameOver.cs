using UnityEngine;

/// <summary>
/// Game-over (and game-clear) banner: shown for timeShow ms, then fires the callback once and
/// destroys itself.
/// </summary>
public class GMPuzzleGameOver : MonoBehaviour
{
	public delegate void OnFinishGameOver();

	[SerializeField]
	private int timeShow = 2000;

	private OnFinishGameOver callback;
	private GMPuzzleTimeCount tcount = new GMPuzzleTimeCount();

	public void SetListener(OnFinishGameOver callback)
	{
		this.callback = callback;
	}

	void Start()
	{
		tcount.Reset();
	}

	void Update()
	{
		if(tcount.Now < timeShow)
		{
			return;
		}
		if(callback != null)
		{
			callback();
		}
		callback = null;
		Destroy(gameObject);
	}
}
