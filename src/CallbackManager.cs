/*
 * Counts outstanding effects and fires the stored callback when the count reaches zero, removing
 * itself from the shared active list it joined on construction. A single manager starts at one and
 * a group at zero, so a group needs one IncrementEffect per member. EffectEnd can serve as a
 * member's callback with the manager as its parameter, decrementing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallbackManager {
	public delegate void Callback( object param );

	public int count;
	private LinkedList<CallbackManager> effectActive;
	private Callback callback;
	private object cbParam;

	public CallbackManager ( LinkedList<CallbackManager> effectActive, bool isGroup = false ) {
		if ( !isGroup ) {
			count = 1;
		} else {
			count = 0;
		}
		this.effectActive = effectActive;
		this.effectActive.AddLast( this );
	}

	public void SetAllCallback( Callback cb, object param = null ) {
		callback = cb;
		cbParam = param;
	}

	public bool isAllEnd {
		get {
			return count == 0;
		}
	}

	public void IncrementEffect ( string debugText = null ) {
		count ++;
	}

	public void Decrement () {
		count --;
		CheckStatus();
	}

	public void CheckStatus () {
		if ( isAllEnd ) {
			effectActive.Remove( this );
			KickCallback();
		}
	}

	private void KickCallback () {
		if ( callback != null ) {
			callback( cbParam );
		}
	}

	/// <summary>
	/// コールバック関数用
	/// </summary>
	/// <param name="param">引数のパラメータはCallbackManager</param>
	public static void EffectEnd ( object param ) {
		if ( param is CallbackManager ) {
			CallbackManager cm = param as CallbackManager;
			cm.Decrement();
		}
	}
}
