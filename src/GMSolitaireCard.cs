/*
 * Holds one solitaire card's state. That covers its face data in GMSTPlayingCards, whether it sits
 * in the deck or the field, its layer and group, and two lists of related card objects, parents
 * and children. childMyDalete removes this card from each child's parent list.
 */
using UnityEngine;
using System.Collections.Generic;
public class GMSolitaireCard  {


    private bool isMove;

	private GMSolitaireMainContext context;

	private GMSolitaireConstant.CreateFieldLayer myLayer;
	private GMSolitaireConstant.CreateLayerInGroup myGrop;
    private bool myDeckOrField;

    public enum Suit
    {
        SPADE,
        HEART,
        CLUB,
        DIAMOND,
        JOKER,
        MAX
    }
    public enum OwnPlace {
        DECK ,
        FIELD
    }

    /*  Aなら１　テンだったら　１０　Jは１１　Qは　１２　Kは１３ */

    private OwnPlace ownPlaceStatus;
    //カード情報
    private GMSTPlayingCards playingCards = new GMSTPlayingCards();

    private List<GameObject> childObjectList = new List<GameObject>();

    private List<GameObject> parentObjectList = new List<GameObject>();

    public GMSolitaireMainContext MainContext
    {
        get { return context; }
        set { context = value; }
    }

    public bool IsMove
    {
        get { return isMove; }
        set { isMove = value; }
    }

    public OwnPlace ownPlace
    {
        get { return ownPlaceStatus; }
        set { ownPlaceStatus = value; }
    }

    public GMSolitaireConstant.CreateFieldLayer MyLayer
    {
        get { return this.myLayer; }
        set { this.myLayer = value; }
    }

    public GMSolitaireConstant.CreateLayerInGroup Grop
    {
        get { return this.myGrop; }
        set { this.myGrop = value; }
    }

    
    public GMSTPlayingCards GetGMSTPlayingCardsInstance
    {
        get { return playingCards; }
    }
    
    public List<GameObject> GetParentList
    {
        get { return parentObjectList; }
    }

    public List<GameObject> GetChildList
    {
        get { return childObjectList; }
    }

    /// <summary>
    /// This setter is write-only, and assigning a card object appends it to the child list rather
    /// than replacing it.
    /// </summary>
    public GameObject AddChildObject
    {
        set { this.childObjectList.Add(value); }
    }

    public GameObject AddParentObject
    {
        set { this.parentObjectList.Add(value); }
    }

    public void RemoveParent(GameObject target)
    {
        if (this.parentObjectList.IndexOf(target) != -1)
        {
            this.parentObjectList.Remove(target);
        }
    }

    /* ムーブ時に子供オブジェクトリストからmyliist削除する songのリストには自分がいるから減らす */
    public void childMyDalete(GameObject myInstans)
    {
        // Null entries are skipped, and each remaining child must carry a GMSolitaireTrump
        // component.
        foreach (GameObject obj in this.childObjectList)
        {
            if (obj != null)
            {
                obj.GetComponent<GMSolitaireTrump>().GetCard.GetParentList.Remove(myInstans);
            }
        }
    }


    //カードが使用されなくなったらクリアをする
    public void ClearAll()
    {
        // After ClearAll both lists are null, so the list getters return null and any later add or
        // RemoveParent call throws. Call it only once the card is out of play.
        this.childObjectList.Clear();
        this.childObjectList = null;
        this.parentObjectList.Clear();
        this.parentObjectList = null;
    }
}
/*　カード情報 */
public class GMSTPlayingCards
{
    public GMSolitaireCard.Suit suit;
    public int category;
    public string image;
    public bool isBothSides;

}
