/*
 * A button that, once pressed, plays its sound effect and asks the scene manager to move to the
 * configured page and panel, passing each parameter string and the fade flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Jump component.
/// </summary>
public class JumpComponent : ButtonComponent
{
	//**************************************************
	//
	// public
	//
	//**************************************************
	public DEFINE_APP.PAGE_ID pageId = DEFINE_APP.PAGE_ID.NONE;
	public string pageParam = null;
	public DEFINE_APP.PANEL_ID panelId = DEFINE_APP.PANEL_ID.NONE;
	public string panelParam = null;
	public bool isFade = true;

	/// <summary>
	/// Done this instance.
	/// </summary>
	public override void Done()
	{
		// Presses are ignored when neither id is set or when a scene transition is already
		// running, so repeated taps during a transition start nothing.
		if (pageId == DEFINE_APP.PAGE_ID.NONE && panelId == DEFINE_APP.PANEL_ID.NONE) return;
		if(AppMgrs.scene.isProcess)	return;

		PlaySe ();
		AppMgrs.scene.Next (pageId, pageParam, panelId, panelParam, isFade);
	}
}
