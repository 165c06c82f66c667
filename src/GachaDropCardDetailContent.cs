/*
 * Builds one rarity section of the gacha drop list. Init writes the rarity and rate heading,
 * creates one DropCardDetailInfoView per card under trParent, and sums their preferred heights. It
 * then sizes both the layout element and the frame from GetPreferredHeight. The sum is kept in a
 * field, so GetPreferredHeight is only accurate after Init has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ排出カードレアリティの枠中身のコンテンツ
/// </summary>
public class GachaDropCardDetailContent : PrefabBehaviour
{
    //==============================
    // インスペクターの設定

    [SerializeField]
    Text txtRarity;
    [SerializeField]
    Transform trParent;
    [SerializeField]
    LayoutElement layoutElement;
    [SerializeField]
    RectTransform trTitle;
    [SerializeField]
    RectTransform trFrame;
    [SerializeField]
    VerticalLayoutGroup trCardListVLG;

    //==============================
    // 変数

    const float ADD_FRAME_VALUE = 35f;

    /// <summary>
    /// 詳細リストの合計preferredHeight
    /// </summary>
    private float preferredHeightDataView = 0f;

	//==============================
	// Monobehaviour

	//==============================
	// 変数

    
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="ratio">提供割合</param>
    /// <param name="rarity">レアリティ名</param>
    /// <param name="detailList">中身リスト</param>
    public void Init(string ratio, DEFINE_APP.CARD.RARITY rarity, List<GachaDropCardDetailInfo> detailList)
    {
        // レアリティ設定
        UtilComponent.SetLabel(txtRarity, string.Format("★{0} （提供割合　{1}%）", ((int)rarity).ToString(), ratio));

        // 中身カード設定
        for (int i = 0; i < detailList.Count; ++i)
        {
            GachaDropCardDetailInfo info = detailList[i];
            // 生成
            GachaDropCardDetailInfoView detailView = PrefabBehaviour.Load<GachaDropCardDetailInfoView>("Prefabs/Parts/Gacha/DropCardDetailInfoView", trParent);
            // 初期化
            detailView.Init(i, info);
            // Each row's preferred height is added to the running total, which is never reset, so
            // a second Init call adds to the first.
            detailView.Show();

            // リスト合計値の高さを算出
            preferredHeightDataView += detailView.layoutElement.preferredHeight;
        }

        // 枠の高さ
        layoutElement.preferredHeight = GetPreferredHeight();
        // 実際のサイズも変更する
        trFrame.sizeDelta = new Vector2(trFrame.sizeDelta.x, GetPreferredHeight());
    }

    /// <summary>
    /// 枠の高さ
    /// </summary>
    /// <returns></returns>
    public float GetPreferredHeight()
    {
        // Height is rows + title + gaps + padding + ADD_FRAME_VALUE. For example, 3 rows of 40, a
        // title of 50, spacing 10 and padding 5 and 5 give 120 + 50 + 20 + 10 + 35 = 235. The gap
        // count uses trParent.childCount, so every child of trParent counts, not only the rows
        // made in Init.
        float preferredHeight = 0f;

        // 中身のデータビュー高さ
        preferredHeight += preferredHeightDataView;
        // タイトルの高さ
        preferredHeight += trTitle.sizeDelta.y;
        // 中身の隙間 * 数
        preferredHeight += trCardListVLG.spacing * (trParent.childCount - 1);
        // 中身の隙間余り
        preferredHeight += trCardListVLG.padding.top + trCardListVLG.padding.bottom;
        // 枠と数値の調整で加算する値
        preferredHeight += ADD_FRAME_VALUE;

        return preferredHeight;
    }
}
