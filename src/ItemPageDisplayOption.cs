/*
 * Defines the item page: its page id is ITEM and its first panel is a new
 * ItemTopPanelDisplayOption. Neither constructor reads any argument.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム選択セッティング
/// **/
public class ItemPageDisplayOption : PageDisplayOption
{
    /// <summary>
    /// ページのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.ITEM; } }

    /// <summary>
    /// 最初に表示するパネル.
    /// </summary>
    public override PanelDisplayOption firstPnlDispOpt { get { return new ItemTopPanelDisplayOption(); } }

    public ItemPageDisplayOption()
    {
    }
    public ItemPageDisplayOption(AppData appData)
    {
    }
}
