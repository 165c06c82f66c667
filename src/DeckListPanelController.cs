using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デッキ一覧パネル. Shows the deck its option names, one button a slot; a slot opens the card list
/// to change that slot's card.
/// </summary>
public class DeckListPanelController : PanelController
{
	[SerializeField]
	ButtonComponent[] btnSlots = null;

	[SerializeField]
	Text[] txtSlots = null;

	UserDeckDataBase userDeckData = null;

	public override void Start()
	{
		for (int i = 0; i < btnSlots.Length; i++)
		{
			btnSlots[i].BtnInit(i + 1, OnSlotButton);
		}
		base.Start();
	}

	protected override void ViewActionInstantiate()
	{
		DeckListPanelDisplayOption displayOption = GetOption<DeckListPanelDisplayOption>();

		// An edit replaces the cached deck, so it is read again on every appearance.
		if (displayOption.deckType == DEFINE_APP.CARD.DECK_TYPE.ROOM_DECK)
		{
			userDeckData = Cache.user.userRoomDeck[displayOption.deckNo];
		}
		else
		{
			userDeckData = Cache.user.userDeck[displayOption.deckNo];
		}

		foreach (var slot in userDeckData.slotDic)
		{
			UtilComponent.SetLabel(txtSlots[slot.Key - 1], slot.Value == null ? string.Empty : slot.Value.mstCardData.name);
		}

		base.ViewActionInstantiate();
	}

	void OnSlotButton(object slotNo)
	{
		NextPanel(new CardListPanelDisplayOption(CardListPanelDisplayOption.ENTRY_TYPE.DECK, userDeckData, (int)slotNo));
	}
}
