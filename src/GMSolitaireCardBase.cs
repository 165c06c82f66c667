/*
 * Places a trump object under a parent and wires its GMSolitaireTrump with the card data, card
 * manager, deck object and main panel.
 */
using UnityEngine;

/* スタックオブジェクトなどを作るクラス */

public class GMSolitaireCardBase : MonoBehaviour
{

    public void SetPrefabOption(GameObject target , GameObject parent , Vector3 position,GMSolitaireCard card,GMSolitaireMainPanel main,GameObject DeckInstans)
    {
        target.transform.parent = parent.transform;
        target.transform.localScale = new Vector3(1f, 1f, 1f);
        // The position is set after parenting, so it is relative to the new parent.
        target.transform.localPosition = position;
        target.GetComponent<GMSolitaireTrump>().SetCard = card;
        target.GetComponent<GMSolitaireTrump>().SetCardMgr = main.GetCardMgr;
        target.GetComponent<GMSolitaireTrump>().DeckInstans = DeckInstans;
        target.GetComponent<GMSolitaireTrump>().SetMainInstance = main;
    }
}
