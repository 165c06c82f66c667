/*
 * Describes the main scene by its scene name and prefab path, and by the page option to open,
 * which defaults to a prepare page.
 */
using UnityEngine;

// メインシーンのオプション
public class MainSceneDisplayOption : SceneDisplayOption
{
    #region Constructors

    public MainSceneDisplayOption(PageDisplayOption pageDispOpt = null)
        : base(pageDispOpt)
    {
        // A null argument reaches the base constructor first and is replaced here.
        if (pageDispOpt == null) this.pageDispOpt = new PreparePageDisplayOption();
    }

    #endregion // Constructors

    #region Properties

    public override string loadSceneName
    {
        get { return "SceneMain"; }
    }

    public override string prefabPath
    {
        get { return "Prefabs/Scenes/Scene_ugui"; }
    }

    #endregion // Properties
}
