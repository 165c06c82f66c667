/*
 * Builds a pool of card records and hands them out at random without replacement.
 * CreateAllCardInfo appends 13 ranked cards for each of four suits plus two Jokers, skipping the
 * first suit on NOVICE difficulty. SetCardInfo then stamps placement, face-up state and context
 * onto a drawn card. GetCard and NrescribedCountReturn remove what they return, so the pool
 * shrinks with each draw. ClearAllCardsInfo leaves the list null, so the instance must not be used
 * for the pool afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMsolitaireCardInfo
{
    List<GMSolitaireCard> cardInfoList = new List<GMSolitaireCard>();
    /// <summary>
    /// Image-name prefixes for suit positions 0 to 3; the Joker pass at index 4 never reads this
    /// array.
    /// </summary>
    string[] imageNameList = new string[]
    {
        "s",
        "h",
        "c",
        "d"
    };

    public int getCardInfoListCount
    {
        get { return cardInfoList.Count; }
    }


    public void CreateAllCardInfo(GMSolitaireMainContext context = null)
    {
        // Indexes 0 to 3 build the ranked suits and index 4 builds the two Jokers; calling this
        // again without clearing appends a second full set.
        for (int j = 0; j < 5; j++)
        {
            // On the easiest difficulty (NOVICE) the suit at index 0 is left out, leaving 41 cards
            // instead of 54 (the Joker loop below adds two cards).
            if (context != null &&
                context.getDifficultyData.difficulty == GMSolitaireConstant.GameDifficulty.NOVICE &&
                j == 0)
            {
                continue;
            }
            if (j == 4)
            {
                for (int j2 = 0; j2 < 2; j2++)
                {
                    GMSolitaireCard cardInfo = new GMSolitaireCard();
                    // Jokers get no category here, only a suit and an image name.
                    cardInfo.GetGMSTPlayingCardsInstance.suit = (GMSolitaireCard.Suit)j;
                    // Joker images are numbered from 1, giving "j1" and "j2".
                    cardInfo.GetGMSTPlayingCardsInstance.image = "j" + (j2 + 1);
                    cardInfoList.Add(cardInfo);
                }
                continue;
            }
            for (int i = 1; i <= 13; i++)
            {
                // インスタンスの生成
                GMSolitaireCard cardInfo = new GMSolitaireCard();
                // 値を登録
                cardInfo.GetGMSTPlayingCardsInstance.suit = (GMSolitaireCard.Suit)j;
                cardInfo.GetGMSTPlayingCardsInstance.category = i;
                // Image names join prefix and rank, e.g. j = 1 and i = 12 give "h12".
                cardInfo.GetGMSTPlayingCardsInstance.image = imageNameList[j] + i;
                // リストに登録
                cardInfoList.Add(cardInfo);
            }
        }
    }

    /// <summary>
    /// The layer is recorded only for FIELD cards; cards in other places keep their existing
    /// MyLayer.
    /// </summary>
    public void SetCardInfo(GMSolitaireCard card, GMSolitaireCard.OwnPlace ownPlace,bool isBothSides,GMSolitaireMainContext context, GMSolitaireConstant.CreateFieldLayer layer = GMSolitaireConstant.CreateFieldLayer.NONE)
    {
        if(ownPlace == GMSolitaireCard.OwnPlace.FIELD)
        {
            card.MyLayer = layer;
        }
        card.GetGMSTPlayingCardsInstance.isBothSides = isBothSides;
        card.ownPlace = ownPlace;
        card.MainContext = context;
    }

    /// <summary>
    /// Each card comes from GetCard, so count must not exceed the pool size; on an empty pool the
    /// list index lookup throws.
    /// </summary>
    public List<GMSolitaireCard> NrescribedCountReturn(int count)
    {
        List<GMSolitaireCard> cards = new List<GMSolitaireCard>();
        for (int i = 0;i < count; i++)
        {
            cards.Add(GetCard());   
        }
        return cards;
    }

    /// <summary>
    /// ランダムにカードを1枚取り出します
    /// </summary>
    /// <returns></returns>
    public GMSolitaireCard GetCard()
    {
        GMSolitaireCard card = null;

        // Random.Range with int bounds excludes the upper bound, so the index stays within 0 to
        // Count - 1 while the list is non-empty.
        card = cardInfoList[Random.Range(0, cardInfoList.Count)];
        // Removing the drawn card keeps draws from repeating until the pool is filled again.
        cardInfoList.Remove(card);

        return card;
    }
    public void CardinfoClear()
    {
        cardInfoList.Clear();
    }

    /// <summary>
    /// 全てのCardInfoの  消去
    /// </summary>
    public void ClearAllCardsInfo()
    {
        cardInfoList.Clear();
        cardInfoList = null;
    }
}
