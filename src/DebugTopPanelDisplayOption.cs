/*
 * Panel option naming PANEL_ID.DEBUG, the debug page's first panel.
 */
using static DEFINE_APP;
using UnityEngine;
using UnityEngine.UI;

public class DebugTopPanelDisplayOption : PanelDisplayOption
{
    public override PANEL_ID panelId
    {
        get
        {
            return PANEL_ID.DEBUG;
        }
    }
}
