/*
 * Panel option that only supplies PANEL_ID.DEBUG_TWITTER_LINK as its panel id.
 */
using static DEFINE_APP;
using UnityEngine;
using UnityEngine.UI;

public class DebugTwitterLinkPanelDisplayOption : PanelDisplayOption
{
    public override PANEL_ID panelId
    {
        get
        {
            return PANEL_ID.DEBUG_TWITTER_LINK;
        }
    }
}
