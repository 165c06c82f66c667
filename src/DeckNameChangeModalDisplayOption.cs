/*
 * Carries a deck name into the name change modal; SetDeckName lets the holder replace it after
 * construction.
 */
using UnityEngine;

public class DeckNameChangeModalDisplayOption : ModalDisplayOption
{
    public string deckName { get; private set; }
    public DeckNameChangeModalDisplayOption(string prefabPath, string deckName) : base(prefabPath)
    {
        this.deckName = deckName;
    }

    public void SetDeckName(string deckName)
    {
        this.deckName = deckName;
    }
}
