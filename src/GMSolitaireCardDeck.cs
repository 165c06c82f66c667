/*
 * Builds the draw pile as card objects and keeps them in deckList in creation order. CreateAllDeck
 * draws the remaining card data from the shared GMsolitaireCardInfo. All but one card go face down
 * under the closed pile, each offset a little further, and the last goes face up under the open
 * pile. GetDeckCard picks the card to deal from the end of deckList. The manager uses the search
 * and remove methods to drop cards from the list.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GMSolitaireCardDeck : GMSolitaireCardBase {
	/// <summary>
	/// After CreateAllDeck the face-up open card is the last entry, and GetDeckCard reads only the
	/// last one or two entries.
	/// </summary>
	private List<GameObject> deckList = new List<GameObject>();

	public void CreateAllDeck(GMSolitaireMainPanel main, GameObject trumpPrefab, GMsolitaireCardInfo cardInfo){
		GMSolitaireCard getCard = null;
		float x = 0;
		float z = 0;

		// typeNum is read once before the loop, so the loop makes one card fewer than the count
		// reported then; the card created after the loop is the face-up one.
		for (int i = 0, typeNum = cardInfo.getCardInfoListCount - 1; i < typeNum; i++) {
			// Each card shifts 0.2 in -x and 0.01 in -z from the previous one, so the third gets
			// the offset (-0.6, 0, -0.03).
			z += -0.01f;
			x += -0.2f;
			getCard = cardInfo.GetCard();
			cardInfo.SetCardInfo( getCard, GMSolitaireCard.OwnPlace.DECK, false, main.getMainContext, GMSolitaireConstant.CreateFieldLayer.NONE );

			GameObject objPrefab =  Object.Instantiate(trumpPrefab) as GameObject;
			SetPrefabOption( objPrefab, main.GetClosedDeckCadePosition, new Vector3(x, 0, z), getCard, main, main.GetOpenDeckCardPosition);
			deckList.Add( objPrefab );
		}

		getCard = cardInfo.GetCard();
		cardInfo.SetCardInfo( getCard, GMSolitaireCard.OwnPlace.DECK, true, main.getMainContext, GMSolitaireConstant.CreateFieldLayer.NONE );
		GameObject openDeckPrefab =  Object.Instantiate(trumpPrefab) as GameObject;
		SetPrefabOption(openDeckPrefab, main.GetOpenDeckCardPosition, new Vector3(0, 0, 0), getCard, main, main.GetOpenDeckCardPosition);
		deckList.Add(openDeckPrefab);
	}

	/// <summary>
	///  ディールする機能
	/// </summary>
	/// <param name="openDeckCardParent">オープンデッキカード置き場 </param>
	/// <param name="main">メインスクリプト </param>
	/// <returns>　</returns>
	public GameObject GetDeckCard(GameObject openDeckCardParent, GMSolitaireMainPanel main){
		foreach (Transform card in openDeckCardParent.transform)
		{
			// If any card under the open pile is marked FIELD, the last deckList entry is returned
			// as it stands.
			if (card.GetComponent<GMSolitaireTrump>().GetCard.ownPlace == GMSolitaireCard.OwnPlace.FIELD) {
				return deckList[deckList.Count -1];		
			}	
		}

		// Otherwise a face-down last entry is dealt; if the last entry is face up, the one before
		// it is dealt.
		GameObject dealDeckCard = (!deckList[deckList.Count -1].GetComponent<GMSolitaireTrump>().GetCard.GetGMSTPlayingCardsInstance.isBothSides)
			? deckList[deckList.Count -1] 
				: deckList[deckList.Count -2];

		return dealDeckCard;
	}

	/// <summary>
	///  引数として渡されたカードの デックリスト 位置のインデックスを返す
	/// </summary>
	/// <param name="target">Target.</param>
	public int DeckCardSearch(GameObject target){
		return deckList.IndexOf(target);
	}

	/// <summary>
	///  引数として渡されたカードを デックリスト から削除する
	/// </summary>
	/// <param name="target">Target.</param>
	public void DeckCardRemove(GameObject target){
		deckList.Remove(target);
	}
		
	/// <summary>
	/// Clears and then nulls the list; the manager calls this from ClearAllCardsInfo at teardown.
	/// </summary>
	public void DaleteDeckList(){
		deckList.Clear();
		deckList = null;
	}
}
