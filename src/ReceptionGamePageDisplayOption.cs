/// <summary>
/// リセプションのミニゲームページの表示オプション
/// </summary>
public class ReceptionGamePageDisplayOption : PageDisplayOption
{
    public ReceptionGamePageDisplayOption(ReceptionContext context,bool isComeback = false)
    {
        this.context = context;
        this.isComeback = isComeback;
        
    }

    public ReceptionGamePageDisplayOption(AppData appData)
    {
        // Saved break data, read as the resume from Home reads it: the context carries the
        // mini-game of its common part, and the page opens as a comeback.
        this.context = new ReceptionContext();
        this.context.minigameId = (DEFINE_APP.PANEL_ID)(int)appData["common"]["minigame_id"];
        this.isComeback = true;
    }

    /// <summary>
    /// リセプションの文脈
    /// </summary>
    public ReceptionContext context { get; private set; }
    public bool isComeback { get; private set; }
    public override DEFINE_APP.PAGE_ID pageId
    {
        get
        {
            return DEFINE_APP.PAGE_ID.RECEPTION_GAME;
        }
    }

    public override PanelDisplayOption firstPnlDispOpt
    {
        get
        {
            // A new panel option is built on each access, with the comeback flag passed through so
            // the panel skips the start API.
            return new ReceptionGameMainPanelDisplayOption(this.context, isComeback);
            
        }
    }
}
