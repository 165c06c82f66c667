/*
 * Shows a tutorial message. Play stores the callback, disables the advance button and starts
 * Appear: after 1.5 s the tap prompt shows, and 0.5 s later the button is enabled. Tapping fades
 * the canvas group out, runs the callback and then deactivates the object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RoomTutorialJobObject : PrefabBehaviour
{
	[SerializeField]
	private CanvasGroup canvasGroup;

	[SerializeField]
	private Text txtMessage;

	[SerializeField]
	private ButtonComponent btnAdvance;

	[SerializeField]
	private GameObject objTapScreen;

	private Action onPopTutorialJobObjects;

	public void Play(Action onPopTutorialJobObjects)
	{
		this.onPopTutorialJobObjects = onPopTutorialJobObjects;
		this.btnAdvance.BtnInit(new Action(this.OnAdvance), ButtonComponent.Trigger.OnClick);
		this.btnAdvance.enabled = false;
		base.StartCoroutine(this.Appear());
	}

	private void OnAdvance()
	{
		base.StartCoroutine(this.Hide());
	}

	private IEnumerator Appear()
	{
		UtilComponent.SetLabelColor(this.txtMessage, Color.white);
		yield return new WaitForSeconds(1.5f);
		UtilComponent.SetActive(this.objTapScreen, true);
		yield return new WaitForSeconds(0.5f);
		this.btnAdvance.enabled = true;
		yield break;
	}

	private IEnumerator Hide()
	{
		// Alpha drops by 0.08 each frame, so from 1 it passes zero after 13 frames; it is then set
		// to exactly 0.
		while (this.canvasGroup.alpha > 0f)
		{
			this.canvasGroup.alpha -= 0.08f;
			yield return null;
		}
		this.canvasGroup.alpha = 0f;
		if (this.onPopTutorialJobObjects != null)
		{
			this.onPopTutorialJobObjects();
		}
		UtilComponent.SetActive(base.gameObject, false);
		yield break;
	}
}
