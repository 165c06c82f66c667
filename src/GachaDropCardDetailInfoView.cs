/*
 * Fills one row of the drop list with a card's attribute icon and name. It exposes its
 * LayoutElement so the parent section can sum the row heights.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ排出カード情報の表示コンテンツ
/// </summary>
public class GachaDropCardDetailInfoView : PrefabBehaviour
{
    //==============================
    // インスペクターの設定

    [SerializeField]
    SpriteAtlasUV sprAttributeIcon;
    [SerializeField]
    Text txtCardName;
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
    /// <param name="index">インデックス</param>
    /// <param name="info">表示情報</param>
    public void Init(int index, GachaDropCardDetailInfo info)
    {
        // The attribute enum's member name is lowercased into the sprite name, so a member named
        // ABC selects "icon_abc_textlong".
        string attribute = ((DEFINE_APP.COMMON.ATTRIBUTE)info.mstCardData.attribute).ToString().ToLower();
        UtilComponent.SetSpriteAtlasUV(sprAttributeIcon, string.Format("icon_{0}_textlong", attribute));
        UtilComponent.SetLabel(txtCardName, info.mstCardData.name);
    }
}
