/// <summary>
/// Describes the episode page; its first panel is a new story top panel set to the MAIN episode
/// type on each read.
/// </summary>
public class StoryPageDisplayOption : PageDisplayOption
{
    public StoryPageDisplayOption()
    {
    }

    public StoryPageDisplayOption(AppData appData)
    {
    }

    public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.EPISODE; } }
    public override PanelDisplayOption firstPnlDispOpt { get { return new StoryTopPanelDisplayOption(DEFINE_APP.EPISODE.TYPE.MAIN); } }
}
