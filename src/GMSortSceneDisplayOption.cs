/*
 * Scene option for the sort minigame; it passes a panel option to the base constructor and adds a
 * public isAllNewScene flag.
 */
using UnityEngine;

public class GMSortSceneDisplayOption : MiniGameSceneDisplayOption
{
    public bool isAllNewScene;

    public GMSortSceneDisplayOption(PanelDisplayOption panelDispOpt)
        : base(panelDispOpt)
    {
    }
}
