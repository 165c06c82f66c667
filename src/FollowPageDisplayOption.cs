/*
 * Describes the follow page and opens it on a follow top panel option. The AppData constructor
 * ignores its argument.
 */
using UnityEngine;

public class FollowPageDisplayOption : PageDisplayOption 
{
    public FollowPageDisplayOption()
    {

    }

    public FollowPageDisplayOption(AppData appData)
    {

    }

    public override DEFINE_APP.PAGE_ID pageId
    {
        get
        {
            return DEFINE_APP.PAGE_ID.FOLLOW;
        }
    }

    public override PanelDisplayOption firstPnlDispOpt
    {
        get
        {
            // A new panel option is created on every read.
            return new FollowTopPanelDisplayOption();
        }
    }
}
