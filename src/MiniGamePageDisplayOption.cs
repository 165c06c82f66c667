/// <summary>
/// Option for the minigame page that opens with whichever panel option was passed to its
/// constructor.
/// </summary>
public class MiniGamePageDisplayOption : PageDisplayOption
{
    private PanelDisplayOption _firstPnlDispOpt;

    public MiniGamePageDisplayOption(PanelDisplayOption firstPnlDispOpt)
    {
        _firstPnlDispOpt = firstPnlDispOpt;
    }

    public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.MINIGAME; } }
    public override PanelDisplayOption firstPnlDispOpt { get { return _firstPnlDispOpt; } }
}
