/*
 * Reveals text in a UI label one character at a time through a state machine run from Update.
 * WAITING keeps the label blank, PLAYING adds characters, and reaching the end returns to NONE.
 * With isAuto, an idle label whose text differs from typingText restarts typing with that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelTypingAnimator : ContentsBehaviour {
	public enum STATE {
		NONE,
		WAITING,
		PLAYING
	}
	public STATE playState;
	public Text typingLabel;
	public float typingInterval = 0.05f;
	public string typingText = string.Empty;
	private float now;
	private int nowPosition;
	public bool isAuto;

	public void SetLabel ( string text, bool isDirectStart ) {
		typingText = text;
		now = 0f;
		nowPosition = 0;
		if ( isDirectStart ) {
			playState = STATE.PLAYING;
		} else {
			playState = STATE.WAITING;
		}
	}

	public void StartTypingAnimation () {
		now = 0f;
		nowPosition = 0;
		playState = STATE.PLAYING;
	}

	void Update () {
		if ( isAuto ) {
			CheckActivate();
		}
		switch ( playState ) {
		case STATE.WAITING:
			UtilComponent.SetLabel( typingLabel, string.Empty );
			break;
		case STATE.PLAYING:
			SetTypingText();
			break;
		}
	}

	private void SetTypingText () {
		if ( nowPosition >= typingText.Length ) {
			playState = STATE.NONE;
			return;
		}
		now += Time.deltaTime;
		// Leftover time is dropped, so at most one character appears per frame; at 0.05 s, "abc"
		// shows "a", "ab", "abc" over three intervals.
		if ( now >= typingInterval ) {
			now = 0f;
			UtilComponent.SetLabel( typingLabel, typingText.Substring( 0, nowPosition + 1 ) );
			nowPosition ++;
		}
	}

	private void CheckActivate () {
		if ( typingLabel == null || playState != STATE.NONE ) {
			return;
		}
		if ( typingText != typingLabel.text ) {
			SetLabel( typingLabel.text, true );
		}
	}
}
