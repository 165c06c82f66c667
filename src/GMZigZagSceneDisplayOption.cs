/// <summary>
/// Scene option built from a panel display option, adding a public isAllNewScene flag.
/// </summary>
public class GMZigZagSceneDisplayOption : MiniGameSceneDisplayOption {

  public bool isAllNewScene;

  public GMZigZagSceneDisplayOption( PanelDisplayOption panelDispOpt ) : base( panelDispOpt ) { }

}
