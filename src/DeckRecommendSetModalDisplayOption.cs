/*
 * Holds the card sort type handed to the recommended deck modal; SetCardSortType lets the holder
 * replace it after construction.
 */
using UnityEngine;

public class DeckRecommendSetModalDisplayOption : ModalDisplayOption
{
    public CARD_SORT_TYPE cardSortType { get; private set; }

    public DeckRecommendSetModalDisplayOption(string prefabPath, CARD_SORT_TYPE cardSortType) : base(prefabPath)
    {
        this.cardSortType = cardSortType;
    }

    public void SetCardSortType(CARD_SORT_TYPE cardSortType)
    {
        this.cardSortType = cardSortType;
    }
}
