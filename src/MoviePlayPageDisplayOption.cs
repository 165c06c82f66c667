/// <summary>
/// Movie play page display option.
/// </summary>
public class MoviePlayPageDisplayOption : PageDisplayOption
{
    public override DEFINE_APP.PAGE_ID pageId {
        get { return DEFINE_APP.PAGE_ID.MOVIE_PLAY; }
    }

    public override PanelDisplayOption firstPnlDispOpt {
        // A new panel option is made on every read, each taking the main movie file names.
        get { return new MoviePlayTopPanelDisplayOption(); }
    }
}
