/// <summary>
/// Options for the story top panel: the episode type to show, MAIN by default, and a public
/// preIndex that the AppData constructor leaves at 0.
/// </summary>
public class StoryTopPanelDisplayOption : PanelDisplayOption
{
    public int preIndex;
    public DEFINE_APP.EPISODE.TYPE episodeType = DEFINE_APP.EPISODE.TYPE.MAIN;
    public StoryTopPanelDisplayOption(DEFINE_APP.EPISODE.TYPE episodeType = DEFINE_APP.EPISODE.TYPE.MAIN)
    {
        this.episodeType = episodeType;
    }
    public StoryTopPanelDisplayOption(AppData param) : base(param)
    {
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_TOP; } }
}
