/*
 * Lets the player choose one card filter (all, sweet, bitter, fresh) and one card sort order
 * through paired buttons and toggles, and writes each choice straight into the modal's display
 * option. ViewActionInstantiate reads the current filter and sort type from that option and
 * switches on the matching toggles. The button handlers write through the same stored option, so
 * ViewActionInstantiate must run before any button is pressed. Each of the ten buttons maps to
 * exactly one toggle and one enum value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>	
/// カードメインソートと絞込みモーダル
/// </summary>
public class CardMainSortAndFilterModalController : ModalController
{

	[SerializeField] private ButtonComponent btnAll;
	[SerializeField] private ButtonComponent btnSweet;
	[SerializeField] private ButtonComponent btnBitter;
	[SerializeField] private ButtonComponent btnFresh;
	[SerializeField] private ButtonComponent btnRarity;
	[SerializeField] private ButtonComponent btnAttributeAllValue;
	[SerializeField] private ButtonComponent btnCharacter;
	[SerializeField] private ButtonComponent btnAttribute;
	[SerializeField] private ButtonComponent btnNew;
	[SerializeField] private ButtonComponent btnBoardOpenRate;
	[SerializeField] private Toggle toggleAll;
	[SerializeField] private Toggle toggleSweet;
	[SerializeField] private Toggle toggleBitter;
	[SerializeField] private Toggle toggleFresh;
	[SerializeField] private Toggle toggleRarity;
	[SerializeField] private Toggle toggleAttributeAllValue;
	[SerializeField] private Toggle toggleCharacter;
	[SerializeField] private Toggle toggleAttribute;
	[SerializeField] private Toggle toggleNew;
	[SerializeField] private Toggle toggleBoardOpenRate;

	/// <summary>
	/// Display option fetched in ViewActionInstantiate; every button handler writes filter and sort
	/// choices into this same object, so they rely on it already being assigned.
	/// </summary>
	private CardMainSortAndFilterModalDisplayOption displayOption;

	/// <summary>
	/// Each button is wired only when it is assigned, so a missing button is skipped rather than
	/// failing; base.Awake runs after all the wiring.
	/// </summary>
	public override void Awake()
	{
		if (btnAll != null)
		{
			btnAll.BtnInit(OnAllButton);
		}

		if (btnSweet != null)
		{
			btnSweet.BtnInit(OnSweetButton);
		}

		if (btnBitter != null)
		{
			btnBitter.BtnInit(OnBitterButton);
		}

		if (btnFresh != null)
		{
			btnFresh.BtnInit(OnFreshButton);
		}

		if (btnRarity != null)
		{
			btnRarity.BtnInit(OnRarityButton);
		}

		if (btnAttributeAllValue != null)
		{
			btnAttributeAllValue.BtnInit(OnAttributeAllValueButton);
		}

		if (btnCharacter != null)
		{
			btnCharacter.BtnInit(OnCharacterButton);
		}

		if (btnAttribute != null)
		{
			btnAttribute.BtnInit(OnAttributeButton);
		}

		if (btnNew != null)
		{
			btnNew.BtnInit(OnNewButton);
		}

		if (btnBoardOpenRate != null)
		{
			btnBoardOpenRate.BtnInit(OnBoardOpenRateButton);
		}

		base.Awake();
	}

	protected override void ViewActionInstantiate()
	{
		displayOption = GetOption<CardMainSortAndFilterModalDisplayOption>();

		if (toggleAll != null)
		{
			// Each filter toggle is set from an equality test, so at most one of the four comes
			// on; a filter type that matches none of them leaves all four off.
			toggleAll.isOn = displayOption.cardFilterType == CARD_FILTER_TYPE.ALL;
		}

		if (toggleBitter != null)
		{
			toggleBitter.isOn = displayOption.cardFilterType == CARD_FILTER_TYPE.BITTER;
		}

		if (toggleFresh != null)
		{
			toggleFresh.isOn = displayOption.cardFilterType == CARD_FILTER_TYPE.FRESH;
		}

		if (toggleSweet != null)
		{
			toggleSweet.isOn = displayOption.cardFilterType == CARD_FILTER_TYPE.SWEET;
		}

		if (toggleRarity != null)
		{
			// The sort toggles follow the same rule against cardSortType; the character toggle
			// stands for CARD_ID and the board-open-rate toggle for RELEASED_PANEL_COUNT.
			toggleRarity.isOn = displayOption.cardSortType == CARD_SORT_TYPE.RARE;
		}

		if (toggleAttributeAllValue != null)
		{
			toggleAttributeAllValue.isOn = displayOption.cardSortType == CARD_SORT_TYPE.ATTRIBUTE_ALL;
		}

		if (toggleCharacter != null)
		{
			toggleCharacter.isOn = displayOption.cardSortType == CARD_SORT_TYPE.CARD_ID;
		}

		if (toggleAttribute != null)
		{
			toggleAttribute.isOn = displayOption.cardSortType == CARD_SORT_TYPE.ATTRIBUTE;
		}

		if (toggleNew != null)
		{
			toggleNew.isOn = displayOption.cardSortType == CARD_SORT_TYPE.NEW;
		}

		if (toggleBoardOpenRate != null)
		{
			toggleBoardOpenRate.isOn = displayOption.cardSortType == CARD_SORT_TYPE.RELEASED_PANEL_COUNT;
		}

		base.ViewActionInstantiate();
	}

	private void OnAllButton()
	{
		// Updates the visible toggle first and then the stored filter type, keeping the two in
		// step; every filter and sort handler below follows this pattern.
		toggleAll.isOn = true;
		displayOption.SetCardFilterType(CARD_FILTER_TYPE.ALL);
	}

	private void OnSweetButton()
	{
		toggleSweet.isOn = true;
		displayOption.SetCardFilterType(CARD_FILTER_TYPE.SWEET);
	}

	private void OnBitterButton()
	{
		toggleBitter.isOn = true;
		displayOption.SetCardFilterType(CARD_FILTER_TYPE.BITTER);
	}

	private void OnFreshButton()
	{
		toggleFresh.isOn = true;
		displayOption.SetCardFilterType(CARD_FILTER_TYPE.FRESH);
	}

	private void OnRarityButton()
	{
		toggleRarity.isOn = true;
		// Sort handlers write only through SetCardSortType and leave the filter type untouched, so
		// filter and sort choices change independently.
		displayOption.SetCardSortType(CARD_SORT_TYPE.RARE);
	}

	private void OnAttributeAllValueButton()
	{
		toggleAttributeAllValue.isOn = true;
		displayOption.SetCardSortType(CARD_SORT_TYPE.ATTRIBUTE_ALL);
	}

	private void OnCharacterButton()
	{
		toggleCharacter.isOn = true;
		displayOption.SetCardSortType(CARD_SORT_TYPE.CARD_ID);
	}

	private void OnAttributeButton()
	{
		toggleAttribute.isOn = true;
		displayOption.SetCardSortType(CARD_SORT_TYPE.ATTRIBUTE);
	}

	private void OnNewButton()
	{
		toggleNew.isOn = true;
		displayOption.SetCardSortType(CARD_SORT_TYPE.NEW);
	}

	private void OnBoardOpenRateButton()
	{
		toggleBoardOpenRate.isOn = true;
		displayOption.SetCardSortType(CARD_SORT_TYPE.RELEASED_PANEL_COUNT);
	}


}
