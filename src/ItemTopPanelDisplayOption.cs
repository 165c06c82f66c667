/*
 * Names the item top panel for navigation by returning the MENU_ITEM_TOP panel id.
 */
using UnityEngine;

public class ItemTopPanelDisplayOption : PanelDisplayOption
{
    // コンストラクタ
    public ItemTopPanelDisplayOption() : base() { }
    public ItemTopPanelDisplayOption(AppData param) : base(param) { }

    // パネル番号
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MENU_ITEM_TOP; } }
}
