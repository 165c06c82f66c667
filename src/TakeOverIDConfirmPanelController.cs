/*
 * Shown after a takeover ID has been created. The header's back button is hidden before the panel
 * appears, so the confirm button is the only way out, and it returns to the takeover top panel.
 */
using UnityEngine;
    
public class TakeOverIDConfirmPanelController : PanelController
{
	[SerializeField] private ButtonComponent btnConfirm;
	[SerializeField] private TakeOverInfoComponent inputComponent;

    TakeOverCreateIDModalDisplayOption displayOption;

	protected override void ViewActionPrep()
	{
		this.btnConfirm.BtnInit(  this.OnClickedConfirm  );
		base.ViewActionPrep();
	}
		
	protected override void ViewActionInstantiate ()
	{
		inputComponent.Init();
		base.ViewActionInstantiate ();
	}

	protected override void ViewActionWillAppear()
	{
		AppMgrs.scene.headerCtrl.SetBackButtonActive(false);
		base.ViewActionWillAppear();
	}

	protected override void ViewActionDidAppear()
	{
		base.ViewActionDidAppear();
	}

	void OnClickedConfirm()
	{
		AppMgrs.scene.BackPanel( DEFINE_APP.PANEL_ID.MENU_TAKEOVER_TOP );
	}
}
