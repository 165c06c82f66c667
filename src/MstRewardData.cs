using UnityEngine;

/// <summary>
/// 獲得可能な報酬のコンテナ
/// </summary>
public class RewardItemInfo
{
    public RewardItemInfo(int itemType, int itemId, int itemCount, bool isNew = false)
    {
        this.itemType = itemType;
        this.itemId = itemId;
        this.itemCount = itemCount;
        this.isNew = isNew;
    }

	/// <summary>
	/// アイテムタイプを取得する
	/// </summary>
	/// <value>The type of the item.</value>
    public int itemType { get; private set; }

	/// <summary>
	/// アイテムのIDを取得する
	/// </summary>
	/// <value>The item identifier.</value>
    public int itemId { get; private set; }

	/// <summary>
	/// アイテムの獲得可能数を取得する
	/// </summary>
	/// <value>The item count.</value>
    public int itemCount{ get; private set; }

    /// <summary>
    /// Defaults to false and is only set through the constructor.
    /// </summary>
    public bool isNew { get; private set; }
}

public class MstRewardData : MstBaseData
{
    public MstRewardData(AppData data)
    {
        SetData(data);
    }

	/// <summary>
	/// 報酬ごとに固有のIDを取得する
	/// </summary>
	/// <value>The unique identifier.</value>
	public int uniqueId { get; private set; }

	/// <summary>
	/// 報酬グループIDを取得する
	/// </summary>
	/// <value>The reward identifier.</value>
	public int rewardId { get; private set; }

	/// <summary>
	/// 获得可能な1つの報酬
	/// </summary>
	/// <value>The item.</value>
	public RewardItemInfo item { get; private set; }

	/// <summary>
	/// 排出割合を取得する
	/// </summary>
	/// <value>The ratio.</value>
	public float ratio { get; private set; }

	/// <summary>
	/// マスターのセット
	/// </summary>
	/// <param name="rewardParam">Reward parameter.</param>
	public override void SetData(AppData rewardParam)
    {
        this.uniqueId = (int)rewardParam["reward_unique_id"];
        this.rewardId = (int)rewardParam["reward_id"];
        var itemType = (int)rewardParam["item_type"];
        var itemId = (int)rewardParam["item_id"];
        var itemQty = (int)rewardParam["item_qty"];
        // When type, id or quantity is zero or negative, item stays null, so the row only adds
        // weight through ratio.
        if (itemType > 0 && itemId > 0 && itemQty > 0)
            this.item = new RewardItemInfo(itemType, itemId, itemQty);
        this.ratio = (float)rewardParam["ratio"];
	}
}
