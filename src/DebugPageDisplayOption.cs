/*
 * Describes the debug page: PAGE_ID.DEBUG, opening on the debug top panel.
 */
using static DEFINE_APP;

public class DebugPageDisplayOption : PageDisplayOption
{


    public override PAGE_ID pageId
    {
        get
        {
            return PAGE_ID.DEBUG;
        }
    }

    // パネル設定
    public override PanelDisplayOption firstPnlDispOpt
    {
        get
        {
            // A new panel option is made on every read.
            return new DebugTopPanelDisplayOption();
        }
    }
}
