/*
 * Shows a deck's combined value against a recommended value, both as per-attribute text and as a
 * three-part gauge. Init stores its arguments, resets attributeBonus and caches the deck total,
 * then UpdateLabel and UpdateGauge combine those fields with Cache.user.userDeck and the support
 * info. The attribute bonus counts toward the overall total but appears only on the label of the
 * matching attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デッキの総合値ゲージ
/// ※（注意プレイヤーデータのデッキを変更しています）
/// </summary>
public class ReceptionDeckParameterGaugeComponent : ContentsBehaviour
{
    [SerializeField]
    private Text txtTotalValue;
    [SerializeField]
    private Text txtTotalValueBonus;
    [SerializeField]
    private Text txtRecommendValue;
    [SerializeField]
    private GameObject objGaugeOver;
    [SerializeField]
    private GaugeComponent[] arrGauge;

    [SerializeField]
    private Text txtSweetValue;
    [SerializeField]
    private Text txtSweetValueBonus;
    [SerializeField]
    private Text txtBitterValue;
    [SerializeField]
    private Text txtBitterValueBonus;
    [SerializeField]
    private Text txtFreshValue;
    [SerializeField]
    private Text txtFreshValueBonus;

    private int recommendValue;
    private ReceptionSupportInfo support;
    private DEFINE_APP.COMMON.ATTRIBUTE attribute;
    private int deckIndex;

    public int deckTotalValue { get; private set; }
    public int attributeBonus { get; private set; }

    public override void Awake()
    {
    }

    /// <summary>
    /// The bonus resets to zero; the total is read from the user's deck at deckIndex, then the labels
    /// and gauge are refreshed.
    /// </summary>
    public void Init(int deckIndex, int recommendValue, ReceptionSupportInfo support, DEFINE_APP.COMMON.ATTRIBUTE attribute)
    {
        this.deckIndex = deckIndex;
        this.recommendValue = recommendValue;
        this.support = support;
        this.attribute = attribute;

        this.attributeBonus = 0;
        // The overall deck total is read once here, while UpdateLabel reads the per-attribute
        // totals from the cache again.
        this.deckTotalValue = Cache.user.userDeck[deckIndex].totalAttributeValueAll;

        UpdateLabel();
        UpdateGauge();
    }

    private void UpdateLabel()
    {
        // For example, deck 800 plus support 150 plus bonus 0 shows 950.
        int totalValue = this.deckTotalValue + this.support.cardTotalValue + this.attributeBonus;
        int totalValueBonus = this.attributeBonus;

        UtilComponent.SetLabel(txtTotalValue, totalValue, false);
        UtilComponent.SetLabel(txtTotalValueBonus, string.Format("<color=#ff2842>(+{0})</color>",totalValueBonus));
        UtilComponent.SetLabel(txtRecommendValue, string.Format("総合値：{0}以上で高評価獲得率UP", recommendValue));

        // ボーナスを各属性に反映
        int bonusSweet = (this.attribute.Equals(DEFINE_APP.COMMON.ATTRIBUTE.SWEET)) ? this.attributeBonus : 0;
        int bonusBitter = (this.attribute.Equals(DEFINE_APP.COMMON.ATTRIBUTE.BITTER)) ? this.attributeBonus : 0;
        int bonusFresh = (this.attribute.Equals(DEFINE_APP.COMMON.ATTRIBUTE.FRESH)) ? this.attributeBonus : 0;

        // The deck's red, blue and yellow totals are paired with the support values for SWEET,
        // BITTER and FRESH.
        int totalValueSweet = Cache.user.userDeck[deckIndex].totalAttributeValueRed + this.support.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.SWEET);
        int totalValueBitter = Cache.user.userDeck[deckIndex].totalAttributeValueBlue + this.support.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.BITTER);
        int totalValueFresh = Cache.user.userDeck[deckIndex].totalAttributeValueYellow + this.support.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.FRESH);

        UtilComponent.SetLabel(txtSweetValue, totalValueSweet + bonusSweet, false);
        UtilComponent.SetLabel(txtSweetValueBonus, string.Format("<color=#ff2842>(+{0})</color>", bonusSweet));
        UtilComponent.SetLabel(txtBitterValue, totalValueBitter + bonusBitter, false);
        UtilComponent.SetLabel(txtBitterValueBonus, string.Format("<color=#ff2842>(+{0})</color>", bonusBitter));
        UtilComponent.SetLabel(txtFreshValue, totalValueFresh + bonusFresh, false);
        UtilComponent.SetLabel(txtFreshValueBonus, string.Format("<color=#ff2842>(+{0})</color>", bonusFresh));
    }
    private void UpdateGauge()
    {
        List<float> list = new List<float>();

        // The fractions add up in order, so each gauge shows the running total up to its part. For
        // example, deck 600, support 200, bonus 300 and recommended 1000 give 0.6, 0.8 and 1.1, so
        // isOver is true and the third value is capped at 1.
        float value01 = (float)deckTotalValue / recommendValue;
        float value02 = value01 + (float)support.cardTotalValue / recommendValue;
        float value03 = value02 + (float)attributeBonus / recommendValue;

        value01 = Mathf.Clamp(value01, 0, 1.0f);
        value02 = Mathf.Clamp(value02, 0, 1.0f);
        // The over flag is decided before the cap, and the third value only has an upper limit,
        // unlike the first two, which are clamped to 0 through 1.
        bool isOver = (value03 >= 1.0f);
        if (isOver)
            value03 = 1.0f;

        UtilComponent.SetActive(objGaugeOver, isOver);
        list.Add(value01);
        list.Add(value02);
        list.Add(value03);

        // The list always has three entries, so arrGauge may hold at most three gauges, set in
        // order.
        for (int i = 0; i < arrGauge.Length; i++)
        {
            arrGauge[i].Set(list[i]);
        }
    }


    private void OnTotalValueTabButton()
    {
    }

    private void OnDetailTabButton()
    {
    }
}
