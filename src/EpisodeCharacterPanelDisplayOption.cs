/// <summary>
/// Panel display option that only names its panel, EPISODE_CHARACTER; both constructors add nothing
/// to the base class.
/// </summary>
public class EpisodeCharacterPanelDisplayOption : PanelDisplayOption
{
    public EpisodeCharacterPanelDisplayOption()
    {
    }

    public EpisodeCharacterPanelDisplayOption(AppData param) : base(param)
    {
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_CHARACTER; } }
}
