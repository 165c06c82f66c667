/*
 * Runs the solitaire bonus round as a state machine polled by Update. BonusStageStart puts the
 * played card on the open deck, pauses the timer and hands over to the UI. BonusGameStart then
 * moves to GAME_SETUP, where Setup draws field cards until one matches the open card, builds them
 * into the bonus list and switches to RELOCATION. Cards are dealt to the field one at a time, and
 * then the timer restarts. OnCardPlayed makes each played card the new open card, and switches to
 * TEXT_PLAY when ChoiceOnACard finds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMSolitaireBonus : GMSolitaireMonoBehaviourBase {

    //展開するフィールド一覧
    [SerializeField]
    private List<GameObject> fieldPosList;
    //ストックから展開された山札
    [SerializeField]
    private GameObject DeckPos;
    //最初のおもてになっている山札
    [SerializeField]
    private GameObject openDeckPos;
    //カードを配る速度
    [SerializeField]
    private float speedToDistribute;

    private UnityEngine.GameObject trumpPrefab;
    //おもてになっているカード
    private GameObject openDeckCard;

    //listForeachのカウント
    private int loopCount;

    //既存のオブジェクトのオブジェクトのリスト
    List<GameObject> cardList = new List<GameObject>();

    private GMSolitaireUIMgr uiMgr;

    private GMSolitaireBonus.BonusGame status = BonusGame.NONE;
    private GMSolitaireMainPanel main;
    //カードの情報
    GMsolitaireCardInfo cardInfo = new GMsolitaireCardInfo();

    GMSolitaireCardMgr cardMgr = new GMSolitaireCardMgr();


    private bool isMove;
    private bool isSetup;

    /// <summary>
    /// True once the end-of-round text has started. It keeps TEXT_PLAY from repeating the text each
    /// frame and tells BonusGameStart to clear the field.
    /// </summary>
    private bool isChargeText;

    public bool IsMove
    {
        get { return this.isMove; }
    }

    void Start()
    {
    }

    void Update()
    {
        switch (status)
        {
            case GMSolitaireBonus.BonusGame.TEXT_PLAY:
                if (isChargeText) return;
                isChargeText = true;
                uiMgr.ChargeTextStart();
                break;

            case GMSolitaireBonus.BonusGame.GAME_SETUP:
                if (isSetup) return;
                Setup();
                break;

            case GMSolitaireBonus.BonusGame.GAME_START:

                break;
            case GMSolitaireBonus.BonusGame.RELOCATION:
                // The first deal sets isMove, so Update starts dealing only once; ActionEnd chains
                // the remaining cards itself.
                if (isMove) return;
                SetupDealCards();
                break;
            case GMSolitaireBonus.BonusGame.END:


                break;
            case GMSolitaireBonus.BonusGame.NONE:
                break;


        }
    }
    //再配置されるまでセットする
    private void Setup()
    {
        this.isSetup = true;
        uiMgr.IsTimeStart = false;
        this.cardInfo.CardinfoClear();
        this.cardInfo.CreateAllCardInfo();

        // One card info is drawn per field position. Setup calls itself again until
        // IsExistAnObject finds a drawn card matching the open card.
        List<GMSolitaireCard> cardInfoList = cardInfo.NrescribedCountReturn(fieldPosList.Count);

        if (IsExistAnObject(cardInfoList))
        {
            /* カードマネージャーリストクリア */
            cardMgr.GetSTBonusInstance.ResetFieldCardList();
            cardMgr.GetSTBonusInstance.BonusGameCardCreate(main, trumpPrefab, fieldPosList, DeckPos, cardInfoList, openDeckPos,this.GetComponent<GMSolitaireBonus>(), cardInfo);
             this.isSetup = false;
            status = BonusGame.RELOCATION;
        }
        else
        {
            cardInfo.CardinfoClear();
            Setup();
        }
    }
    //オープンに置かれているカードと同じカードがフィールドに存在するか
    private bool IsExistAnObject(List<GMSolitaireCard> cardInfoList)
    {
        bool isExist = false;
        // Every card is checked without stopping early; the result is true if any one matches.
        foreach (GMSolitaireCard card in cardInfoList)
        {
            if (cardMgr.ComparisonOfBoth(card, this.openDeckCard.GetComponent<GMSolitaireTrump>().GetCard))
            {
                isExist = true;
            }
        }
        return isExist;
    }
    //フィールドにカードを展開する
    private void SetupDealCards()
    {
        isMove = true;
        this.main.getMainContext.GameAudio.SEPlay();
        GameObject card = cardMgr.GetSTBonusInstance.getBonusCardList.First.Value;
        cardMgr.CardRemove(card);
        // The nth dealt card goes under fieldPosList[n]. The tween below then slides it to local
        // (0, 0, 2) over speedToDistribute seconds.
        card.transform.parent = fieldPosList[loopCount].transform;
        card.transform.localScale = new Vector3(1f, 1f, 1f);

        loopCount++;
        // ActionEnd runs after the same delay as the tween, so the next card starts as the
        // previous one lands.
        Invoke(ActionEnd, this.speedToDistribute);
        iTween.MoveTo(card, iTween.Hash("x", 0f, "y", 0f, "z", 2f, "time", this.speedToDistribute, "isLocal", true));

         


    }
    /* 移動が終わった時のメソッド */
    private void ActionEnd()
    {
        // When the bonus list is empty, dealing ends: the timer restarts, loopCount resets and the
        // state goes to NONE.
        if(cardMgr.GetSTBonusInstance.getBonusCardList.Count > 0)
        {
            SetupDealCards();
        }else
        {
            uiMgr.IsTimeStart = true;
            uiMgr.MainGameTime();
            this.isMove = false;
            this.loopCount = 0;
            status = BonusGame.NONE;
        }
        

    }
 
    //フィールドカードをすべて削除する
    private void FieldAllDalete()
    {

        foreach (GameObject obj in this.fieldPosList)
        {
            foreach (Transform card in obj.transform)
            {
                // Destroy takes effect at the end of the frame, so the children can still be
                // walked here.
                Destroy(card.gameObject);
            }
        }
        cardMgr.GetSTBonusInstance.ResetFieldCardList();
    }

    //既存のフィールドに存在するカードのobjを取る
    private void ListOfExistingCards()
    {
        this.cardList.Clear();
        foreach (GameObject obj in this.fieldPosList)
        {
            foreach (Transform card in obj.transform)
            {
                cardList.Add(card.gameObject);
            }
        }
    }
    /* ボーナス準備処理 */
    public void BonusStageStart(GameObject openCard,GMSolitaireMainPanel main,GameObject trumpPrefab , GMSolitaireUIMgr uiMgr)
    {

        this.uiMgr = uiMgr;

        this.trumpPrefab =  trumpPrefab ;

        this.main = main;

        //開けているカードがジョーカーだった場合
        if(openCard.GetComponent<GMSolitaireTrump>().GetCard.GetGMSTPlayingCardsInstance.isBothSides)
        {
            openCard.GetComponent<GMSolitaireTrump>().setUp();
        }

        //時間停止
        uiMgr.IsTimeStart = false;
        this.openDeckCard = openCard;
        openCard.GetComponent<GMSolitaireTrump>().DeckInstans = openDeckPos;
        openCard.transform.parent = openDeckPos.transform;
        openCard.transform.localScale = new Vector3(1f, 1f, 1f);
        openCard.transform.localPosition = Vector3.zero;
        //テキストを表示してスタート
        uiMgr.BonusGameStart();

    }
    //当てているカードを削除する
    public void OnCardPlayed(GameObject card)
    {
        cardMgr.CardRemove(card);
        this.openDeckCard = card;
        ListOfExistingCards();
        //おめてのカードを除けて消す

        foreach (Transform openCard in this.openDeckPos.transform)
        {
            // Every other card on the open deck is destroyed, so only the newly played card
            // remains there.
            if (this.openDeckCard != openCard.gameObject)
            {
                Destroy(openCard.gameObject);
            }

        }
        //当てるものがなかった場合
        if (cardMgr.ChoiceOnACard(this.openDeckPos, cardList, this.openDeckCard).Count == 0)
        {
            this.status = BonusGame.TEXT_PLAY;
        }
    }
   

    //ボーナスゲームの準備
    public void BonusGameStart()
    {
        //テキストを表示した後の場合
        if(this.isChargeText)
        {
            // After the text round, the old field cards are removed before new ones are drawn.
            FieldAllDalete();
        }
        this.isChargeText = false;


        this.status = BonusGame.GAME_SETUP;
    }
    private enum BonusGame
    {
        TEXT_PLAY,
        GAME_SETUP,
        GAME_START,
        RELOCATION,
        END,
        NONE

    }
}
