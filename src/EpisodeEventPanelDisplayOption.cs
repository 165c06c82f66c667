/// <summary>
/// Panel display option that only names its panel, EPISODE_EVENT; both constructors just defer to
/// the base class.
/// </summary>
public class EpisodeEventPanelDisplayOption : PanelDisplayOption
{
    public EpisodeEventPanelDisplayOption()
    {
    }

    public EpisodeEventPanelDisplayOption(AppData param) : base(param)
    {
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_EVENT; } }
}
