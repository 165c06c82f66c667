/*
 * Title overlay with three difficulty choices: each OnClick method records 0, 1 or 2 and sets a
 * finish flag. The next Update passes that value to the listener, if one is set, and destroys the
 * overlay.
 */
using UnityEngine;

public class GMMatchPuzzleTitle : MonoBehaviour
{
	public delegate void OnFinishTitle( int difficulty );
	OnFinishTitle callback;
	
	private bool isFinish;
	private int difficulty = 1;

	public void SetListener( OnFinishTitle callback )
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
			callback( difficulty );
		}
		MonoBehaviour.Destroy( gameObject );
	}
	
	public void OnClickEasy()
	{
		difficulty = 0;
		isFinish = true;
	}
	public void OnClickNormal()
	{
		difficulty = 1;
		isFinish = true;
	}
	public void OnClickHard()
	{
		difficulty = 2;
		isFinish = true;
	}
}
