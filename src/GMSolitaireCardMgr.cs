/*
 * Owns the shared card data and the deck, field and bonus controllers, and holds the placement
 * rule. AllCardSetUp fills the card data, then lays the closed field, the open field and the deck,
 * all drawing from the same data. It then calls main.EndSetup to move the panel into play.
 * ChoiceOnACard tests field cards against the open pile with ComparisonOfBoth, whose rank step
 * wraps between K and A through CardCategoryProgress.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GMSolitaireCard 束ね屋
/// </summary>
public class GMSolitaireCardMgr {
	private GMsolitaireCardInfo cardInfo = new GMsolitaireCardInfo();
	/// <summary>
	/// Reused result buffer of ChoiceOnACard; each call clears it, so a list returned earlier
	/// changes too.
	/// </summary>
	private List<GameObject> choiceCard = new List<GameObject>();
	private GMSolitaireCardDeck stDeck = new GMSolitaireCardDeck();
	private GMSolitaireCardField stField = new GMSolitaireCardField();
	private GMSolitaireCardBonus stBonusCard = new GMSolitaireCardBonus();

	public GMSolitaireCardBonus GetSTBonusInstance{
		get {return stBonusCard;}
	}

	public GMSolitaireCardDeck GetSTDeckInstance{
		get {return stDeck;}
	}

	public GMSolitaireCardField GetSTFieldInstance{
		get {return stField;}
	}
	/// <summary>
	///  カード全種配置
	/// </summary>
	/// <param name="main">Main.</param>
	/// <param name="trumpPrefab">Trump prefab.</param>
	public void AllCardSetUp(GMSolitaireMainPanel main, GameObject trumpPrefab, GMSolitaireMainContext mainContext, List<GamePositionList> fieldCreatePositonList){

		//フィールドカードの情報と難易度の情報作成
		cardInfo.CreateAllCardInfo( mainContext );
		//フィールドカード配置、山、オープンデッキ配置位置

		stField.CreateClosedFieldCard(main, trumpPrefab, fieldCreatePositonList, cardInfo);
		// Runs after the closed layers so the sphere sweeps of the open cards find the face-down
		// cards under them.
		stField.CreateOpenFieldCard(main, trumpPrefab, fieldCreatePositonList, cardInfo);
		stDeck.CreateAllDeck(main, trumpPrefab, cardInfo);
		// Setup finishes within this call, so EndSetup sets PLAY before the panel's next Update.
		main.EndSetup();
	}

	/// <summary>
	///  渡されたtargetObjをフィールドリスト、デッキリストから削除
	/// </summary>
	/// <param name="target">Target.</param>
	public void CardRemove(GameObject target){
		// Lists are checked in the order deck, field, bonus, and only the first list holding
		// target loses it.
		if(stDeck.DeckCardSearch(target) != -1){
			stDeck.DeckCardRemove(target);
		}else if(stField.FieldCardSearch(target) != -1){
			stField.FieldCardRemove(target);
		}else if(stBonusCard.getBonusCardList.Contains(target)){
			stBonusCard.BonusCardRemove();
		}
	}

	/// <summary>
	/// デッキでディールされた場所に今現在、置くことが出来るカードを探索する
	/// </summary>
	/// <returns>置けるカードのオブジェクト</returns>
	public List<GameObject> ChoiceOnACard(GameObject openDeckPos, List<GameObject> targetList, GameObject target = null){
		choiceCard.Clear();

		// Without a target, the top (last) child of the open pile is used; with an empty pile
		// nothing is compared and an empty list comes back.
		if( target == null && openDeckPos.transform.childCount > 0 ){
			target = openDeckPos.transform.GetChild(openDeckPos.transform.childCount - 1).gameObject;
		}

		foreach (Transform child in openDeckPos.transform)
		{
			// With a target given, only that child of the open pile is compared. Otherwise only
			// the top (last) card on the pile is checked.
			if( target != null && target != child.gameObject){
				continue;
			}

			foreach (GameObject targetObj in targetList) {
				if(targetObj == null){
					continue;
				}

				GMSolitaireCard openCardState = child.gameObject.GetComponent<GMSolitaireTrump>().GetCard;
				GMSolitaireCard getCardState = targetObj.GetComponent<GMSolitaireTrump>().GetCard;

				if (ComparisonOfBoth(getCardState, openCardState)) {
					choiceCard.Add(targetObj);
				}
			}
		}

		return choiceCard;
	}

	/// <summary>順位計算
	/// 
	/// 数字が1つ上か1つ下（KとAは繋がる）、またはジョーカーなら置ける
	/// 
	/// </summary>
	/// <returns><c>true</c> if this instance is both comparison the specified fieldCard deckCard; otherwise, <c>false</c>.</returns>
	/// <param name="fieldCard">Field card.</param>
	/// <param name="deckCard">Deck card.</param>
	public  bool ComparisonOfBoth(GMSolitaireCard fieldCard, GMSolitaireCard deckCard){
		// The field card's rank is the base, and the open card must sit one step above or below
		// it.
		int category = fieldCard.GetGMSTPlayingCardsInstance.category;

		//どちらかがJokerだったら置ける
		if(deckCard.GetGMSTPlayingCardsInstance.suit == GMSolitaireCard.Suit.JOKER 
			|| fieldCard.GetGMSTPlayingCardsInstance.suit == GMSolitaireCard.Suit.JOKER){
			return true;
		}

		if(deckCard.GetGMSTPlayingCardsInstance.category == CardCategoryProgress( category, 1 ) 
			|| deckCard.GetGMSTPlayingCardsInstance.category == CardCategoryProgress( category, -1 )){
			return true;
		}

		return false;
	}

	public int CardCategoryProgress(int baseCategory, int progress) {
		// Wraps ranks 1..13: base 13 with +1 gives (12+13+1)%13+1 = 1, and base 1 with -1 gives
		// (0+13-1)%13+1 = 13. Adding 13 keeps the left side of % non-negative for any step when
		// the base is 1..13.
		return ((baseCategory - 1 + 13 + (progress % 13)) % 13) + 1;
	}


	/// <summary>
	/// Teardown: clears all lists and nulls choiceCard and the controllers' lists.
	/// </summary>
	public void ClearAllCardsInfo()
	{
		cardInfo.ClearAllCardsInfo();
		choiceCard.Clear();
		choiceCard = null;

		stDeck.DaleteDeckList();
		stField.DaleteFieldList();
		stBonusCard.DaleteBonusList();
	}
}
