/*
 * Scene display option for this minigame, built from a panel option and carrying an isAllNewScene
 * flag.
 */
using UnityEngine;

public class GMFlappySceneDisplayOption : MiniGameSceneDisplayOption
{
	public bool isAllNewScene;
	public GMFlappySceneDisplayOption(PanelDisplayOption panelDispOpt) : base(panelDispOpt) { }
}
