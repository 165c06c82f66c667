/// <summary>
/// Title top display option.
/// </summary>
public class TitleTopPanelDisplayOption : PanelLocalDisplayOption
{
	public TitleTopPanelDisplayOption ()
	{
	}

	public TitleTopPanelDisplayOption (AppData param) : base (param) 
	{
	}

	public override DEFINE_APP.PANEL_ID panelId 
	{
		get 
		{
			// Panel ID and BGM cue for the title top panel.
			return DEFINE_APP.PANEL_ID.TITLE_TOP;
		}
	}

	/// <value>The bgm name.</value>
	public override string bgmName 
	{
		get 
		{
			return "bgm_0022";
		}
	}
}
