/*
 * Builds and holds the queue of card objects for a bonus deal.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMSolitaireCardBonus : GMSolitaireCardBase
{
    /* 動いてるもののリスト */
    private LinkedList<GameObject> bonusCardList = new LinkedList<GameObject>();


    public LinkedList<GameObject> getBonusCardList
    {
        get { return this.bonusCardList; }
    }
    //ボーナスゲーム開始時に生成するカード
    public void BonusGameCardCreate(GMSolitaireMainPanel main, GameObject trumpPrefab,List<GameObject> PositionList, GameObject parent, List<GMSolitaireCard> cardList, GameObject OpenDeckPos,GMSolitaireBonus bonus,GMsolitaireCardInfo cardInfo)
    {
        GMSolitaireCard card = null;

        GameObject gameObj = null;

        // cardList needs at least as many entries as PositionList. Each object starts under parent
        // as a FIELD card on LAYER_4.
        for (int i = 0; i < PositionList.Count; i++)
        {
            gameObj = Instantiate(trumpPrefab);
            card = cardList[i];
            cardInfo.SetCardInfo(card, GMSolitaireCard.OwnPlace.FIELD, true, main.getMainContext, GMSolitaireConstant.CreateFieldLayer.LAYER_4);
            SetPrefabOption(gameObj, parent, Vector3.zero, card, main, OpenDeckPos);
            // AddFirst reverses the order. With three positions the list ends as cards 2, 1, 0, so
            // taking First deals cardList[2] to the first field position.
            gameObj.GetComponent<GMSolitaireTrump>().setBonusInstance = bonus;
            //リストに加える
            this.bonusCardList.AddFirst(gameObj);
        }
    }
    /* Nextボタン折れした時に中身を削除する */
    public void ResetFieldCardList()
    {
        this.bonusCardList.Clear();
    }
    //ボーナスゲームクリア時にリストを打ち込む
    public void DaleteBonusList()
    {
        this.bonusCardList.Clear();
        // After this the getter returns null, so the list can't be reused.
        this.bonusCardList = null;
    }

    //ボーナスゲームリストからカードを削除する
    public void BonusCardRemove()
    {

        // RemoveFirst throws InvalidOperationException on an empty list.
        this.bonusCardList.RemoveFirst();
    }
    


}
