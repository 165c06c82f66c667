/// <summary>
/// TITLE page display option.
/// </summary>
public class TitlePageDisplayOption : PageDisplayOption 
{

	public TitlePageDisplayOption ()
	{
		
	}
	
	public TitlePageDisplayOption (AppData appData)
	{
	}

	public override DEFINE_APP.PAGE_ID pageId 
	{
		get 
		{
			return DEFINE_APP.PAGE_ID.TITLE;
		}
	}

	/// <summary>
	/// Every read builds a new TitleTopPanelDisplayOption, so the title page always opens on its
	/// top panel with no shared instance.
	/// </summary>
	public override PanelDisplayOption firstPnlDispOpt {
		get {
			return new TitleTopPanelDisplayOption ();
		}
	}
}
