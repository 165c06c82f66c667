/*
 * Result panel that shows the final score; a restart click sets a flag, and on the next Update the
 * listener runs and the panel destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMPuzzleResult : MonoBehaviour
{
	public delegate void OnFinishResult();

	[SerializeField]
	private GameObject	objScore;
	private OnFinishResult callback;
	private GMPuzzleContext context;
	private bool isFinish;

	public void SetContext(GMPuzzleContext context)
	{
		this.context = context;
	}

	/// <summary>
	/// 終了時の通知処理
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void SetListener(OnFinishResult callback)
	{
		this.callback = callback;
	}

	// Use this for initialization
	void Start()
	{
		this.isFinish = false;
		objScore.GetComponent<Text>().text = context.Score.ToString();
	}

	// Update is called once per frame
	void Update()
	{
		// The callback is deferred to Update, so it fires once, on the frame after the click.
		if(this.isFinish == true)
		{
			if(this.callback != null)
			{
				callback();
			}
			Destroy(this.gameObject);
		}
	}

	public void OnClickRestart()
	{
		this.isFinish = true;
	}
}
