/// <summary>
/// Prepare panel top display option.
/// </summary>
public class PreparePanelTopDisplayOption : PanelLocalDisplayOption
{
	public override DEFINE_APP.PANEL_ID panelId 
	{
		get 
		{
			// Panel ID for the prepare top panel.
			return DEFINE_APP.PANEL_ID.PREPARE_TOP;
		}
	}

	/// <summary>
	/// 初期読み込みを キャラ画面で行うために、　ロードのノーマルを読み込まない
	/// </summary>
	/// <value>The type of the base loader.</value>
	public override DEFINE_APP.ACCESS.LOADER_TYPE baseLoaderType 
	{
		get 
		{
			// The grey loading type is used so the normal loader does not appear while character
			// data loads.
			return DEFINE_APP.ACCESS.LOADER_TYPE.LOADING_GLAY;
		}
	}
}
