/*
 * Display option for the event base panel. It is built either from a room context or from a
 * parameter map whose optional event_id sets eventId.
 */
using UnityEngine;

public class EventBasePanelDisplayOption : PanelDisplayOption
{
    public RoomContext context { get; private set; }

    public int eventId { get; private set; }

    public EventBasePanelDisplayOption(RoomContext context)
    {
        this.context = context;
    }

    public EventBasePanelDisplayOption(AppData param) : base(param)
    {
        // Without event_id, eventId keeps its default of zero.
        if (param.ContainsKey("event_id"))
        {
            this.eventId = (int)param["event_id"];
        }
    }

    public override DEFINE_APP.PANEL_ID panelId
    {
        get
        {
            return DEFINE_APP.PANEL_ID.EVENT_BASE;
        }
    }
}
