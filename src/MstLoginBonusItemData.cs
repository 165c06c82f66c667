/// <summary>
/// Holds one login bonus grid entry read from an AppData row, and resolves the item it grants
/// through the cached item group master.
/// </summary>
public class MstLoginBonusItemData : MstBaseData {

	public MstLoginBonusItemData (AppData data) {
        SetData (data);
    }

    public int loginBonusId { get; private set; }
    public int no { get; private set; }
    public int gridLineNo { get; private set; }
    public int gridNo { get; private set; }
    public int itemGroupId { get; private set; }
    public int delFlg { get; private set; }
    public long revision { get; private set; }
    public string createDate { get; private set; }
    public string updateDate { get; private set; }

    //--------------------------------------------------
    public override void SetData(AppData appData) {
        loginBonusId = (int)appData["login_bonus_id"];
        no = (int)appData["no"];
        gridLineNo = (int)appData["grid_line_no"];
        gridNo = (int)appData["grid_no"];
        itemGroupId = (int)appData["item_group_id"];
        delFlg = (int)appData["del_flg"];
        revision = (long)appData["revision"];
        createDate = (string)appData["create_date"];
        updateDate = (string)appData["update_date"];
    }

    public ItemInfo itemInfo {
        get {
            // Returns the first entry of the item group in enumeration order, or a new default
            // ItemInfo if the group is empty; the lookup runs again on every access.
            ItemInfo itemInfo = new ItemInfo ();

            foreach (var pair in Cache.mst.itemGroup [itemGroupId]) {
                itemInfo = pair.Value;
                break;
            }

            return itemInfo;
        }
    }

    public string GetFormatItemName() {
        // Reads itemInfo twice, so the group lookup runs twice per call.
        return ITEM.GetDisplayCount((DEFINE_APP.ITEM_TYPE)itemInfo.itemType, itemInfo.itemQty, DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT);
    }
}
