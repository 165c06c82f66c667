/*
 * Solitaire scene display option that adds only a public isAllNewScene flag to its base.
 */
using UnityEngine;

public class GMSolitaireSceneDisplayOption : MiniGameSceneDisplayOption
{
    public bool isAllNewScene;

    public GMSolitaireSceneDisplayOption(PanelDisplayOption panelDispOpt) : base(panelDispOpt)
    {

    }
}
