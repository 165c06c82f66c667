/// <summary>
/// Carries the event id to the event episode list panel, reported as EPISODE_EVENT_LIST; only the
/// int constructor sets it, the others leave 0.
/// </summary>
public class StoryEventEpisodeListPanelDispayOption : PanelDisplayOption
{
    public StoryEventEpisodeListPanelDispayOption()
    {
    }

    public StoryEventEpisodeListPanelDispayOption(AppData param) : base(param)
    {
    }

    public StoryEventEpisodeListPanelDispayOption(int eventId)
    {
        this.eventId = eventId;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_EVENT_LIST; } }
    public int eventId { get; private set; }
}
