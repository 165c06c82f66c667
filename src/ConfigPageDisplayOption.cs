/*
 * Describes the config page: page id CONFIG, and every firstPnlDispOpt read builds a fresh config
 * top panel option.
 */
using UnityEngine;

public class ConfigPageDisplayOption : PageDisplayOption 
{
	public ConfigPageDisplayOption ()
	{
	}

	public ConfigPageDisplayOption (AppData appData)
	{
	}
	
	public override DEFINE_APP.PAGE_ID pageId {
		get {
			return DEFINE_APP.PAGE_ID.CONFIG;
		}
	}
	
	public override PanelDisplayOption firstPnlDispOpt {
		get {
			return new ConfigTopPanelDisplayOption();
		}
	}
}
