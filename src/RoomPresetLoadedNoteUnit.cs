/*
 * One row of the unplaceable-item note: Prepate writes the master item's name into the label and
 * loads its thumbnail image by room item ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomPresetLoadedNoteUnit : PrefabBehaviour
{
	/// <summary>アイテム名</summary>
	[SerializeField]
	private Text txtItemName = null;

	/// <summary>アイテム画像</summary>
	[SerializeField]
	private GameImageView itemImageView = null;


	/// <summary>行動コールバック、準備</summary>
	public void Prepate(MstRoomItemData mstItem)
	{
		UtilComponent.SetLabel(this.txtItemName, mstItem.itemName);
		this.itemImageView.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_ITEM_THUMBNAIL, mstItem.room_item_id, null);
	}
}
