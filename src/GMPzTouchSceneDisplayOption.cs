/*
 * Scene options for the puzzle-touch minigame, built around the panel option handed to the base.
 */
using UnityEngine;

public class GMPzTouchSceneDisplayOption : MiniGameSceneDisplayOption
{           
    public bool isAllNewScene = false;

    public GMPzTouchSceneDisplayOption(PanelDisplayOption panelDispOpt)
        : base(panelDispOpt)
    {
    }
}
