/*
 * Names the menu top panel for navigation by returning the MENU_TOP panel id.
 */
using UnityEngine;

public class MenuTopPanelDisplayOption : PanelDisplayOption
{
	// コンストラクタ
	public MenuTopPanelDisplayOption() : base() { }
	public MenuTopPanelDisplayOption(AppData param) : base(param) { }

	// パネル番号
	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MENU_TOP; } }
}
