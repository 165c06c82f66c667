/*
 * Fills an item cell with name and quantity labels, a new badge, and one visual chosen by item
 * type. Card, room item and costume types each show their own data view, fed the resolved IItem
 * cast to the matching master type. Every other type shows a sprite from the item atlas. The
 * ItemInfo overloads only forward to the int overload, and the second one replaces the stored
 * quantity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoView : BaseDataView {
	[SerializeField]	Text						txtItemName;
	[SerializeField]	Text						txtItemQuantity;
	[SerializeField]	protected Text						txtItemDetail;
	[SerializeField]	protected bool						isDetailItemNameBreak;
	[SerializeField]	GameObject					objNewIcon;

	[SerializeField]	SpriteAtlasUV				sprItem;
	[SerializeField]	GameObject					wrapSprItem;
	[SerializeField]    protected CardDataView cardDataView;
	[SerializeField]	CharaCostumeDataView		charaCostumeDataView;
	[SerializeField]	RoomItemDataView			roomItemDataView;

	IItem item;
	int itemQty;

	/// <summary>
	/// Format of the detail label; the quantity label always uses QTY.
	/// </summary>
	[SerializeField] protected DEFINE_APP.ITEM_DISPLAY_TYPE itemDetailDisplayType = DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT;	

	public void Init(ItemInfo itemInfo, bool isNew = false) {
		Init(itemInfo.itemType, itemInfo.itemId, itemInfo.itemQty, isNew);
	}
	public void Init(ItemInfo itemInfo, int itemQty, bool isNew = false) {
		Init(itemInfo.itemType, itemInfo.itemId, itemQty, isNew);
	}

    public void Init(int itemType, int itemId, int itemQuantity, bool isNew = false)
    {
		item = ITEM.GetIItem((DEFINE_APP.ITEM_TYPE)itemType, itemId);
		// SetLabel reads this stored quantity, not its own itemQuantity argument.
		itemQty = itemQuantity;
		bool isCard = itemType == (int)DEFINE_APP.ITEM_TYPE.CARD;
		bool isRoomItem = itemType == (int)DEFINE_APP.ITEM_TYPE.ROOM_ITEM;
		bool isCharaCostume = itemType == (int)DEFINE_APP.ITEM_TYPE.CHARA_COSTUME;
		// Any type other than the three handled ones, including NONE, falls to the atlas sprite.
		bool isOther = !isCard && !isRoomItem && !isCharaCostume;
		
        UtilComponent.SetActive(objNewIcon, isNew);

        SetLabel(itemType, itemId, itemQuantity);
		
		//どれでもない場合はスプライトを表示
		UtilComponent.SetActive(wrapSprItem, isOther);
		UtilComponent.SetActive(cardDataView, isCard);
		UtilComponent.SetActive(roomItemDataView, isRoomItem);
		UtilComponent.SetActive(charaCostumeDataView, isCharaCostume);

		if(isOther) {
            UtilComponent.SetSpriteAtlasUV(sprItem, DEFINE_APP.FILE.GetItemAtlasSpriteName(itemType, itemId));
        }
		// The sub-views are optional and skipped when unassigned; the card view gets no user data,
		// only the master entry.
		if(isCard && cardDataView != null) {
			cardDataView.Init(item as MstCardData, null);
        }
		if(isRoomItem && roomItemDataView != null) {
			roomItemDataView.Init(item as MstRoomItemData);
        }
		if(isCharaCostume && charaCostumeDataView != null) {
			charaCostumeDataView.Init (item as MstCharaCostumeData);
        }
    }

	void SetLabel(int itemType, int itemId, int itemQuantity) {
		UtilComponent.SetLabel(txtItemName, item.itemName);
		UtilComponent.SetLabel(txtItemQuantity, ITEM.GetDisplayCount(item, itemQty, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY));
		UtilComponent.SetLabel(txtItemDetail, ITEM.GetDisplayCount(item, itemQty, itemDetailDisplayType, isDetailItemNameBreak));
	}
}
