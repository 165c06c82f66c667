/*
 * Defines the transfer page: its page id is TRANSFER, and its first panel is a new
 * TransferTopPanelDisplayOption with the panel id TRANSFER_TOP.
 */
using UnityEngine;

public class TransferPageDisplayOption : PageDisplayOption
{
	public TransferPageDisplayOption()				{ }
	/// <summary>
	/// The AppData argument is ignored here, whereas the panel option below forwards it to its
	/// base.
	/// </summary>
	public TransferPageDisplayOption(AppData appData)	{ }

	public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.TRANSFER; } }
	public override PanelDisplayOption firstPnlDispOpt { get { return new TransferTopPanelDisplayOption(); } }
}

public class TransferTopPanelDisplayOption : PanelDisplayOption
{
	public TransferTopPanelDisplayOption() { }
	public TransferTopPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.TRANSFER_TOP; } }
}
