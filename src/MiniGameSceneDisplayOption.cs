/// <summary>
/// Gives the minigame scene its display settings: it loads the scene named SceneMiniGame with the
/// prefab at Prefabs/Scenes/Scene_ugui. The panel-option constructor wraps its argument in a
/// MiniGamePageDisplayOption.
/// </summary>
public class MiniGameSceneDisplayOption : SceneDisplayOption
{
    public MiniGameSceneDisplayOption(PageDisplayOption pageDispOpt) : base(pageDispOpt) { }
    public MiniGameSceneDisplayOption(PanelDisplayOption panelDispOpt)
    {
        this.pageDispOpt = new MiniGamePageDisplayOption(panelDispOpt);
    }

    public override string loadSceneName
    {
        get
        {
            return "SceneMiniGame";
        }
    }

    public override string prefabPath
    {
        get
        {
            return "Prefabs/Scenes/Scene_ugui";
        }
    }
}
