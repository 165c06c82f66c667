/*
 * Carries the card being replaced and the card replacing it into the deck card change confirmation
 * modal; both are fixed when the option is constructed.
 */
using UnityEngine;

public class DeckCardChangeConfirmModalDisplayOption : ModalDisplayOption
{
    public UserCardData preUserCardData { get; private set; }
    public UserCardData postUserCardData { get; private set; }
    public DeckCardChangeConfirmModalDisplayOption(string prefabPath, UserCardData preUserCardData, UserCardData postUserCardData) : base(prefabPath)
    {
        this.preUserCardData = preUserCardData;
        this.postUserCardData = postUserCardData;
    }
}
