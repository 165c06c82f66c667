/*
 * Display option that routes to the follow top panel. Neither constructor adds anything beyond the
 * base option.
 */
using UnityEngine;

public class FollowTopPanelDisplayOption : PanelDisplayOption 
{
    public FollowTopPanelDisplayOption()
    {
        
    }

    public FollowTopPanelDisplayOption(AppData param) : base(param)
    {

    }

    public override DEFINE_APP.PANEL_ID panelId
    {
        get
        {
            return DEFINE_APP.PANEL_ID.MENU_FOLLOW_TOP;
        }
    }
}
