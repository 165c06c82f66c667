/*
 * Time-up overlay: OnClickDone sets a flag, and the next Update calls the listener, if one is set,
 * and destroys the overlay, so the callback runs once per overlay.
 */
using UnityEngine;

public class GMMatchPuzzleTimeUp : MonoBehaviour
{
	public delegate void OnFinishTimeUp();
	OnFinishTimeUp callback;
	
	private bool isFinish;

	public void SetContext( GMMatchPuzzleContext context )
	{
	}
	public void SetListener( OnFinishTimeUp callback )
	{
		this.callback = callback;
	}
	void Start()
	{
		isFinish = false;
	}
	void Update()
	{
		if( isFinish == false ){
			return;
		}
		if( callback != null ){
			callback();
		}
		MonoBehaviour.Destroy( gameObject );
	}
	
	public void OnClickDone()
	{
		isFinish = true;
	}
}
