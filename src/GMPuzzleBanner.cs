using UnityEngine;

/// <summary>
/// A puzzle-shoot banner (game over, game clear, level up): shown for timeShow ms, then fires its
/// callback once and destroys itself.
/// </summary>
public abstract class GMPuzzleBanner : MonoBehaviour
{
	[SerializeField]
	protected int timeShow;

	private System.Action callback;
	private GMPuzzleTimeCount tcount = new GMPuzzleTimeCount();

	protected void Listen(System.Action callback)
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
