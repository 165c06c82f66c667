/*
 * Filters the cached user cards and master cards by the card's attribute number, and holds the
 * label texts for the filter and sub-filter buttons. The static constructor fills both label
 * dictionaries once, before the class is first used. UserCardFilter walks Cache.user.card and
 * MasterCardFilter walks Cache.mst.card. ALL keeps every entry, and SWEET, BITTER and FRESH keep
 * entries whose attribute is 1, 2 or 3. Each call builds and returns a new list in the order the
 * source dictionary enumerates, and the caches are only read.
 */
using System.Collections.Generic;

public class CardFilterLogic{

	/// <summary>
	///フィルタ選択時のFilterBtnテキスト置き換え参照用 
	/// </summary>
	public static Dictionary<CARD_FILTER_TYPE, string> filterNameDic;

	/// <summary>
	///サブフィルタ選択時のSubFilterBtnテキスト置き換え参照用 
	/// </summary>
	public static Dictionary<CARD_SUB_FILTER_TYPE, string> subFilterNameDic;


	/// <summary>
	/// The dictionaries are filled in locals and assigned to the static fields at the end, so a
	/// field is only set once it holds every entry. Add throws on a duplicate key, which would make
	/// the type initializer fail.
	/// </summary>
	static CardFilterLogic ()
	{
		// This local hides the static field of the same name, which is why the assignment below
		// qualifies the field with the class name.
		Dictionary<CARD_FILTER_TYPE, string> filterNameDic = new Dictionary<CARD_FILTER_TYPE, string> ();
		filterNameDic.Add (CARD_FILTER_TYPE.ALL,						"全タイプ");
		filterNameDic.Add (CARD_FILTER_TYPE.SWEET,						"SWEET");
		filterNameDic.Add (CARD_FILTER_TYPE.BITTER,						"BITTER");
		filterNameDic.Add (CARD_FILTER_TYPE.FRESH,						"FRESH");
		CardFilterLogic.filterNameDic = filterNameDic;

		// Sub-filter labels cover only ALL and SERIES. Neither filter method in this class reads
		// them.
		Dictionary<CARD_SUB_FILTER_TYPE , string> subFilterNameDic = new Dictionary<CARD_SUB_FILTER_TYPE, string> ();
		subFilterNameDic.Add (CARD_SUB_FILTER_TYPE.ALL,					"全タイプ");
		subFilterNameDic.Add (CARD_SUB_FILTER_TYPE.SERIES,				"シリーズ");		
		CardFilterLogic.subFilterNameDic = subFilterNameDic;
	}

	/// <summary>
	/// UserCardのfilter処理
	/// </summary>
    /// <returns>The card filter.</returns>
    /// <param name="filterType">Filter type.</param>
	public static List<UserCardData> UserCardFilter( CARD_FILTER_TYPE filterType )
	{
		// If no card matches, or filterType is a value that none of the four cases handles, the
		// method returns this empty list rather than null.
		List<UserCardData> returnUserCardDataList = new List<UserCardData>();

		switch(filterType)
		{
			case CARD_FILTER_TYPE.ALL:
                // ALL copies every cached user card without looking at its master data.
                foreach(KeyValuePair<long, UserCardData> pair in Cache.user.card)
                {
                    UserCardData user_card_data = pair.Value;
                    returnUserCardDataList.Add(user_card_data);
                }
                break;
            case CARD_FILTER_TYPE.SWEET:
                foreach (KeyValuePair<long, UserCardData> pair in Cache.user.card)
                {
                    UserCardData user_card_data = pair.Value;
                    // The attribute is read from the card's master record. For example, a card
                    // with attribute 2 is skipped here and kept by the BITTER case.
                    if (user_card_data.mstCardData.attribute == 1)
                    {
                        returnUserCardDataList.Add(user_card_data);
                    }
                }
                break;
			case CARD_FILTER_TYPE.BITTER:
                foreach (KeyValuePair<long, UserCardData> pair in Cache.user.card)
                {
                    UserCardData user_card_data = pair.Value;
                    if (user_card_data.mstCardData.attribute == 2)
                    {
                        returnUserCardDataList.Add(user_card_data);
                    }
                }
                break;
            case CARD_FILTER_TYPE.FRESH:
                foreach (KeyValuePair<long, UserCardData> pair in Cache.user.card)
                {
                    UserCardData user_card_data = pair.Value;
                    if (user_card_data.mstCardData.attribute == 3)
                    {
                        returnUserCardDataList.Add(user_card_data);
                    }
                }
                break;

		}
        return returnUserCardDataList;
	}

    /// <summary>
    /// 全カード用filter処理
    /// </summary>
    /// <returns>The card filter.</returns>
    /// <param name="filterType">Filter type.</param>
    public static List<MstCardData> MasterCardFilter(CARD_FILTER_TYPE filterType)
    {
        // Mirrors UserCardFilter, but reads the master card table, which is keyed by int, and
        // tests attribute on the master record itself.
        List<MstCardData> returnMasterCardList = new List<MstCardData>();

        switch (filterType)
        {
            case CARD_FILTER_TYPE.ALL:
                foreach (KeyValuePair<int, MstCardData> pair in Cache.mst.card)
                {
                    MstCardData master_card_data = pair.Value;
                    returnMasterCardList.Add(master_card_data);
                }
                break;
            case CARD_FILTER_TYPE.SWEET:
                foreach (KeyValuePair<int, MstCardData> pair in Cache.mst.card)
                {
                    MstCardData master_card_data = pair.Value;
                    // SWEET keeps master cards with attribute 1. BITTER keeps 2 and FRESH keeps 3.
                    if (master_card_data.attribute == 1)
                    {
                        returnMasterCardList.Add(master_card_data);
                    }
                }
                break;
            case CARD_FILTER_TYPE.BITTER:
                foreach (KeyValuePair<int, MstCardData> pair in Cache.mst.card)
                {
                    MstCardData master_card_data = pair.Value;
                    if (master_card_data.attribute == 2)
                    {
                        returnMasterCardList.Add(master_card_data);
                    }
                }
                break;
            case CARD_FILTER_TYPE.FRESH:
                foreach (KeyValuePair<int, MstCardData> pair in Cache.mst.card)
                {
                    MstCardData master_card_data = pair.Value;
                    if (master_card_data.attribute == 3)
                    {
                        returnMasterCardList.Add(master_card_data);
                    }
                }
                break;

        }
        return returnMasterCardList;
    }
}
