/*
 * Shows the preset that was just saved: the preset data from the display option is drawn in a
 * single data view with tapping disabled and no selection or name callbacks.
 */
using UnityEngine;

public class RoomPresetSavedModalController : ModalController
{
	/// <summary>プリセットデータビュー</summary>
	[SerializeField]
	private RoomPresetDataView presetDataView = null;

	/// <summary>モーダル開設時の引数</summary>
	private RoomPresetSavedModalDisplayOption displayOption = null;

	//----------------------------------------------------------

	/// <summary>コールバック、実体化</summary>
	protected override void ViewActionInstantiate()
	{
		this.displayOption = this.GetOption<RoomPresetSavedModalDisplayOption>();

		this.presetDataView.Show(this.displayOption.presetData, false, null, null);
		
		base.ViewActionInstantiate();
	}
}
