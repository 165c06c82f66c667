/*
 * Generic modal that hides its title image when the title text is empty.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 共通モーダルクラス
/// </summary>
public class CommonModalController : ModalController
{
    public GameObject imgTitle;
    
	protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();
    }

    private void CallFromButtonComponent()
    {
        HideModal();
    }

	protected override void ViewActionWillAppear()
    {
        base.ViewActionWillAppear();

		// The inner if is the outer one's body, so the length test runs only when both references
		// are set.
		if(txtTitle != null && imgTitle != null)
		if(txtTitle.text.Length <= 0)
		{
            imgTitle.SetActive(false);
		}
    }
}
