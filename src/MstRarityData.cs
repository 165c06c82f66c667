using UnityEngine;

public class MstRarityData : MstBaseData
{
    public MstRarityData(AppData data)
    {
        SetData(data);
    }

	/// <summary>
	/// レアリティIDを取得する
	/// </summary>
	/// <value>The rarity identifier.</value>
	public int rarityId { get; private set; }

	/// <summary>
	/// レアリティ値を取得する
	/// </summary>
	/// <value>The rarity value.</value>
	public int rarityValue { get; private set; } //1〜4

	/// <summary>
	/// レアリティ名を取得する
	/// </summary>
	/// <value>The name of the rarity.</value>
	public string rarityName { get; private set; }

	/// <summary>
	/// レアリティ売却額を取得する
	/// </summary>
	/// <value>The price.</value>
	public int rarityPrice { get; private set; }

	/// <summary>
	/// レアリティ成長EXPを取得する
	/// </summary>
	/// <value>The raritye xp.</value>
	public int rarityExp { get; private set; }

	/// <summary>
	/// デフォルト時のキャラ最大レベルを取得する
	/// </summary>
	/// <value>The default max level.</value>
	public int defaultMaxLv { get; private set; }

	/// <summary>
	/// レアリティごとの最大EXP
	/// </summary>
	/// <value>The max xp.</value>
	public int maxExp { get; private set; }

	/// <summary>
	/// マスターのセットコピー
	/// </summary>
	/// <param name="rarityParam">Rarity parameter.</param>
	public override void SetData(AppData rarityParam)
    {
        this.rarityId = (int)rarityParam["rarity_id"];
        // Per the field note, value runs from 1 to 4.
        this.rarityValue = (int)rarityParam["value"];
        this.rarityName = (string)rarityParam["name"];
        this.rarityPrice = (int)rarityParam["rarity_price"];
        this.rarityExp = (int)rarityParam["rarity_exp"];
        this.defaultMaxLv = (int)rarityParam["default_max_lv"];
        this.maxExp = (int)rarityParam["max_exp"];
	}
}
