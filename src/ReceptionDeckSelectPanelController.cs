/*
 * Lets the player page through their decks for the selected customer and then start the reception.
 * The ReceptionContext from the display option is shared state. StepDeck writes context.deckIndex,
 * and ShowDeck reads it to rebuild the gauge, the name and the card list. The start button hands
 * that index, together with the chosen stamina rate, back through the option's
 * callbackSelectedDeck. Update watches the customer's leave time and calls the leave callback
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デッキ選択パネル
/// </summary>
public class ReceptionDeckSelectPanelController : PanelController
{
	// デッキの総合値ゲージ
	[SerializeField] private ReceptionDeckParameterGaugeComponent deckParameterGauge;
	// デッキ名
	[SerializeField] private Text txtDeckName;
	// デッキのカードの親
	[SerializeField] private Transform trCardParent;
	// 前のデッキ
	[SerializeField] private ButtonComponent btnPrevDeck;
	// 次のデッキ
	[SerializeField] private ButtonComponent btnNextDeck;
	// 接客開始
	[SerializeField] private ButtonComponent btnStart;

	// 接客コンテキスト
	private ReceptionContext context;

	// 退店を通知したか
	private bool isLeaveTimePast;

	protected override void ViewActionInstantiate()
	{
		// The context must be read before the buttons are wired and ShowDeck runs, because all of
		// them use it.
		context = GetOption<ReceptionDeckSelectPanelDisplayOption>().context;

		btnPrevDeck.BtnInit(() => StepDeck(-1));
		btnNextDeck.BtnInit(() => StepDeck(1));
		btnStart.BtnInit(OnStartButton);

		ShowDeck();
		base.ViewActionInstantiate();
	}

	void Update()
	{
		// 特別客の退店タイム経過（通常客は退店時刻を持たない）
		if (context != null && !isLeaveTimePast && AppDateTime.IsPast(context.selectedCustomer.leaveTime))
		{
			// The flag is set before the callback, so the callback fires only once even while the
			// panel stays up for later frames.
			isLeaveTimePast = true;
			GetOption<ReceptionDeckSelectPanelDisplayOption>().callbackLeaveTimePast();
		}
	}

	/// <summary>
	/// context.deckIndex のデッキを表示
	/// </summary>
	private void ShowDeck()
	{
		deckParameterGauge.Init(context.deckIndex, context.selectedCustomer.recommendValue, context.supportInfo, context.selectedCustomer.attributeId);
		UtilComponent.SetLabel(txtDeckName, context.deck.name);

		// Old card views are cleared first, so repeated ShowDeck calls after a deck step do not
		// pile up cards.
		UtilComponent.DestroyChildren(trCardParent);
		foreach (var card in context.deck.cardList)
		{
			var cardDataView = PrefabBehaviour.Load<CardListDataView>(DEFINE_PREFAB.PARTS.CARD.CARD_LIST_DATA_VIEW, trCardParent);
			cardDataView.Init(card);
		}
	}

	/// <summary>
	/// ユーザーのデッキを順に送る
	/// </summary>
	private void StepDeck(int step)
	{
		// Deck numbers are sorted, so paging follows ascending deck number rather than dictionary
		// order.
		var deckNos = new List<int>(Cache.user.userDeck.Keys);
		deckNos.Sort();
		int index = deckNos.IndexOf(context.deckIndex);
		// Adding Count before the modulo also wraps backwards. With decks 1, 2, 3 and deckIndex 1,
		// step -1 gives (0-1+3)%3 = 2, which is deck 3. With deckIndex 3, step +1 gives (2+1+3)%3
		// = 0, which is deck 1.
		context.deckIndex = deckNos[(index + step + deckNos.Count) % deckNos.Count];
		ShowDeck();
	}

	/// <summary>
	/// スタミナ倍率を選んで接客開始
	/// </summary>
	private void OnStartButton()
	{
		var option = GetOption<ReceptionDeckSelectPanelDisplayOption>();
		// The modal gets the customer's stamina cost and the context. Its rate lambda reads
		// context.deckIndex at the moment it is called and passes that index on with the rate.
		AppMgrs.scene.ShowModal(new ReceptionSelectStaminaModalDisplayOption(
			DEFINE_PREFAB.MODAL.RECEPTION.RECEPTION_SELECT_STAMINA_MODAL,
			context.selectedCustomer.needStamina,
			rate => option.callbackSelectedDeck(context.deckIndex, rate),
			context));
	}
}
