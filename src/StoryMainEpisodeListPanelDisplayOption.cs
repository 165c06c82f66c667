/// <summary>
/// Carries the part and chapter ids to the main episode list panel, reported as EPISODE_LIST, taken
/// from either two ints or AppData.
/// </summary>
public class StoryMainEpisodeListPanelDisplayOption : PanelDisplayOption
{
    public StoryMainEpisodeListPanelDisplayOption()
    {
    }

    public StoryMainEpisodeListPanelDisplayOption(AppData param) : base(param)
    {
        // Each key is read only if present, so a missing key leaves its id at 0; a present value
        // must be a boxed int.
        if (param.ContainsKey("part_id"))
        {
            partId = (int)param["part_id"];
        }

        if (param.ContainsKey("chapter_id"))
        {
            chapterId = (int)param["chapter_id"];
        }
    }

    public StoryMainEpisodeListPanelDisplayOption(int partId, int chapterId)
    {
        this.partId = partId;
        this.chapterId = chapterId;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_LIST; } }
    public int partId { get; private set; }
    public int chapterId { get; private set; }
}
