/*
 * Describes the debug template page: PAGE_ID.DEBUG_TEMPLATE, opening on
 * DebugTemplateTopPanelDisplayOption.
 */
using static DEFINE_APP;

public class DebugTemplatePageDisplayOption : PageDisplayOption
{
    // #################################################### Constructor

    public DebugTemplatePageDisplayOption()
    {
    }

    /// <summary>
    /// Builds the same way as the parameterless constructor; appData is not kept.
    /// </summary>
    public DebugTemplatePageDisplayOption( AppData appData )
    {
    }

    // #################################################### Property

    public override PAGE_ID pageId
    {
        get
        {
            return PAGE_ID.DEBUG_TEMPLATE;
        }
    }

    public override PanelDisplayOption firstPnlDispOpt
    {
        get
        {
            // A new panel option is made on every read.
            return new DebugTemplateTopPanelDisplayOption();
        }
    }
}
