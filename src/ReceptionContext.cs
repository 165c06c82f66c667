/*
 * Holds the state of one reception, such as the chosen customer, support, deck index, stamina rate
 * and bonuses, and derives a combined value from it. skillBonus is a table of multipliers per
 * attribute. The constructor sets SWEET, BITTER, FRESH and ALL to 1.0, and AddSkillBonus raises
 * them while SetBreakDataSkillBonus overwrites three of them. totalValue reads the deck from
 * Cache.user on each access and combines it with supportInfo and skillBonus.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// お迎え情報
/// </summary>
public class ReceptionContext
{
    // ゲームID
    public DEFINE_APP.PANEL_ID minigameId;
    // 選択客
    public ReceptionCustomerData selectedCustomer;
    // サポート情報
    public ReceptionSupportInfo supportInfo;
    // スタミナレート
    public int staminaRate;
    // デッキNo
    public int deckIndex;
    // ダブルアップ可能か
    public bool isEnableSelectDouble;
    // 相性ボーナス
    public int attributeBonus;
    public bool isGiveUp;
    // ブレイクスキル情報、バトル中スキル情報
    private Dictionary<DEFINE_APP.COMMON.ATTRIBUTE, float> skillBonus;
    public bool isBoost { get; private set; }
    // 選択デッキ
    public UserDeckData deck
    {
        get
        {
            // Reads the cache on every access, so it follows changes to Cache.user.userDeck, and
            // deckIndex must be a valid index there.
            return Cache.user.userDeck[deckIndex];
        }
    }
    // スキル合計ボーナス
    public float GetSkillBonus(DEFINE_APP.COMMON.ATTRIBUTE attribute)
    {
        return skillBonus[attribute];
    }
    // 総合値取得
    public int totalValue
    {
        get
        {
            // 与ダメージ取得
            int addedDamage = 0;
            // Enum.GetValues goes over every ATTRIBUTE member, including ALL, so each member needs
            // a skillBonus entry. For example, deck 100 plus support 21 at multiplier 1.5 gives
            // 181.5, which the int cast cuts to 181.
            foreach(var attribute in Enum.GetValues(typeof(DEFINE_APP.COMMON.ATTRIBUTE)))
            {
                addedDamage += (int)((deck.GetAttributeValue((DEFINE_APP.COMMON.ATTRIBUTE)attribute) + supportInfo.GetAttributeValue((DEFINE_APP.COMMON.ATTRIBUTE)attribute)) * skillBonus[((DEFINE_APP.COMMON.ATTRIBUTE)attribute)]);
            }
            // attributeBonus is added once after the multipliers, so skill bonuses never scale it.
            return addedDamage + attributeBonus;
        }
    }
    // ================================================================================
    // スキルボーナス値加算、スキルボーナスを加算
    // ================================================================================
    public void AddSkillBonus(DEFINE_APP.COMMON.ATTRIBUTE attribute, float bonus)
    {
        // The bonus adds to the multiplier, so 1.0 plus 0.25 gives 1.25, which is a quarter more
        // in totalValue.
        this.skillBonus[attribute] += bonus;
    }
    // ================================================================================
    // スキルボーナス値を設定する
    // ================================================================================
    public void SetBreakDataSkillBonus(float smile, float cool, float passion)
    {
        // smile, cool and passion map to SWEET, BITTER and FRESH. The ALL multiplier is left as it
        // was.
        this.skillBonus[DEFINE_APP.COMMON.ATTRIBUTE.SWEET] = smile;
        this.skillBonus[DEFINE_APP.COMMON.ATTRIBUTE.BITTER] = cool;
        this.skillBonus[DEFINE_APP.COMMON.ATTRIBUTE.FRESH] = passion;
    }
    // ================================================================================
    // ブーストの状態を設定する
    // ================================================================================
    public void SetIfBoost(bool isboost)
    {
        this.isBoost = isboost;
    }

    /// <summary>
    /// フォローモーダルを表示するか判定(Cache利用)
    /// </summary>
    /// <returns></returns>
    public bool IsShowFollowModal()
    {
        // Starts true, and each following &= can only turn it false.
        bool isShow = true;
        // フォロー中のサポートではない
        isShow &= !this.supportInfo.isFollow;
        // チュートリアル戦闘初回ではない
        isShow &= !(AppMgrs.tutorial.isTutorial && this.selectedCustomer.minigameId == 2501);

        return isShow;
    }

    // ================================================================================
    // ReceptionContext構築
    public ReceptionContext()
    {
        // Defaults are stamina rate 1, deck index 1 and double-up selection allowed.
        this.staminaRate = 1;
        this.deckIndex = 1;
        this.isEnableSelectDouble = true;

        var attribute = new Dictionary<DEFINE_APP.COMMON.ATTRIBUTE, float>();
        attribute.Add(DEFINE_APP.COMMON.ATTRIBUTE.SWEET, 1.0f);
        attribute.Add(DEFINE_APP.COMMON.ATTRIBUTE.BITTER, 1.0f);
        attribute.Add(DEFINE_APP.COMMON.ATTRIBUTE.FRESH, 1.0f);
        attribute.Add(DEFINE_APP.COMMON.ATTRIBUTE.ALL, 1.0f);

        this.skillBonus = attribute;
    }
}
