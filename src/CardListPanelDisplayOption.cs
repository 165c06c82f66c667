/*
 * Options that open the card list panel in one of three entry modes: browsing from the top page,
 * picking a card for a deck slot, or picking a profile card. The starting filter, sort and order
 * are read from Cache.kvsLocal when each instance is created, and a list of card IDs taken out of
 * the deck builds up across edits.
 */
using System.Collections.Generic;

public class CardListPanelDisplayOption : PanelDisplayOption
{
	public enum ENTRY_TYPE
	{
		TOP,
		DECK,
        PROFILE,
	}

	/// <summary>
	/// Unique IDs of cards taken out of deck slots; the controller sends this list with the deck
	/// edits it makes through SetApiData.
	/// </summary>
	public List<long> removeCardIds = new List<long>();

	/// <summary>
	/// Read once per instance and cast straight to the enums, so the stored integers must match
	/// enum values.
	/// </summary>
	CARD_FILTER_TYPE _initFilter = (CARD_FILTER_TYPE)Cache.kvsLocal.CardFilter;
	CARD_SORT_TYPE _initMainSort = (CARD_SORT_TYPE)Cache.kvsLocal.CardSort;
	CARD_ORDER _initOrder = (CARD_ORDER)Cache.kvsLocal.CardOrder;

	public CardListPanelDisplayOption(ENTRY_TYPE entryType)
	{
		this.entryType = entryType;
	}
    public CardListPanelDisplayOption(ENTRY_TYPE entryType, UserCardData userCardData, CardListContext context)
    {
        this.entryType = entryType;
        this.context = context;
        this.userCardData = userCardData;
    }
    public CardListPanelDisplayOption(ENTRY_TYPE entryType, UserDeckDataBase userDeckData, int tapSlotNo)
	{
		this.entryType = entryType;
		this.tapSlotNo = tapSlotNo;
		this.userDeckData = userDeckData;
		// The slot's current card, which may be null for an empty slot; tapSlotNo must be a key of
		// slotDic, or the lookup throws.
		this.userCardData = this.userDeckData.slotDic[this.tapSlotNo];
	}
	public CardListPanelDisplayOption(AppData param) : base(param) { }

	public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CARD_LIST; } }

	public ENTRY_TYPE entryType { get; private set; }

	public CARD_FILTER_TYPE initFilter { get { return _initFilter; } private set { _initFilter = value; } }
	public CARD_SORT_TYPE initMainSort { get { return _initMainSort; } private set { _initMainSort = value; } }
	public CARD_ORDER initOrder { get { return _initOrder; } private set { _initOrder = value; } }

    public UserCardData userCardData { get; private set; }
    public UserDeckDataBase userDeckData { get; private set; }
	public int tapSlotNo { get; private set; }

	public CardListContext context { get; private set; }

	public void SetSortLogic(CARD_FILTER_TYPE filter, CARD_SORT_TYPE sort, CARD_ORDER order)
	{
		initFilter = filter;
		initMainSort = sort;
		initOrder = order;
    }

    public void AddRemoveCardIds(long cardUniqueId)
    {
        if (removeCardIds == null) { return; }
        removeCardIds.Add(cardUniqueId);
    }
}
