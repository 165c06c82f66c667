/*
 * Small menu modal offering preset save and preset load. Each of those buttons runs the matching
 * optional callback from the display option and then hides the modal; the close button and the
 * device back action only hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomPresetModalController : ModalController
{
	// DisplayOption
	private RoomPresetModalDisplayOption displayOption = null;

	// プリセット保存ボタン
	[SerializeField]
	private ButtonComponent btnPresetSave = null;

	// プリセット読み込みボタン
	[SerializeField]
	private ButtonComponent btnPresetLoad = null;

	// 閉じるボタン
	[SerializeField]
	private ButtonComponent btnClose = null;

	//----------------------------------------------------------------------

	protected override void ViewActionInstantiate()
	{
		// ディスプレイオプションの生成
		this.displayOption = this.GetOption<RoomPresetModalDisplayOption>();

		// プリセット読み込みボタン
		this.btnPresetLoad.BtnInit(this.OnPresetLoad);

		// プリセット保存ボタン
		this.btnPresetSave.BtnInit(this.OnPresetSave);

		// 閉じるボタン
		this.btnClose.BtnInit(this.OnClose);

		// 端末の戻る操作
		this.SetOnBackCallback(this.OnClose);

		base.ViewActionInstantiate();
	}

	/// <summary>
	/// The callback runs before the modal is hidden, so it executes while this modal is still open;
	/// a null callback just closes the modal.
	/// </summary>
	public void OnPresetLoad()
	{
		// プリセット読み込みボタン
		if(this.displayOption.onPresetLoad != null)
			this.displayOption.onPresetLoad();

		// モーダルを閉じる
		this.OnClose();	
	}

	public void OnPresetSave()
	{
		// プリセット保存ボタン
		if(this.displayOption.onPresetSave != null)
			this.displayOption.onPresetSave();

		// モーダルを閉じる
		this.OnClose();
	}

	public void OnClose()
	{
		// モーダルを閉じる
		this.HideModal();
	}
}
