/// <summary>
/// Panel display option that only names its panel, EPISODE_CHAPTER; both constructors just defer to
/// the base class.
/// </summary>
public class EpisodeChapterPanelDisplayOption : PanelDisplayOption
{
    public EpisodeChapterPanelDisplayOption()
    {
    }

    public EpisodeChapterPanelDisplayOption(AppData param) : base(param)
    {
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_CHAPTER; } }
}
