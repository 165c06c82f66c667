/// <summary>
/// Movie play top panel display option.
/// </summary>
public class MoviePlayTopPanelDisplayOption : PanelDisplayOption
{
    public override DEFINE_APP.PANEL_ID panelId {
        get { return DEFINE_APP.PANEL_ID.MOVIE_PLAY_TOP; }
    }

    public override string bgmName {
        // Returns the name of BGM_ID.NONE as a string.
        get { return DEFINE_APP.BGM_ID.NONE.ToString(); }
    }

    public string[] moviePath { get; private set; }

    public MoviePlayTopPanelDisplayOption():base()
    {
        // The path array comes from a fixed file-name constant and cannot be changed afterwards,
        // since the setter is private.
        moviePath = DEFINE_APP.FILE.FILE_NAME.CRI_USM_MAIN;
    }
}
