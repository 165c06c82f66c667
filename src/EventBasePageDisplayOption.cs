/// <summary>
/// Event page entry (from the room's event banner, or by page id). Its first panel is the event
/// base panel, given the room's context or the page's parameters.
/// </summary>
public class EventBasePageDisplayOption : PageDisplayOption
{
	private RoomContext context;
	private AppData param;

	public EventBasePageDisplayOption(RoomContext context)
	{
		this.context = context;
	}

	public EventBasePageDisplayOption(AppData param)
	{
		this.param = param;
	}

	public override DEFINE_APP.PAGE_ID pageId => DEFINE_APP.PAGE_ID.EVENT_BASE;

	public override PanelDisplayOption firstPnlDispOpt
	{
		get
		{
			return (param != null) ? new EventBasePanelDisplayOption(param) : new EventBasePanelDisplayOption(context);
		}
	}
}
