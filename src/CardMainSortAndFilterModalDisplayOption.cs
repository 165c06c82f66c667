/// <summary>
/// Carries the card sort and filter choices into a modal; the constructor sets both, and afterwards
/// they can be replaced only through the two setters, since the property setters are private.
/// </summary>
public class CardMainSortAndFilterModalDisplayOption : ModalDisplayOption {
    public CardMainSortAndFilterModalDisplayOption(string prefabPath, CARD_SORT_TYPE cardSortType, CARD_FILTER_TYPE cardFilterType) : base(prefabPath)
	{
		this.cardSortType = cardSortType;
		this.cardFilterType = cardFilterType;
	}

	public CARD_SORT_TYPE cardSortType { get; private set; }
	public CARD_FILTER_TYPE cardFilterType { get; private set; }

	public void SetCardSortType(CARD_SORT_TYPE cardSortType) {
		this.cardSortType = cardSortType;
	}

	public void SetCardFilterType(CARD_FILTER_TYPE cardFilterType) {
		this.cardFilterType = cardFilterType;
	}
}
