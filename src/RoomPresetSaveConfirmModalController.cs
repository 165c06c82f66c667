/*
 * Confirms saving a preset into a slot by showing the slot's current preset next to the edited
 * one, both as non-tappable data views. The caution text is shown only when the target slot
 * already has a registered preset. The name button opens the name edit modal; a confirmed name is
 * written into both preset data objects so the two stay identical, and the label is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoomPresetSaveConfirmModalController : ModalController
{
	/// <summary>プリセットデータビュー:保存前</summary>
	[SerializeField]
	private RoomPresetDataView slotPresetDataView = null;

	/// <summary>プリセットデータビュー:保存後</summary>
	[SerializeField]
	private RoomPresetDataView editPresetDataView = null;

	/// <summary>警告文言</summary>
	[SerializeField]
	private Text txtCaution = null;

	/// <summary>プリセット名</summary>
	[SerializeField]
	private Text txtPresetName = null;

	/// <summary>プリセット名編集ボタン</summary>
	[SerializeField]
	private ButtonComponent btnPresetNameEdit = null;

	/// <summary>モーダル開設時の引数</summary>
	private RoomPresetSaveConfirmModalDisplayOption displayOption = null;

	//----------------------------------------------------------

	/// <summary>コールバック、実体化</summary>
	protected override void ViewActionInstantiate()
	{
		this.displayOption = this.GetOption<RoomPresetSaveConfirmModalDisplayOption>();

		this.slotPresetDataView.Show(this.displayOption.slotPresetData, false, null, null);
		this.editPresetDataView.Show(this.displayOption.editPresetData, false, null, null);

		// isRegister on the slot data decides the warning, so saving into an empty slot shows
		// none.
		UtilComponent.SetActive(this.txtCaution, this.displayOption.slotPresetData.isRegister);
		UtilComponent.SetLabel(this.txtPresetName, this.displayOption.slotPresetData.editName);
		this.btnPresetNameEdit.BtnInit(this.OpenNameEditModal);

		base.ViewActionInstantiate();
	}

	/// <summary>プリセット名編集の開設</summary>
	private void OpenNameEditModal()
	{
		AppMgrs.scene.ShowModal(new RoomPresetNameEditModalDisplayOption(
			this.displayOption.slotPresetData.editName,
			(string result)=> {
				// プリセット名を更新
				this.displayOption.slotPresetData.SetName(result);
				this.displayOption.editPresetData.SetName(result);
				UtilComponent.SetLabel(this.txtPresetName, this.displayOption.editPresetData.editName);
			}
		));
	}
}
