/*
 * Creates the field cards from layered slot lists, links overlapping cards of different layers,
 * and keeps every field card in fieldCardList. CreateClosedFieldCard lays face-down cards for
 * LAYER_1 to LAYER_3, then CreateOpenFieldCard lays face-up LAYER_4 cards. As each card is placed,
 * childSearch ties it to lower-layer cards beneath it, so the lower layers must exist first. Both
 * methods draw from the shared GMsolitaireCardInfo. Later, GetShownCards and AllOpen read or flip
 * the face-up state, and FiieldCardCheck reports when the field is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  GMSolitaireCardコントローラ　場
/// </summary>
public class GMSolitaireCardField : GMSolitaireCardBase {
	/// <summary>
	/// Radius of the sphere sweep in childSearch.
	/// </summary>
	private const float RAY_RADIUS = 0.5f;
	private List<GameObject> fieldCardList = new List<GameObject>();
	/// <summary>
	/// Reused buffer: GetShownCards clears and refills it on each call, so any list returned
	/// earlier changes too.
	/// </summary>
	private List<GameObject> fieldOpenList = new List<GameObject>();

	public List<GameObject> getFieldCardList{
		get {return fieldCardList;}
	}

	/// <summary>
	///  開かれた状態でのフィールドカードを作成
	/// </summary>
	/// <param name="main">MainPanel.</param>
	/// <param name="trumpPrefab">Trump prefab.</param>
	/// <param name="PositionLayerList">Position layer list.</param>
	/// <param name="cardInfo">Card info.</param>
	public void CreateOpenFieldCard(GMSolitaireMainPanel main, GameObject trumpPrefab, List<GamePositionList> PositionLayerList, GMsolitaireCardInfo cardInfo){
		GMSolitaireCard getCard = null;
		GameObject objPrefab = null;

		// Index 3 of the position lists holds the face-up top layer.
		List<GameObject> layer = PositionLayerList[(int)GMSolitaireConstant.CreateFieldLayer.LAYER_4].layerPosList;

		for (int i = 0; i < layer.Count; i++) {
			objPrefab = Object.Instantiate(trumpPrefab) as GameObject;
			getCard = cardInfo.GetCard();
			cardInfo.SetCardInfo(getCard, GMSolitaireCard.OwnPlace.FIELD, true, main.getMainContext, GMSolitaireConstant.CreateFieldLayer.LAYER_4 );

			SetPrefabOption(objPrefab, layer[i], Vector3.zero, getCard, main, main.GetOpenDeckCardPosition);
			childSearch (objPrefab, objPrefab.transform.parent.transform);

			fieldCardList.Add(objPrefab);
		}
		// Empties the slot list inside the shared position data, so a second call with the same
		// data creates no cards.
		layer.Clear();
	}

	/// <summary>
	///  閉じた状態でのフィールドを作成
	/// </summary>
	/// <param name="main">Main.</param>
	/// <param name="trumpPrefab">Trump prefab.</param>
	/// <param name="PositionLayerList">Position layer list.</param>
	/// <param name="cardInfo">Card info.</param>
	public void CreateClosedFieldCard(GMSolitaireMainPanel main, GameObject trumpPrefab, List<GamePositionList> PositionLayerList, GMsolitaireCardInfo cardInfo){
		GMSolitaireCard getCard = null;
		GameObject objPrefab = null;
		// count follows the outer index i from 0 to 2 and becomes each card's layer.
		int count = (int)GMSolitaireConstant.CreateFieldLayer.LAYER_1;

		// Stops before LAYER_4 (3), which CreateOpenFieldCard handles.
		for(int i = 0; i < (int)GMSolitaireConstant.CreateFieldLayer.LAYER_4; i++){
			List<GameObject> layer = PositionLayerList[i].layerPosList;

			for (int j = 0; j < layer.Count; j++) {
				objPrefab = Object.Instantiate(trumpPrefab) as GameObject;
				getCard = cardInfo.GetCard();
				cardInfo.SetCardInfo(getCard, GMSolitaireCard.OwnPlace.FIELD, false, main.getMainContext, (GMSolitaireConstant.CreateFieldLayer)count );

				SetPrefabOption(objPrefab, layer[j], Vector3.zero, getCard, main, main.GetOpenDeckCardPosition);
				childSearch (objPrefab, objPrefab.transform.parent.transform);

				fieldCardList.Add(objPrefab);
			}
			count++;
			layer.Clear();
		}
	}

	/// <summary>
	/// 自分の下に可能性のある子カードが無いか探索
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="rayPosition">Ray position.</param>
	private void childSearch(GameObject target, Transform rayPosition){
		// A is the newly placed card; each hit card B on a lower layer gets A as parent, and A
		// gets B as child.
		GMSolitaireCard targetAcard = target.GetComponent<GMSolitaireTrump>().GetCard;

		// The sweep starts at the card's parent transform and runs along +Z.
		RaycastHit[] hit = Physics.SphereCastAll(rayPosition.position, RAY_RADIUS, Vector3.forward);
		foreach(RaycastHit h in hit) {
			GMSolitaireTrump tr = h.transform.gameObject.GetComponent<GMSolitaireTrump>();
			if(tr == null){
				continue;
			}

			GMSolitaireCard targetBcard = tr.GetCard;
			// LAYER_1 cards (0) link nothing. Example: A on LAYER_3 (2) gives previousLayer 1, so
			// hits on LAYER_1 or LAYER_2 are linked and same-layer hits are not.
			if ((int)targetAcard.MyLayer != 0) {
				int previousLayer = (int)targetAcard.MyLayer - 1;
				if ((int)targetBcard.MyLayer <= previousLayer) {
					targetBcard.AddParentObject = target;
					targetAcard.AddChildObject = h.transform.gameObject;
				}
			}
		}
	}

	/// <summary>
	/// めくれているカードのリストを返す
	/// </summary>
	public List<GameObject> GetShownCards(){
		fieldOpenList.Clear();

		foreach (GameObject openCard in fieldCardList) {
			if(openCard == null){
				// The scan ends at the first null or destroyed entry instead of skipping it.
				break;
			}

			if (openCard.GetComponent<GMSolitaireTrump>().GetCard.GetGMSTPlayingCardsInstance.isBothSides) {
				fieldOpenList.Add(openCard);
			}
		}
		return fieldOpenList;
	}

	/// <summary>
	/// Marks every face-down field card face up through isBothSides, stopping at the first null
	/// entry like GetShownCards.
	/// </summary>
	public void AllOpen(){
		foreach (GameObject openCard in fieldCardList) {
			if(openCard == null){
				break;
			}

			if (!openCard.GetComponent<GMSolitaireTrump>().GetCard.GetGMSTPlayingCardsInstance.isBothSides) {
				openCard.GetComponent<GMSolitaireTrump>().GetCard.GetGMSTPlayingCardsInstance.isBothSides = true;
			}
		}
	}

	/// <summary>
	///  フィールド枚数が0かどうかチェックする
	/// </summary>
	/// <returns><c>true</c>, if cheack was fiielded, <c>false</c> otherwise.</returns>
	/// <param name="parent">Parent.</param>
	public bool FiieldCardCheck(GameObject parent){
		// If one card is left and its IsMove is true, that card is removed and the field counts as
		// cleared; an empty list also returns true.
		if( fieldCardList.Count == 1 ){
			GameObject topCard = fieldCardList[0];
			if(topCard.GetComponent<GMSolitaireTrump>().GetCard.IsMove){
				fieldCardList.Remove(topCard);
				return true;
			}
		}

		return (fieldCardList.Count == 0) ? true : false;
	}

	/// <summary>
	///  引数として渡されたカードの フィールドリスト 位置のインデックスを返す
	/// </summary>
	/// <param name="target">Target.</param>
	public int FieldCardSearch(GameObject target){
		return fieldCardList.IndexOf(target);
	}

	/// <summary>
	///  引数として渡されたカードを フィールドリスト から削除する
	/// </summary>
	/// <param name="target">Target.</param>
	public void FieldCardRemove(GameObject target){
		fieldCardList.Remove(target);
	}

	/// <summary>
	/// Teardown counterpart of the deck's DaleteDeckList; the list is null afterwards.
	/// </summary>
	public void DaleteFieldList(){
		fieldCardList.Clear();
		fieldCardList = null;
	}
}
