/*
 * Highlights tutorial targets over a dimming panel. Each target gets its own Canvas, sorted one
 * above this object's canvas, so it draws over the cover, and the main target also receives the
 * active icon as a child. Showing or hiding the cover is requested through a reservation flag that
 * Update forwards to the panel Animator's bool only when it changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialDispOnlyTarget : PrefabBehaviour {

	public string boolKeyActivate = "isActive";

	public Transform tranActiveIcon;
	public Canvas canvas;
	public ScrollRect scrollRect;

	private Transform tranMainTarget;
	public Animator panelAnimator;
	public bool activeOnAwake;

	private bool openReservation = false;
	private bool preOpenReservation = false;
	private bool wasAnimatorSeted = false;

	public override void Awake ()
	{
		base.Awake ();
		// The icon stays hidden until a main target has been set.
		if (tranMainTarget == null) {
			UtilComponent.SetActive(tranActiveIcon, false);
		}

		openReservation = activeOnAwake;
		// Making the previous value the opposite forces the first Update to write the animator
		// bool.
		preOpenReservation = !activeOnAwake;
		wasAnimatorSeted = false;
	}

	public override void OnDisable ()
	{
		base.OnDisable ();

		if (panelAnimator != null && wasAnimatorSeted) {
			// OnDisable時にANimatorのsetの値をBoolに戻す
			openReservation = panelAnimator.GetBool(boolKeyActivate);
			// The mismatch makes the next Update write the saved value back to the animator.
			preOpenReservation = !openReservation;
		}
	}

	public void ApearBlackCover(){
		if (panelAnimator != null) {
			// Requests are ignored when no panel animator is assigned.
			openReservation = true;
		}
	}

	public void HideBlackCover(){
		if (panelAnimator != null) {
			openReservation = false;
		}
	}

	public void SetDragScrollView(ScrollRect scrollRect){
		if (scrollRect == null) {
			return;
		}
		this.scrollRect = scrollRect;
	}

	public void SetMainTarget(GameObject mainTarget){
		if (mainTarget == null) {
			return;
		}
		this.tranMainTarget = mainTarget.transform;

		SetPanelForTarget (tranMainTarget.gameObject);

		if (tranActiveIcon == null) {
			return;
		}
		UtilComponent.SetActive(tranActiveIcon, true);
		// The icon is parented to the main target and moved to its world position, so it follows
		// the target afterward.
		tranActiveIcon.SetParent (tranMainTarget.transform);
		tranActiveIcon.position = tranMainTarget.position;
	}

	public void AetSubTargets(List<GameObject>targets){
		foreach(var target in targets){
			AddSubTarget (target);
		}
	}

	public void AddSubTarget(GameObject target){
		SetPanelForTarget (target);
	}

	private void SetPanelForTarget(GameObject target){
		if (target == null) {
			return;
		}
		// Falls back to the nearest Canvas in the parents; if none is found, the target is left
		// unchanged.
		Canvas myCanvas = canvas;
		if (myCanvas == null) {
			myCanvas = this.GetComponentInParent<Canvas> ();
		}
		if (myCanvas == null) {
			return;
		}
		Canvas tCanvas = target.GetComponent<Canvas> ();
		if (tCanvas == null) {
			tCanvas = target.AddComponent<Canvas>();
		}
		tCanvas.overrideSorting = true;
		// With this canvas at sortingOrder 10, the target draws at 11.
		tCanvas.sortingOrder = myCanvas.sortingOrder +1;
		if (tCanvas != null) {
			bool act = tCanvas.gameObject.activeSelf;
			UtilComponent.SetActive(tCanvas.gameObject, false);
			UtilComponent.SetActive(tCanvas.gameObject, act);
		}
	}

	void Update(){
		// Writes to the animator only when the reservation differs from the last value sent, and
		// notes that it has written so OnDisable can read the state back.
		if (panelAnimator != null && openReservation != preOpenReservation) {
			wasAnimatorSeted = true;
			panelAnimator.SetBool (boolKeyActivate, openReservation);
			preOpenReservation = openReservation;
		}
	}
}
