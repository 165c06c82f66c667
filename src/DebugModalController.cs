/*
 * Generic debug modal whose two buttons both close it.
 */
using UnityEngine;
using static DEFINE_APP;

public class DebugModalController : ModalController
{
	[SerializeField] private ButtonComponent LeftBtn;
	[SerializeField] private ButtonComponent RightBtn;

    /// <summary>
    /// Completes the prep step at once, without base preparation.
    /// </summary>
    protected override void ViewActionPrep ()
    {
        ViewPreped();
    }

	public override void Initialize ()
	{
		// Base initialization runs before the buttons are bound.
		base.Initialize();
		this.InitializeModal();
	}

	protected override void ViewActionWillDisappear ()
	{
		base.ViewActionWillDisappear();
	}

	private void InitializeModal()
	{
		// Both buttons use an empty label and SE_ID.DONE, and they fire on click.
		LeftBtn.BtnInit( new BtnOption( "", SE_ID.DONE, this.CallFromCloseButton ) , ButtonComponent.Trigger.OnClick ); 
		RightBtn.BtnInit( new BtnOption( "", SE_ID.DONE, this.CallFromCloseButton ) , ButtonComponent.Trigger.OnClick ); 
	}

	private void CallFromCloseButton()
	{
		HideModal();
	}
}
