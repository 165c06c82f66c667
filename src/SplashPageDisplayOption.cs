/*
 * Describes the splash page: id SPLASH, first panel a new splash top panel option.
 */
using UnityEngine;

public class SplashPageDisplayOption : PageDisplayOption 
{
	public override DEFINE_APP.PAGE_ID pageId {
		get {
			return DEFINE_APP.PAGE_ID.SPLASH;
		}
	}

	public override PanelDisplayOption firstPnlDispOpt {
		get {
			return new SplashTopPanelDisplayOption ();
		}
	}
}
