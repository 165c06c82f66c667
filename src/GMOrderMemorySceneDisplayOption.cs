/// <summary>
/// Scene option built from a panel option, adding an isAllNewScene flag.
/// </summary>
public class GMOrderMemorySceneDisplayOption : MiniGameSceneDisplayOption {
	public bool  isAllNewScene;

	public GMOrderMemorySceneDisplayOption( PanelDisplayOption panelDispOpt ) : base( panelDispOpt ) {
	}
}
