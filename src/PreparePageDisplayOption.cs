/*
 * Describes the prepare page: page id PREPARE, and each firstPnlDispOpt read creates a new prepare
 * top panel option.
 */
using UnityEngine;
/// <summary>
/// Prepare page display options.画面を準備する場合に利用
/// </summary>
public class PreparePageDisplayOption : PageDisplayOption 
{
	public override DEFINE_APP.PAGE_ID pageId {
		get {
			return DEFINE_APP.PAGE_ID.PREPARE;
		}
	}

	public override PanelDisplayOption firstPnlDispOpt {
		get {
			return new PreparePanelTopDisplayOption ();
		}
	}
}
