/*
 * Title panel with three difficulty buttons (easy 0, normal 1, hard 2); a click passes the value
 * to the listener at once, and the panel destroys itself on its next Update.
 */
using UnityEngine;

public class GMPuzzleTitle : MonoBehaviour
{
	public delegate void OnStart(int diff);

	private OnStart callback;
	private bool isFinish;

	public void SetContext(GMPuzzleContext context)
	{
	}

	public void SetListener(OnStart callback)
	{
		this.callback = callback;
	}

	// Use this for initialization
	void Start ()
	{
		isFinish = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(this.isFinish == true)
		{
			Destroy(this.gameObject);
		}
	}

	public void OnClickStart(int diff)
	{
		isFinish = true;
		if(callback != null)
		{
			callback(diff);
		}
	}

	public void OnClickHard()
	{
		OnClickStart(2);
	}

	public void OnClickNormal()
	{
		OnClickStart(1);
	}

	public void OnClickEasy()
	{
		OnClickStart(0);
	}
}
