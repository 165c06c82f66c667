/*
 * Fixes the support top panel's display settings: its panel id, the default background, a simple
 * header and no tutorial check.
 */
using UnityEngine;

public class SupportTopPanelDisplayOption : PanelLocalDisplayOption
{
	public SupportTopPanelDisplayOption() { }
	/// <summary>
	/// Forwards the AppData to the base option unchanged.
	/// </summary>
	public SupportTopPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.MENU_SUPPORT_TOP; } }
	public override DEFINE_APP.BG_TYPE bgType 		{ get { return DEFINE_APP.BG_TYPE.DEFAULT; } }
	public override headerTypeEnum headerType 		{ get { return headerTypeEnum.SIMPLE; } }
	public override bool isCheckTutorial 			{ get { return false; } }
}
