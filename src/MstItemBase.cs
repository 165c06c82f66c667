/*
 * Serves as a base for master-data item records that implement IItem. A subclass supplies only
 * itemType. Each display property (name, unit, the display format variants and the limits) is read
 * from the ITEM.BASE entry indexed by that type, looked up again on each access. All of these
 * properties are virtual, so a subclass can replace any single one and keep the rest.
 */
using UnityEngine;
using static DEFINE_APP;



public abstract class MstItemBase : MstBaseData, IItem {
    //============================
    // IItem部分の抽象・参照処理
    //============================
    /// <summary>アイテムタイプを返す処理を取得</summary>
    public abstract ITEM_TYPE itemType { get; }

    //============================
    // IItemのインターフェース処理
    //============================
    // コンストラクタ
    protected MstItemBase() {}

    /// <summary>アイテムの名称取得</summary>
    public virtual string itemName {
        get { return ITEM.BASE[itemType].itemName; }
    }

    /// <summary>アイテムの単位取得</summary>
    public virtual string itemUnit {
        get { return ITEM.BASE[itemType].itemUnit; }
    }

    /// <summary>アイテムの名前違い・単位違いフォーマット表記を取得する</summary>
    public virtual string itemDispFormatNameQtyUnit {
        get { return ITEM.BASE[itemType].itemDispFormatNameQtyUnit; }
    }

    /// <summary>アイテムの名前違いフォーマット表記を取得する</summary>
    public virtual string itemDispFormatNameQty {
        get { return ITEM.BASE[itemType].itemDispFormatNameQty; }
    }

    /// <summary>アイテムの単位違いフォーマット表記を取得する</summary>
    public virtual string itemDispFormatQtyUnit {
        get { return ITEM.BASE[itemType].itemDispFormatQtyUnit; }
    }

    /// <summary>アイテムの回数限定フォーマット表記を取得する</summary>
    public virtual string itemDispFormatQty {
        get { return ITEM.BASE[itemType].itemDispFormatQty; }
    }

    /// <summary>アイテム数×のフォーマット表記を取得する</summary>
    public virtual string itemDispFormatTimesQty {
        get { return ITEM.BASE[itemType].itemDispFormatTimesQty; }
    }

    /// <summary>アイテム１日の上限所持数</summary>
    public virtual int limitCount{
        get { return ITEM.BASE[itemType].limitCount; }
    }

        /// <summary>アイテム１日の上限表示</summary>
    public virtual int limitDisplay{
        get {
            // A positive limitDisplay is returned as it stands; zero or negative falls back to
            // limitCount. For example, limitDisplay 0 with limitCount 5 returns 5, while
            // limitDisplay 3 returns 3 whatever limitCount is.
            if(ITEM.BASE[itemType].limitDisplay > 0){
                return ITEM.BASE[itemType].limitDisplay;
            }
            // The fallback goes through the virtual limitCount, so a subclass override of
            // limitCount is used here too.
            return limitCount;
        }
    }
}
