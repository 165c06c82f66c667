/*
 * Scene option for the startup scene: without arguments it opens on the splash page, otherwise on
 * the given page, and it requests no asset bundles.
 */
using System.Collections.Generic;

public class StartupSceneDisplayOption : SceneDisplayOption
{
    public StartupSceneDisplayOption() {
        pageDispOpt = new SplashPageDisplayOption();
    }

    public StartupSceneDisplayOption(PageDisplayOption pageDispOpt) : base(pageDispOpt) { }

    public override string loadSceneName { get {
            return "SceneStartup";
        } }

    public override string prefabPath { get {
            return "Prefabs/Scenes/Scene_ugui";
        } }

    public override List<string> needAssetBundlePath { get {
            // A new empty list is returned on each read.
            return new List<string>() {
            };
        } }

    protected override void InitPreLoad() { }
}
