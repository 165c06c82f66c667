/*
 * Shows one rarity's label and drop probability. The probability arrives as preformatted text and
 * only gets "%" appended, so "3.5" becomes "3.5%".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ排出カードレアリティ確率の表示コンテンツ
/// </summary>
public class GachaDropCardRarityProbability : PrefabBehaviour
{
    //==============================
    // インスペクターの設定

    [SerializeField]
    Text txtRarity;
    [SerializeField]
    Text txtProbability;
    [SerializeField]
    LayoutElement _layoutElement;

    public LayoutElement layoutElement { get { return _layoutElement; } }

    //==============================
    // 変数

    //==============================
    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(DEFINE_APP.CARD.RARITY rarity, string probability)
    {
        // The rarity label is the enum member name as ToString gives it, not a numeric value.
        UtilComponent.SetLabel(txtRarity, rarity.ToString());
        UtilComponent.SetLabel(txtProbability, string.Format("{0}%", probability));
    }
}
