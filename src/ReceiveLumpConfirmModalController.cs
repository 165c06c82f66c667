/*
 * Controller for the lump-receive confirmation modal. It only forwards to ModalController, and its
 * DONE action comes from the caller's display option.
 */
using UnityEngine;

public class ReceiveLumpConfirmModalController : ModalController
{
	#region ViewAction
	protected override void ViewActionDidAppear()
	{
		base.ViewActionDidAppear();
	}
	#endregion
	/// <summary>
	/// 初期化処理.
	/// </summary>
	public override void Initialize()
	{
        base.Initialize();
    }

    //--------------------- PRIVATE METHOD -----------------------------------------------------

	/// <summary>
	/// ボタンコンポーネントからの呼び出し.
	/// </summary>
	private void CallFromButtonComponent()
	{
	}
}
