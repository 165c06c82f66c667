/*
 * Panel option for the debug template top panel, identified by PANEL_ID.DEBUG_TEMPLATE.
 */
using static DEFINE_APP;
using UnityEngine;

public class DebugTemplateTopPanelDisplayOption : PanelDisplayOption
{
    // #################################################### Constructor

    public DebugTemplateTopPanelDisplayOption(): base()
    {
    }

    /// <summary>
    /// Passes param to the base constructor; the parameterless form uses the base defaults.
    /// </summary>
    public DebugTemplateTopPanelDisplayOption( AppData param ): base(param)
    {
    }

    // #################################################### Property

    public override PANEL_ID panelId
    {
        get
        {
            return PANEL_ID.DEBUG_TEMPLATE;
        }
    }
}
