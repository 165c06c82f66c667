/// <summary>
/// Describes one item by type, id and quantity, built from explicit values or from an AppData row.
/// After every setup it resolves the matching IItem through ITEM.GetIItem, and the name is read
/// through that IItem. Category and description instead read the master item table by id.
/// </summary>
public class ItemInfo : MstBaseData, IItemInfo {
    public IItem item { get; private set; }
    public int itemType { get; protected set; }
    public int itemId { get; protected set; }
    /// <summary>
    /// Reads the item master table by itemId whatever the itemType is, unlike itemName, which goes
    /// through the resolved IItem.
    /// </summary>
    public int itemCategory { get { return (int)Cache.mst.item[itemId].itemCategory; } }
    public int itemQty { get; protected set; }
	public string itemName { get { return item.itemName; } }
	public string itemDescription { get { return Cache.mst.item [itemId].description; } }
	public bool isCard { get { return itemType == (int)DEFINE_APP.ITEM_TYPE.CARD; } }
	public bool isRoomItem { get { return itemType == (int)DEFINE_APP.ITEM_TYPE.ROOM_ITEM; } }
	public bool isCharaCostume { get { return itemType == (int)DEFINE_APP.ITEM_TYPE.CHARA_COSTUME; } }

    #region CONSTRUCTOR
    public ItemInfo() { }

    /// <summary>
    /// アプリ内データを受け取る
    /// </summary>
    /// <param name="data">アプリデータ[SetData()]</param>
    public ItemInfo(AppData data)
    {
        this.SetData(data);
    }

    public ItemInfo(DEFINE_APP.ITEM_TYPE itemType, int itemId, int qty = 0)
    {
        this.itemType = (int)itemType;
        this.itemId = itemId;
        this.itemQty = qty;

        this.item = ITEM.GetIItem((DEFINE_APP.ITEM_TYPE)this.itemType, this.itemId);
    }
    #endregion CONSTRUCTOR

    /// <summary>
    /// アプリ内Object型データをセットする
    /// </summary>
    /// <param name="itemParam">アプリ内Object型データ[table: item_master, shop_goods_master]</param>
    public override void SetData(AppData itemParam)
    {
		// A missing item_type falls back to NONE; a missing item_id keeps the current value.
		if(itemParam.ContainsKey("item_type")) {				//char
			itemType = (int)itemParam["item_type"];
        } else itemType = (int)DEFINE_APP.ITEM_TYPE.NONE;

		if(itemParam.ContainsKey("item_id")) {				//int
			itemId = (int)itemParam["item_id"];
        }
		// item_count takes precedence over item_qty; with neither key the quantity keeps its
		// previous value.
		if(itemParam.ContainsKey("item_count")) {				//int
			itemQty = (int)itemParam["item_count"];
        } else if(itemParam.ContainsKey("item_qty")) {				//int
            itemQty = (int)itemParam["item_qty"];
		}
        
        // Re-resolving here keeps item in step with the type and id just read.
        item = ITEM.GetIItem((DEFINE_APP.ITEM_TYPE)itemType, itemId);
    }


}
