/*
 * Describes the option page: its page id, and the option top panel as its first panel.
 */
using UnityEngine;

public class OptionPageDisplayOption : PageDisplayOption
{
	// コンストラクタ
	public OptionPageDisplayOption() : base() { }

	public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.OPTION; } }
	/// <summary>
	/// Each read returns a new panel option.
	/// </summary>
	public override PanelDisplayOption firstPnlDispOpt { get { return new OptionTopPanelDisplayOption(); } }
}
