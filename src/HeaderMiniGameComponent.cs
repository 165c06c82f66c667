/*
 * Adds a pause button to the header. Awake binds it with the DONE sound, and each press asks the
 * current panel controller to pause. ActivatePauseButton shows or hides the button's GameObject.
 */
using UnityEngine;

/// <summary>
/// ヘッダーのミニゲームタイプを使うコンポーネント
/// </summary>
public class HeaderMiniGameComponent : HeaderComponent
{
	[SerializeField]
	private ButtonComponent pauseButtonComponent = null;

	public override void Awake()
	{
		base.Awake();

		if(pauseButtonComponent != null)
		{
			pauseButtonComponent.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, OnPauseButton), ButtonComponent.Trigger.OnClick);
		}
	}

	/// <summary>
	/// ポーズボタン有効無効切り替え
	/// </summary>
	/// <param name="isActive"></param>
	public void ActivatePauseButton(bool isActive)
	{
		if(pauseButtonComponent == null)
		{
			return;
		}

		UtilComponent.SetActive(pauseButtonComponent.gameObject, isActive);
	}
	
	private void OnPauseButton()
	{
		// Presses are ignored while IsProcess(true, true, true) reports work in progress.
		if(IsProcess(true, true, true))
		{
			return;
		}
		
		MiniGameBasePanelController miniGamePanel = AppMgrs.page.GetCurrentPanelCtrl<MiniGameBasePanelController>();

		// When the current panel is not a MiniGameBasePanelController, the result is null and the
		// press does nothing.
		if(miniGamePanel != null)
		{
			miniGamePanel.OnPause();
		}
	}
}
