/*
 * A level-select menu whose buttons store a choice (0, 1 or 2) and raise a flag. On the next
 * Update it passes that id to the listener and destroys itself.
 */
using UnityEngine;

public class GMZigZagLevelSelect : MonoBehaviour {

	public delegate void OnSelect( int selectedId );
	private OnSelect callback;

	private int selectedId;

	private bool isDie;

	public void SetListener( OnSelect callback ) {
		this.callback = callback;
	}

	// Use this for initialization
	void Start () {
		isDie = false;
		selectedId = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing happens until a button has been pressed.
		if ( !isDie ) {
			return;
		}

		if ( callback != null ) {
			callback( selectedId );
		}

		Destroy( gameObject );
	}

	public void OnSelectEasy() {
		Selected( 0 );
	}

	public void OnSelectNormal() {
		Selected( 1 );
	}

	public void OnSelectHard() {
		Selected( 2 );
	}

	/// <summary>
	/// A second press before the next Update replaces the stored id, so only the last choice
	/// reaches the callback.
	/// </summary>
	private void Selected( int selectedId ) {
		this.selectedId = selectedId;
		isDie = true;
	}
}
