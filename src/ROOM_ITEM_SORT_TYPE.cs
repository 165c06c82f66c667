/// <summary>
/// Sort keys of the room shop and storage item lists (RoomSortLogic); NOT means no further key.
/// </summary>
public enum ROOM_ITEM_SORT_TYPE
{
	NOT,
	NEW,
	HIGH_PRICE,
	LOW_PRICE,
	ITEM_ID,
	SHOP_ITEM_ID,
}
