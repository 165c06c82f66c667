/*
 * Provides a consumable item as an MstItemBase. Its item type is fixed to ITEM, and itemName
 * returns the name column. A single stored limit_count value answers both limitCount and
 * limitDisplay.
 */
using UnityEngine;

public class MstItemConsumeData : MstItemBase
{
    public MstItemConsumeData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// 消費アイテムID
    /// </summary>
    public int itemId { get; private set; }

    /// <summary>
    /// 消費アイテムカテゴリー
    /// </summary>
    public DEFINE_APP.ITEM_CONSUME_CATEGORY itemCategory { get; private set; }

    /// <summary>
    /// 消費アイテム名
    /// </summary>
    public string name { get; private set; }

    /// <summary>
    /// 消費アイテム説明
    /// </summary>
    public string description { get; private set; }

    /// <summary>
    /// アイテム効果
    /// </summary>
	public int value { get; private set; }

    /// <summary>
    /// アイテム種別
    /// </summary>
    public override DEFINE_APP.ITEM_TYPE itemType
    {
        get { return DEFINE_APP.ITEM_TYPE.ITEM; }
    }

    /// <summary>
    /// One stored value backs both limit overrides, so the displayed limit always equals the
    /// enforced one.
    /// </summary>
    int _limitCount;
    public override int limitCount { get { return _limitCount; } }
    public override int limitDisplay { get { return _limitCount; } }
    public override string itemName { get { return name; } }

    public override void SetData(AppData itemParam)
    {
        itemId = (int)itemParam["item_consume_id"];
        itemCategory = (DEFINE_APP.ITEM_CONSUME_CATEGORY)(int)itemParam["item_category"];
        name = (string)itemParam["name"];
        description = (string)itemParam["description"];
        // The effect amount comes from the effect_value column.
        value = (int)itemParam["effect_value"];
        _limitCount = (int)itemParam["limit_count"];
    }
}
