/*
 * Describes the gacha page. Its first panel is a gacha top panel option, newly created on each
 * access.
 */
using UnityEngine;

public class GachaPageDisplayOption : PageDisplayOption 
{
    public GachaPageDisplayOption()
    {

    }

    public override DEFINE_APP.PAGE_ID pageId
    {
        get
        {
            return DEFINE_APP.PAGE_ID.GACHA;
        }
    }

    public override PanelDisplayOption firstPnlDispOpt
    {
        get
        {
            return new GachaTopPanelDisplayOption();
        }
    }
}
