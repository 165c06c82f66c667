using UnityEngine;

/// <summary>
/// Level-up effect: shown for timeShow ms, then fires the callback once and destroys itself.
/// </summary>
public class GMPuzzleLevelup : MonoBehaviour
{
	public delegate void OnFinish();

	[SerializeField]
	private int timeShow = 1000;

	private OnFinish callback;
	private GMPuzzleTimeCount tcount = new GMPuzzleTimeCount();

	public void SetListener(OnFinish callback)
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
