/*
 * Character picker for the radio: it creates one tile per character in the user's cache and, on a
 * tap, passes that tile's user character data to the option's callback and hides the modal.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoomRadioCharaSelectModal : ModalController
{
	// ディスプレイオプション
	private RoomRadioCharaSelectModalDisplayOption displayOption = null;
	//キャラデータViewの親
	[SerializeField]
	UnityEngine.Transform contents = null;


	/// <summary>	コールバック、実体化	</summary>
	protected override void ViewActionInstantiate()
	{
		// The base hook runs here before the option is read and the list built, unlike the modals
		// that call it last.
		base.ViewActionInstantiate();

		//DisplayOption受取
		this.displayOption = this.GetOption<RoomRadioCharaSelectModalDisplayOption>();

		//キャラリストの生成
		foreach (KeyValuePair<int, UserCharaData> charaData in Cache.user.chara)
		{
			//キャラリストの生成
			var recv = PrefabBehaviour.Load<RoomRadioCharaDataView>("Prefabs/Parts/Room/Radio/RoomRadioCharaDataView", this.contents);
			recv.Init(charaData.Value, this.OnSelect);
			recv.Show();
		}
	}

	/// <summary>選択ボタンが押された時のメソッド </summary>
	private void OnSelect(BaseDataView dataView)
	{
		var dateView = dataView as RoomRadioCharaDataView;
		if (this.displayOption.onCharaSelect != null)
			this.displayOption.onCharaSelect(dateView.userCharaData);

		this.HideModal();
	}


}
