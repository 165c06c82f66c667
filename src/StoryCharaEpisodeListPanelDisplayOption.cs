/// <summary>
/// Carries the character id, the starting episode tab and the character panel view info into the
/// character episode list panel, reported as EPISODE_CHARACTER_LIST. Only the three-argument
/// constructor sets them; the others leave their default values.
/// </summary>
public class StoryCharaEpisodeListPanelDisplayOption : PanelDisplayOption
{
    public StoryCharaEpisodeListPanelDisplayOption()
    {
    }

    public StoryCharaEpisodeListPanelDisplayOption(AppData param) : base(param)
    {
    }

    /// <summary>
    /// When omitted, the tab defaults to TRUST and the view info to null.
    /// </summary>
    public StoryCharaEpisodeListPanelDisplayOption(int selectedCharaId, DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE episodeType = DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.TRUST, CharaPanelViewInfo prepCharaPanelViewInfo = null)
    {
        this.prepCharaPanelViewInfo = prepCharaPanelViewInfo;
        this.selectedCharaId = selectedCharaId;
        this.episodeType = episodeType;
    }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.EPISODE_CHARACTER_LIST; } }

    public int selectedCharaId { get; private set; }

    public DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE episodeType { get; private set; }

    public CharaPanelViewInfo prepCharaPanelViewInfo { get; private set; }
}
