/*
 * Drives one on-screen card: it shows the back or face sprite, fades the card in, flips it when it
 * becomes face-up, and handles taps. A deck tap draws the next deck card to the open position. A
 * field tap moves the card there only if it is a Joker, the open card is a Joker or absent, or the
 * ranks match one step up or down as given by the card manager. Moving a card unlinks it from its
 * children, turns face-up any child left without parents, removes the other cards at the open
 * position and updates score and combo. The main panel must be set before Start runs.
 */
using UnityEngine;

public class GMSolitaireTrump : MonoBehaviour
{
    private enum CardStatus
    {
        STAY,           // トランプ停止中
        MOVE,           // トランプ移動中
        CHANGE,         // カード効果中
        REMOVE,         // 削除中
    }


    [SerializeField]
    GameObject TargetObject;    // タップしたオブジェクト
    [SerializeField]
    int score;                  // スコア（仮）
    [SerializeField]
    int bonus;                  // 終了時に加算される得点
    private SpriteRenderer spRenderer;  // このオブジェクトの画像
    private bool isSetup = false;   // カードseupフラグ
    private bool isRotateEnd = false;   // カードが回転した際の更新を防ぐflg
    public float fadeTime = 1f; // 出現時の変わり身の早さ

    private GMSolitaireCard card;   // Cardクラス
    private GameObject DeckOpenCardPosition;    // デッキのオープン位置
    private GMSolitaireMainPanel main;
    private GMSolitaireCardMgr cardMgr;
    private GMSolitaireBonus bonusGame;

    public GMSolitaireBonus setBonusInstance { set { this.bonusGame = value; } }
    public GMSolitaireCardMgr SetCardMgr { set { this.cardMgr = value; } }
    public GameObject GetTargetObject { get { return TargetObject; } }
    public GMSolitaireMainPanel SetMainInstance { set { this.main = value; } }
    public GameObject DeckInstans { get { return DeckOpenCardPosition; } set { DeckOpenCardPosition = value; } }
    public GMSolitaireCard SetCard { set { this.card = value; } }
    public GMSolitaireCard GetCard { get { return this.card; } }
    // Use this for initialization
    private void Start()
    {
        spRenderer = GetComponent<SpriteRenderer> ();           // このオブジェクトの画像情報
        
        // In the bonus game the card is made fully opaque at once instead of fading in.
        if (main.getMainContext.GameStatus == GMSolitaireConstant.Game.BONUS)
        {
            // 各オブジェクトの画像の取得
            if (spRenderer == null)
            {
                spRenderer = GetComponent<SpriteRenderer>();
            }
            // カードの透明度の変更
            // ボーナスゲーム時は即表示
            float r = 1;
            Color c = spRenderer.color;
            c.a = r;
            spRenderer.color = c;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until SetCard has been called.
        if (card == null)
        {
            return;
        }
        switch (main.getMainContext.GameStatus)
        {
            case GMSolitaireConstant.Game.MAIN:
                SetUpTrumpMainGame();
                break;
            case GMSolitaireConstant.Game.BONUS:
                // Bonus cards only have their sprite set once, with no flip or fade.
                if (isSetup == false)
                {
                    setUp();
                    isSetup = true;
                }
                break;
        }
    }

    /// <summary>
    /// メイン処理
    /// </summary>
    private void SetUpTrumpMainGame()
    {
        // 両面フラグがTrueはつなげるようの処理
        if (card.GetGMSTPlayingCardsInstance.isBothSides == true &&
            isRotateEnd == false)
        {
            // This repeats on each frame until AnimationChenge sets isRotateEnd, which happens
            // when the first quarter turn completes.
            RotetoAction();
        }
        else if (isSetup == false)
        {
            // setUp runs once, after any pending flip, and for a face-up card sets the face sprite
            // again.
            setUp();
            isSetup = true;
        }
        // From alpha 0 the card is opaque after about 17 frames (17 × 0.06 = 1.02).
        FadeInAction();
    }

    /// <summary>
    /// カード回転処理
    /// </summary>
    private void RotetoAction()
    {
        // Turning to 90 degrees on Y leaves the card edge-on, so AnimationChenge can swap the
        // sprite while it cannot be seen.
        iTween.RotateTo(this.gameObject, iTween.Hash
                (
                    "y", 90,
                    "time",0.1f,
                    "oncomplete", "AnimationChenge"
                ));
    }

    /// <summary>
    /// カードが開いた際に画像を変更する
    /// </summary>
    private void AnimationChenge()
    {
        // The face sprite is swapped at the edge-on point, then the card turns on to 360 degrees,
        // showing the face.
        this.GetComponent<SpriteAtlasUV>().spriteName = card.GetGMSTPlayingCardsInstance.image;
        iTween.RotateTo(this.gameObject, iTween.Hash
                (
                    "y", 360,
                    "time",0.5f
                ));
        isRotateEnd = true;
    }

    /// <summary>
    /// 初期表示セットアップ
    /// </summary>
    public void setUp()
    {
        // Face-up cards show their own image; all others show the back sprite "ura5".
        string SpriteName = (card.GetGMSTPlayingCardsInstance.isBothSides == true) ? card.GetGMSTPlayingCardsInstance.image : "ura5";
        // スプライト名からテクスチャの位置を計算して、UVの値を設定する
        this.GetComponent<SpriteAtlasUV>().spriteName = SpriteName;
    }

    /// <summary>
    /// 出現時のアニメーション
    /// だんだん濃く
    /// </summary>
    public void FadeInAction()
    {
        float r = (spRenderer.color.a + 0.06f);
        Color c = spRenderer.color;
        c.a = r;
        spRenderer.color = c;
    }

    /// <summary>
    /// 山札のカードの位置を探します
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private int SearchDeckOpenCardNumber(GameObject target)
    {

        // Only the first child of the tapped card's open position is checked: its rank is
        // returned, or 0 if it is a Joker or if the position has no children.
        foreach (Transform child in target.GetComponent<GMSolitaireTrump>().DeckInstans.transform)
        {
            GMSolitaireCard card = child.gameObject.GetComponent<GMSolitaireTrump>().GetCard;
            if (card.GetGMSTPlayingCardsInstance.suit == GMSolitaireCard.Suit.JOKER)
            {
                return 0;
            }
            return card.GetGMSTPlayingCardsInstance.category;
        }
        return 0;
    }
    /// <summary>
    /// デッキがタップされた後の処理
    /// </summary>
    public void OnTapDeck()
    {
        // If the drawn card is already face-up, it is removed, the end-of-game check runs and the
        // next deck card is drawn instead.
        GameObject DeckGameObject = cardMgr.GetSTDeckInstance.GetDeckCard(main.GetOpenDeckCardPosition,main);
        GMSolitaireCard card = DeckGameObject.GetComponent<GMSolitaireTrump>().GetCard;
        if (card.GetGMSTPlayingCardsInstance.isBothSides)
        {
            cardMgr.CardRemove(DeckGameObject);
            main.GameEndCheck();
            DeckGameObject = cardMgr.GetSTDeckInstance.GetDeckCard(main.GetOpenDeckCardPosition,main);
            card = DeckGameObject.GetComponent<GMSolitaireTrump>().GetCard;
        }
        
        // Marking the card face-up makes its own Update start the flip.
        card.GetGMSTPlayingCardsInstance.isBothSides = true;
        Vector3 pos = DeckGameObject.transform.parent.transform.localPosition;
        // Each draw shifts the card's parent 0.2 units left in local x, e.g. three draws move it
        // 0.6.
        pos.x -= 0.2f;
        DeckGameObject.transform.parent.transform.localPosition = pos;
        Move(DeckGameObject);

    }

    /// <summary>
    /// 場のカードがタップされた後の処理
    /// </summary>
    /// <param name="obj"></param>
    public void OnTapFieldCard(GameObject obj)
    {

        bool move = false;
        // A value of 0 means the open card is a Joker or there is none, which lets any card be
        // placed.
        int OpenDeckCardNumber = SearchDeckOpenCardNumber(obj);
        GMSolitaireCard objectCard = obj.GetComponent<GMSolitaireTrump>().GetCard;

        int cardCategory = objectCard.GetGMSTPlayingCardsInstance.category;

        // The card can also be played when the open rank equals cardMgr.CardCategoryProgress of
        // the tapped rank with a step of +1 or -1.
        if (objectCard.GetGMSTPlayingCardsInstance.suit == GMSolitaireCard.Suit.JOKER ||                                                // Jokerデッキはカードを置いても許可
            SearchDeckOpenCardNumber(obj) == 0 ||
            OpenDeckCardNumber == (cardMgr.CardCategoryProgress(cardCategory, 1)) || 
            OpenDeckCardNumber == (cardMgr.CardCategoryProgress(cardCategory, -1)))                                             // 置けるかどうかの判定処理
        {
            move = true;
        }

        if (move)
        {
            Move(obj);
            objectCard.IsMove = true;
            // Each successful field move raises the combo by one; SetUIParam adds the score using
            // the combo from before this move.
            SetUIParam(card.MainContext.ComboNumber+1);
        }
    }
    /// <summary>
    /// Unlinks target from each of its children; a child with no parents left is turned face-up,
    /// which starts its flip in Update.
    /// </summary>
    public void TurnOffParentAndChild(GameObject target)
    {
        GMSolitaireCard card = target.GetComponent<GMSolitaireTrump>().GetCard;
        foreach (GameObject ChildObject in card.GetChildList)
        {
            GMSolitaireCard childObjectCard = ChildObject.GetComponent<GMSolitaireTrump>().GetCard;
            childObjectCard.RemoveParent(target);
            if (childObjectCard.GetParentList.Count == 0)
            {
                childObjectCard.GetGMSTPlayingCardsInstance.isBothSides = true;
            }
        }
    }
    /// <summary>
    /// Target is reparented under DeckOpenCardPosition before the loop, so the loop can skip it and
    /// clear every other card left at the open position.
    /// </summary>
    public void Move(GameObject target)
    {
        TurnOffParentAndChild(target);
        ActionSetup(target);
        foreach (Transform child in DeckOpenCardPosition.transform)
        {
            if (child.gameObject != target)
            {
                cardMgr.CardRemove(child.gameObject);
                // Both the manager's record and the GameObject are removed.
                Destroy(child.gameObject);
            }
        }
        // In the bonus game the bonus controller is told about each played card.
        if (main.getMainContext.GameStatus == GMSolitaireConstant.Game.BONUS)
        {
            bonusGame.GetComponent<GMSolitaireBonus>().OnCardPlayed(target);
        }
    }

    /// <summary>
    /// 処理アクションの準備
    /// </summary>
    /// <param name="target"></param>
    private void ActionSetup(GameObject target)
    {
        main.getMainContext.GameAudio.SEPlay();
        // This checks this component's card; MoveEnd must run before the reparent below, because
        // it reads the target's original parent.
        if (card.ownPlace == GMSolitaireCard.OwnPlace.FIELD &&
            card.MyLayer == 0)
        {
            main.SetIsTreasureAnimation = true;
            MoveEnd(target.transform.parent.gameObject);
        }
        target.transform.parent = DeckOpenCardPosition.transform;
        target.transform.localScale = new Vector3(1, 1, 1);
        iTween.MoveTo(target, iTween.Hash
           (
               "x", 0f,
               "y", 0f,
               "z", 0f,
               "time", 0.5f,
               "isLocal", true
           ));
    }

    /// <param name="parent"></param>
    private void MoveEnd(Object parent)
    {
        GameObject TreasureObjectParent = (GameObject)parent;
        // The bonus is added on every call, even when the parent holds no treasure.
        card.MainContext.Score += bonus;
        if (TreasureObjectParent != null)
        {
            foreach (Transform child in TreasureObjectParent.transform)
            {
                GMSolitaireTreasure Treasure = child.gameObject.GetComponent<GMSolitaireTreasure>();
                if (Treasure == null)
                {
                    // The loop stops at the first child without a treasure component, so later
                    // children are not started.
                    return;
                }
                main.getMainContext.IsTreasureChestOpen = true;
                // The open count is set to 1 rather than increased; GMSolitaireUIMgr uses it as an
                // index into mainTimeList.
                main.getMainContext.TreasureChestOpenNum = 1;
                Treasure.SetMain = main;
                // The child's GMIdentifier ID selects which chest parent the treasure flies to.
                Treasure.SetParent = main.getMainContext.TreasureChestParentList[child.GetComponent<GMIdentifier>().ID];
                Treasure.ActionStart();
            }
        }
    }

    /// <summary>
    /// UIの処理
    /// </summary>
    /// <param name="conbo"></param>
    private void SetUIParam(int conbo)
    {
        // New score = old score + this card's score + 10 × previous combo, e.g. 100 + 5 + 10 × 2 =
        // 125, after which the combo becomes the passed value.
        card.MainContext.Score = score + card.MainContext.Score + (card.MainContext.ComboNumber * 10);
        card.MainContext.ComboNumber = conbo;
    }

    public void onTap(GameObject obj)
    {
        // Taps are ignored until the main panel is set, while a bonus move is running, or after
        // the main game has ended.
        if (main == null)
        {
            return;
        }
        if (main.getMainContext.GameStatus == GMSolitaireConstant.Game.BONUS)
        {
            if (bonusGame == null)
            {
                return;
            }
            if (bonusGame.IsMove == true)
            {
                return;
            }
        }
        else
        {
            if (main.IsGameEnd == true)
            {
                return;
            }
        }

        // A deck tap resets the combo and counts a turn; field taps act only on face-up cards.
        if (card.ownPlace == GMSolitaireCard.OwnPlace.DECK)
        {
            OnTapDeck();
            main.TouchTimeCheck();
            card.MainContext.ComboNumber = 0;
            card.MainContext.NumberOfTurns++;
        }
        else
        {
            if(card.GetGMSTPlayingCardsInstance.isBothSides == false)
            {
                return;
            }
            OnTapFieldCard(obj);
            main.TouchTimeCheck();
        }
        
    }
}
