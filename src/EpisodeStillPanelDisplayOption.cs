/// <summary>
/// Panel display option that only names its panel, EPISODE_STILL; both constructors just defer to
/// the base class.
/// </summary>
public class EpisodeStillPanelDisplayOption : PanelDisplayOption
{
    public EpisodeStillPanelDisplayOption()
    {
    }

    public EpisodeStillPanelDisplayOption(AppData param) : base(param)
    {
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_STILL; } }
}
