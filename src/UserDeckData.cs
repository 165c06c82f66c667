/// <summary>
/// デッキデータ
/// </summary>
public class UserDeckData : UserDeckDataBase
{
	/// <summary>
	/// The base constructor runs first and fills the slots from Cache.user.card, so the cards must
	/// already be cached. The deck number and name are set afterwards.
	/// </summary>
	public UserDeckData(AppData deckParam) : base(deckParam)
	{
		deckNo = (int)deckParam["deck_no"];				// デッキ番号
		name = (string)deckParam["name"];					// デッキ名
	}

	/// <summary>
	/// デッキ番号
	/// </summary>
	public override int deckNo { get; protected set;}
	/// <summary>
	/// デッキ名
	/// </summary>
	public override string name { get; protected set;}
}

/// <summary>
/// Shared loading for decks. It reads five slot card ids, resolves them against the user's card
/// cache, and sums the per-attribute totals of the resolved cards.
/// </summary>
public abstract class UserDeckDataBase
{
	public UserDeckDataBase(AppData deckParam)
	{
        id = (int)deckParam["id"];

        userId = (int)deckParam["user_id"];

        string key = string.Empty;
        string slotKey = "slot_no";
        int cardId = -1;
        UserCardData cardData = null;

        // Slots are numbered 1 to 5 and read from keys slot_no1 to slot_no5. Every slot gets an
        // entry in both slotDic and cardIdDic, even when empty.
        for (int i = 1; i <= 5; i++)
        {
            key = slotKey + i.ToString();

            cardId = -1;
            // An empty slot value leaves cardId at -1, and that -1 is still stored in cardIdDic.
            if ((string)deckParam[key] != null)
            {
                cardId = (int)deckParam[key];
            }

            cardData = null;
            // An id that is not cached, including -1, stores null in slotDic and is left out of
            // cardList, but its id is kept in cardIdDic.
            if (Cache.user.card.ContainsKey(cardId) && Cache.user.card[cardId] != null)
            {
                cardData = Cache.user.card[cardId];
            }
            slotDic.Add(i, cardData);
            cardIdDic.Add(i, cardId);

            if (cardData != null)
            {
                cardList.Add(cardData);
            }
        }

        // Must run after the slot loop, since the totals are summed from slotDic.
        SetAttribute();
	}

	/// <summary>
	/// デッキ番号
	/// </summary>
	public abstract int deckNo { get; protected set;}

	/// <summary>
	/// デッキ名
	/// </summary>
	public abstract string name { get; protected set;}

	/// <summary>
	/// ユニークid
	/// </summary>
	public int id { get; private set; }

	/// <summary>
	/// ユーザーID
	/// </summary>
	public int userId { get; private set; }

	/// <summary>
	/// スロット別のカードデータ
	/// </summary>
	public System.Collections.Generic.Dictionary<int, UserCardData> slotDic = new System.Collections.Generic.Dictionary<int, UserCardData>();
	/// <summary>
	/// Holds only the resolved cards, in slot order, so its count can be below five.
	/// </summary>
	public System.Collections.Generic.List<UserCardData> cardList = new System.Collections.Generic.List<UserCardData>();
    public System.Collections.Generic.Dictionary<int, long> cardIdDic = new System.Collections.Generic.Dictionary<int, long>();

    /// <summary>
    /// リーダーカードのユニークID
    /// </summary>
    public long leaderCardUniqueId
    {
        // Slot 1 holds the leader. The result is -1 when that slot is empty or its card was not
        // cached.
        get
        {
            int slotNo = 1;
            if (slotDic.ContainsKey(slotNo) && slotDic[slotNo] != null)
            {
                return slotDic[slotNo].cardUniqueId;
            }
            return -1L;
        }
    }

    /// <summary>
    /// リーダーカードデータ
    /// </summary>
    public UserCardData leaderCardData
    {
        get
        {
            UserCardData card = null;
            // Looks the leader up again in the cache by unique id, so a card removed from the
            // cache after construction yields null.
            if (Cache.user.card.ContainsKey(leaderCardUniqueId))
            {
                card = Cache.user.card[leaderCardUniqueId];
            }
            return card;
        }
    }

	/// <summary>
	/// 赤属性の総合値
	/// </summary>
	public int totalAttributeValueRed { get; private set; }

	/// <summary>
	/// 青属性の総合値
	/// </summary>
	public int totalAttributeValueBlue { get; private set; }

	/// <summary>
	/// 黄属性の総合値
	/// </summary>
	public int totalAttributeValueYellow { get; private set; }

	/// <summary>
	/// 属性値合計
	/// </summary>
	public int totalAttributeValueAll { get { return totalAttributeValueRed + totalAttributeValueBlue + totalAttributeValueYellow; } }

	/// <summary>
	/// 属性値の再計算とセット
	/// </summary>
	private void SetAttribute()
	{
		totalAttributeValueRed = 0;
		totalAttributeValueBlue = 0;
		totalAttributeValueYellow = 0;
		foreach (var data in slotDic)
		{
			if (data.Value == null)
			{
				continue;
			}
			// Sweet, bitter and fresh feed the red, blue and yellow totals. For example, two cards
			// with sweet values 30 and 50 give a red total of 80.
			totalAttributeValueRed += data.Value.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.SWEET);
			totalAttributeValueBlue += data.Value.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.BITTER);
			totalAttributeValueYellow += data.Value.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.FRESH);
		}
	}

	/// <summary>
	/// 引数指定で属性別の値を返す
	/// </summary>
	/// <param name="attribute">属性</param>
	public int GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE attribute)
	{
		switch (attribute)
		{
			case DEFINE_APP.COMMON.ATTRIBUTE.SWEET:
				return totalAttributeValueRed;
			case DEFINE_APP.COMMON.ATTRIBUTE.BITTER:
				return totalAttributeValueBlue;
			case DEFINE_APP.COMMON.ATTRIBUTE.FRESH:
				return totalAttributeValueYellow;
		}
		// Any other attribute yields 0.
		return 0;
	}

	/// <summary>
	/// カードがセットされているかどうか
	/// </summary>
	public bool IsSetCard ()
	{
		// True when at least one slot resolved to a cached card, not merely when a slot id was
		// present.
		return !(cardList.Count == 0);
	}

}
