/*
 * A modal that announces a mission using the mission id and callback read from the display
 * options. It shows the mission from master data, plays an appear tween, waits interval seconds,
 * then plays a hide tween, runs the callback and closes. The close button runs the callback and
 * closes at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*
 *	@brief	ミッションの達成通知
 */
public class MissionNoticeView : ModalController {

	[SerializeField] private MissionDataView  missionDataView  = null;
	[SerializeField] private DoTweenGroup	tweenGroup	      = null;
	[SerializeField] private ButtonComponent 	btnClose        = null;

	private Action 	callback = null;

	private int missionId = -1;
	private float interval = 1.0f;

	protected override void ViewActionPrep() {
		// The option values are cast directly, so the options must hold mission_id as an int and
		// callback as an Action.
		missionId = (int) modalDispOpt.option["mission_id"];
		callback =  (Action) modalDispOpt.option["callback"];
		missionDataView.Init( Cache.mst.mission[missionId] );
		btnClose.BtnInit( OnClose, ButtonComponent.Trigger.OnClick );

		base.ViewActionPrep();
	}

	protected override void ViewActionWillAppear() {
		base.ViewActionWillAppear();

		// The steps are chained through completion callbacks, so the wait starts only after the
		// appear tween finishes.
		tweenGroup.SetActive( true, () => {
			CallbackWaitForSeconds( () => {
                tweenGroup.SetActive( false, () => {
                	if ( callback != null ) {
                		callback();
                	}
                	HideModal();
                });
			}, interval );
		});
	}

	public void OnClose() {

		if ( callback != null ) {
			callback();
		}

		HideModal();
	}
}
