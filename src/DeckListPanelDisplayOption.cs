/// <summary>
/// Options that open the deck list panel for a deck type and deck number, which default to
/// ROOM_DECK and 1. When built from AppData, it reads the integers under "deck_type" and "deck_no"
/// if those keys exist and otherwise keeps the defaults.
/// </summary>
public class DeckListPanelDisplayOption : PanelDisplayOption
{
    public DEFINE_APP.CARD.DECK_TYPE deckType = DEFINE_APP.CARD.DECK_TYPE.ROOM_DECK;
    int _deckNo = 1;

	public DeckListPanelDisplayOption(DEFINE_APP.CARD.DECK_TYPE deckType = DEFINE_APP.CARD.DECK_TYPE.ROOM_DECK, int deckNo = 1)
	{
        this.deckType = deckType;
        this.deckNo = deckNo;
    }
	public DeckListPanelDisplayOption(AppData param) : base(param)
	{
        if (param.ContainsKey("deck_type"))
        {
            deckType = (DEFINE_APP.CARD.DECK_TYPE)(int)param["deck_type"];
        }

        if (param.ContainsKey("deck_no"))
        {
            deckNo = (int)param["deck_no"];
        }
    }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.DECK_LIST; } }

    public int deckNo { get { return _deckNo; } private set { _deckNo = value; } }
}
