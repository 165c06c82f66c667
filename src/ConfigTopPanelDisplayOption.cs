/*
 * Identifies the config top panel by MENU_CONFIG_TOP; the AppData constructor hands its argument
 * to the base.
 */
using UnityEngine;

public class ConfigTopPanelDisplayOption : PanelDisplayOption 
{
	public ConfigTopPanelDisplayOption ()
	{
	}

	public ConfigTopPanelDisplayOption (AppData param) : base (param) 
	{
	}

	public override DEFINE_APP.PANEL_ID panelId {
		get {
			return DEFINE_APP.PANEL_ID.MENU_CONFIG_TOP;
		}
	}
}
