/*
 * Comparison functions for sorting user cards and master cards, plus the label texts for the sort
 * buttons. A negative result puts a before b, a positive result puts b first, and zero means
 * equal. GetUserSortParam picks a chain of tie-breaker keys from the first key and gives each key
 * the same order through SortSetting. It then asks GetUserParam key by key until one key tells the
 * cards apart. GetMasterSortParam and GetMasterParam do the same for master cards, with three keys
 * and fewer supported sort types.
 */
using System.Collections.Generic;

public class CardSortLogic {

	/// <summary>
	/// 属性選択時のSortBtnテキスト置き換え参照用
	/// </summary>
	public static Dictionary<CARD_SORT_TYPE, string> sortNameDic;

	/// <summary>
	/// 順序選択時のSortBtnテキスト置き換え参照用
	/// </summary>
	public static Dictionary<CARD_ORDER, string> orderNameDic;

	static CardSortLogic ()
	{
		Dictionary<CARD_SORT_TYPE , string> sortNameDic = new Dictionary<CARD_SORT_TYPE, string> ();
		sortNameDic.Add (CARD_SORT_TYPE.CARD_ID,					"キャラクター");
		sortNameDic.Add (CARD_SORT_TYPE.RARE,						"レアリティ");
		sortNameDic.Add (CARD_SORT_TYPE.LEVEL,						"レベル");
		sortNameDic.Add (CARD_SORT_TYPE.RELEASED_PANEL_COUNT,		"パネル解放数");
		sortNameDic.Add (CARD_SORT_TYPE.NEW,						"入手順");
		sortNameDic.Add (CARD_SORT_TYPE.ATTRIBUTE,					"属性");

		sortNameDic.Add (CARD_SORT_TYPE.ATTRIBUTE_ALL,				"合計値");
		sortNameDic.Add (CARD_SORT_TYPE.ATTRIBUTE_SWEET,			"Sweet");
		sortNameDic.Add (CARD_SORT_TYPE.ATTRIBUTE_BITTER,			"Bitter");
		sortNameDic.Add (CARD_SORT_TYPE.ATTRIBUTE_FRESH,			"Fresh");

		CardSortLogic.sortNameDic = sortNameDic;

		Dictionary<CARD_ORDER , string> orderNameDic = new Dictionary<CARD_ORDER, string> ();
		orderNameDic.Add (CARD_ORDER.ASCEND,						"▲ 昇順");
		orderNameDic.Add (CARD_ORDER.DESCEND,						"▼ 降順");		
		CardSortLogic.orderNameDic = orderNameDic;
	}

	/// <summary>
	/// The key chain depends on the first key. For RARE it is RARE, ATTRIBUTE_ALL, CARD_ID, NOT,
	/// and for ATTRIBUTE_ALL it is ATTRIBUTE_ALL, RARE, CARD_ID, NOT. For anything else, such as
	/// LEVEL, it is LEVEL, RARE, ATTRIBUTE_ALL, CARD_ID.
	/// </summary>
	public static int GetUserSortParam( CARD_SORT_TYPE firstSortType, CARD_ORDER order , UserCardData a , UserCardData b )
	{
		CARD_SORT_TYPE secondSortType = CARD_SORT_TYPE.NOT;
		CARD_SORT_TYPE thirdSortType = CARD_SORT_TYPE.NOT;
		CARD_SORT_TYPE fourthSortType = CARD_SORT_TYPE.NOT;

		switch( firstSortType ){
			case CARD_SORT_TYPE.RARE:
				secondSortType = CARD_SORT_TYPE.ATTRIBUTE_ALL;
				thirdSortType = CARD_SORT_TYPE.CARD_ID;
				fourthSortType = CARD_SORT_TYPE.NOT;
				break;
			case CARD_SORT_TYPE.ATTRIBUTE_ALL:
				secondSortType = CARD_SORT_TYPE.RARE;
				thirdSortType = CARD_SORT_TYPE.CARD_ID;
				fourthSortType = CARD_SORT_TYPE.NOT;
				break;
			default:
				secondSortType = CARD_SORT_TYPE.RARE;
				thirdSortType = CARD_SORT_TYPE.ATTRIBUTE_ALL;
				fourthSortType = CARD_SORT_TYPE.CARD_ID;
				break;
		}

		// Every key shares the same order, so ASCEND reverses the tie-breakers as well as the
		// first key.
		SortSetting[] sortSettings = new SortSetting []{
			new SortSetting( firstSortType ,order ) ,
			new SortSetting( secondSortType , order ) ,
			new SortSetting( thirdSortType , order ) ,
			new SortSetting( fourthSortType , order )
		};

		int sortParam = 0;

		// The first non-zero key decides the result. If every key ties, the result is 0.
		foreach( SortSetting sortSetting in sortSettings ){
			sortParam = GetUserParam( sortSetting , a , b );
			if( sortParam != 0 ){
				break;
			}
		}

		return sortParam;

	}

	/// <summary>
	/// Sort types without a case here, such as NOT, leave 0, so that key never decides.
	/// </summary>
	private static int GetUserParam( SortSetting sortSetting  , UserCardData a , UserCardData b )
	{
		int sortParam = 0;

		switch( sortSetting.sortType )
		{
			case CARD_SORT_TYPE.NEW:
				if( a.cardUniqueId == b.cardUniqueId ){
					sortParam = 0;
				}else {
					// Only the sign of the id difference is kept. For example, a=5 and b=9 gives
					// 1, so the larger cardUniqueId comes first before any ASCEND flip.
					sortParam = (a.cardUniqueId - b.cardUniqueId) < 0 ? 1 : -1;
				}
			break;

			case CARD_SORT_TYPE.CARD_ID:
				// This is the plain difference, so the smaller cardId comes first before any flip.
				sortParam = a.cardId - b.cardId;
			break;

			case CARD_SORT_TYPE.RARE:
				// The difference is negated so that the higher value comes first. For example,
				// rarityId 3 against 1 gives -2, so a comes first. LEVEL, ATTRIBUTE_ALL, the three
				// per-attribute values and RELEASED_PANEL_COUNT follow the same pattern.
				sortParam = -( a.mstCardData.rarityId - b.mstCardData.rarityId );
			break;

			case CARD_SORT_TYPE.LEVEL:
				sortParam = -( a.level - b.level );
			break;

			case CARD_SORT_TYPE.ATTRIBUTE_ALL:
				sortParam = -( a.totalValue - b.totalValue );
			break;

			case CARD_SORT_TYPE.ATTRIBUTE_SWEET:
			{
				sortParam = -( a.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.SWEET) - b.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.SWEET) );
				break;
			}
			case CARD_SORT_TYPE.ATTRIBUTE_BITTER:
			{
				sortParam = -( a.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.BITTER) - b.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.BITTER) );
				break;
			}
			case CARD_SORT_TYPE.ATTRIBUTE_FRESH:
			{
				sortParam = -( a.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.FRESH) - b.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.FRESH) );
				break;
			}
			case CARD_SORT_TYPE.ATTRIBUTE:
				// The attribute number is not negated, so a lower attribute comes first before any
				// flip.
				sortParam = a.mstCardData.attribute - b.mstCardData.attribute;
			break;
			case CARD_SORT_TYPE.RELEASED_PANEL_COUNT:
				sortParam = -(a.releasedPanelCount - b.releasedPanelCount);
			break;
		}

		// ASCEND inverts every key. For example, LEVEL with a=10 and b=20 gives -(10-20)=10, which
		// the flip turns to -10, so the lower level comes first.
		if(sortSetting.order == CARD_ORDER.ASCEND ){
			sortParam *= -1;
		}

		return sortParam;
	}

	/// <summary>
	/// For RARE the chain is RARE, CARD_ID, ATTRIBUTE, and for CARD_ID it is CARD_ID, RARE,
	/// ATTRIBUTE. For any other first key it is that key, RARE, CARD_ID, which means CARD_ID, RARE
	/// and ATTRIBUTE are the only types that give non-zero results here.
	/// </summary>
	public static int GetMasterSortParam( CARD_SORT_TYPE firstSortType, CARD_ORDER order , MstCardData a , MstCardData b )
	{
		CARD_SORT_TYPE secondSortType = CARD_SORT_TYPE.NOT;
		CARD_SORT_TYPE thirdSortType = CARD_SORT_TYPE.NOT;
		switch( firstSortType )
		{
			case CARD_SORT_TYPE.RARE:
				secondSortType = CARD_SORT_TYPE.CARD_ID;
				thirdSortType = CARD_SORT_TYPE.ATTRIBUTE;
				break;
			case CARD_SORT_TYPE.CARD_ID:
				secondSortType = CARD_SORT_TYPE.RARE;
				thirdSortType = CARD_SORT_TYPE.ATTRIBUTE;
				break;
			default:
				secondSortType = CARD_SORT_TYPE.RARE;
				thirdSortType = CARD_SORT_TYPE.CARD_ID;
				break;
		}

		SortSetting[] sortSettings = new SortSetting []{
			new SortSetting( firstSortType, order ) ,
			new SortSetting( secondSortType, order ) ,
			new SortSetting( thirdSortType, order )
		};

		int sortParam = 0;

		foreach( SortSetting sortSetting in sortSettings ){
			sortParam = GetMasterParam( sortSetting , a , b );
			if( sortParam != 0 ){
				break;
			}
		}

		return sortParam;
	}

	private static int GetMasterParam( SortSetting sortSetting , MstCardData a , MstCardData b )
	{
		int sortParam = 0;

		// Only these three types are compared. Any other type yields 0, and the order falls
		// through to the next key.
		switch( sortSetting.sortType )
		{
			case CARD_SORT_TYPE.CARD_ID:
				sortParam = a.cardId - b.cardId;
			break;

			case CARD_SORT_TYPE.RARE:
				sortParam = -( a.rarityId - b.rarityId );
			break;
			case CARD_SORT_TYPE.ATTRIBUTE:
				sortParam = a.attribute - b.attribute;
			break;

		}


		if(sortSetting.order == CARD_ORDER.ASCEND ){
			sortParam *= -1;
		}

		return sortParam;
	}

	/// <summary>
	/// Pairs a sort key with its direction. The order defaults to ASCEND when it is omitted, though
	/// both chain builders in this class pass it explicitly.
	/// </summary>
	public class SortSetting{
		public readonly CARD_SORT_TYPE sortType;
		public readonly CARD_ORDER order;

		public SortSetting( CARD_SORT_TYPE sortType , CARD_ORDER order = CARD_ORDER.ASCEND )
		{
			this.sortType = sortType;
			this.order = order;
		}
	}

}
