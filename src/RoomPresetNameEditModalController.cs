/*
 * Modal for typing a preset name. Done reads the input field's current text and passes it to the
 * option's end callback, while Cancel and the device back action call the optional cancel callback
 * instead. Every path then hides the modal. The placeholder text shown in the empty field comes
 * from the display option.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomPresetNameEditModalController : ModalController
{
	/// <summary>入力欄</summary>
	[SerializeField]
	private InputField inputField = null;

	/// <summary>プレースホルダー</summary>
	[SerializeField]
	private Text txtPlaceholder = null;

	/// <summary>決定ボタン</summary>
	[SerializeField]
	private ButtonComponent btnDone = null;

	/// <summary>キャンセルボタン</summary>
	[SerializeField]
	private ButtonComponent btnCancel = null;
	

	/// <summary>ディスプレイオプション</summary>
	private RoomPresetNameEditModalDisplayOption displayOption = null;

	/// <summary>入力中の名前</summary>
	private string editName = null;

	//----------------------------------------------------------

	protected override void ViewActionInstantiate()
	{
		// オプションの保存
		this.displayOption = this.GetOption<RoomPresetNameEditModalDisplayOption>();

		// 決定ボタン
		this.btnDone.BtnInit(() =>
		{
			// Take the current input text so the name is current even if editing never ended
			// before Done was pressed.
			this.editName = this.inputField.text;
			// A null end callback means the typed name is discarded; the modal still closes.
			if(this.displayOption.onNameEditEnded != null)
				this.displayOption.onNameEditEnded(this.editName);

			this.HideModal();
		});

		// キャンセルボタン
		this.btnCancel.BtnInit(() =>
		{
			if(this.displayOption.onNameEditCancel != null)
				this.displayOption.onNameEditCancel();
			
			this.HideModal();
		});

		// Android戻るボタン
		this.SetOnBackCallback(() =>
		{
			// Back behaves exactly like Cancel, so the typed text is never reported on this path.
			if(this.displayOption.onNameEditCancel != null)
				this.displayOption.onNameEditCancel();
			
			this.HideModal();
		});

		// プレースホルダー
		UtilComponent.SetLabel(this.txtPlaceholder, this.displayOption.placeholder);

		base.ViewActionInstantiate();
	}

	/// <summary>入力確定の行動コールバック</summary>
	public void OnEditEnded(string result)
	{
		// 入力名を保存
		this.editName = inputField.text;
	}
}
