/*
 * Provides comparison functions for sorting room shop items and stored room items, plus the label
 * tables for the sort dropdowns. Each public comparer builds a chain of up to four keys, starting
 * with the chosen key and adding tie-breakers. It returns the first non-zero result from the
 * private per-key comparer. Keys a comparer doesn't handle, including NOT, give 0, so padding the
 * chain with NOT adds no ordering. A negative result puts a first.
 */
using System.Collections.Generic;

/// <summary>
/// 部屋アイテムのソートロジック.
/// </summary>
public abstract class RoomSortLogic {
	/// <summary>
	/// ショップアイテムのソートオプション.
	/// </summary>
	public static readonly Dictionary<ROOM_ITEM_SORT_TYPE, string> SHOP_ITEM_SORT_OPTIONS =
		new Dictionary<ROOM_ITEM_SORT_TYPE, string> () {
			{ ROOM_ITEM_SORT_TYPE.NEW			, "新着順" },
			{ ROOM_ITEM_SORT_TYPE.HIGH_PRICE	, "価格が高い順" },
			{ ROOM_ITEM_SORT_TYPE.LOW_PRICE		, "価格が低い順" },
		};

	/// <summary>
	/// ストレージアイテムのソートオプション.
	/// </summary>
	public static readonly Dictionary<ROOM_ITEM_SORT_TYPE, string> STORAGE_ITEM_SORT_OPTIONS =
		new Dictionary<ROOM_ITEM_SORT_TYPE, string> () {
			{ ROOM_ITEM_SORT_TYPE.NEW			, "入手順" },
			{ ROOM_ITEM_SORT_TYPE.HIGH_PRICE	, "売値が高い順" },
			{ ROOM_ITEM_SORT_TYPE.LOW_PRICE		, "売値が低い順" },
		};

	/// <summary>
	/// 開発中以外のアイテム、ショップアイテムの内容削除
	/// </summary>
	/// <param name="list">List.</param>
	private void SetOpenItemList(List<MstRoomShopItemData> list) {
		// Walking backwards lets RemoveAt drop closed items without shifting the entries still to
		// be checked.
		for (int i = list.Count-1; i >= 0; i--) {
			var mstData = list [i];
			if (mstData.isOpen == false) {
				list.RemoveAt (i);
			}
		}
	}

	/// <summary>
	/// ショップアイテムのソート
	/// </summary>
	/// <returns>The by sort order.</returns>
	/// <param name="firstSortType">First sort type.</param>
	/// <param name="a">比較アイテムA.</param>
	/// <param name="b">比較アイテムB.</param>
	public static int GetShopSortParam(ROOM_ITEM_SORT_TYPE firstSortType,
		MstRoomShopItemData a, MstRoomShopItemData b) {
		ROOM_ITEM_SORT_TYPE sort1 = ROOM_ITEM_SORT_TYPE.NOT;
		ROOM_ITEM_SORT_TYPE sort2 = ROOM_ITEM_SORT_TYPE.NOT;
		ROOM_ITEM_SORT_TYPE sort3 = ROOM_ITEM_SORT_TYPE.NOT;

		switch (firstSortType) {
		// Choosing SHOP_ITEM_ID leaves the chain with that single key.
		case ROOM_ITEM_SORT_TYPE.SHOP_ITEM_ID:
			sort1 = ROOM_ITEM_SORT_TYPE.NOT;
			sort2 = ROOM_ITEM_SORT_TYPE.NOT;
			sort3 = ROOM_ITEM_SORT_TYPE.NOT;
			break;
		default:
			// Every other key falls back to ascending shop item id. For example, two items both
			// priced 300 under HIGH_PRICE, with ids 12 and 7, put id 7 first.
			sort1 = ROOM_ITEM_SORT_TYPE.SHOP_ITEM_ID;
			sort2 = ROOM_ITEM_SORT_TYPE.NOT;
			sort3 = ROOM_ITEM_SORT_TYPE.NOT;
			break;
		}

		// 実施リスト.
		var sortList = new ROOM_ITEM_SORT_TYPE[] {
			firstSortType, sort1, sort2, sort3
		};

		var result = 0;
		foreach (var sortType in sortList) {
			result = GetShopParam (sortType, a, b);
			// The first key that tells the items apart decides the order, and if every key gives 0
			// the items compare equal.
			if (result != 0) {
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// ショップアイテムのソート種別ごとの比較値.
	/// </summary>
	/// <returns>比較値.</returns>
	/// <param name="sortType">Sort type.</param>
	/// <param name="a">比較アイテムA.</param>
	/// <param name="b">比較アイテムB.</param>
	private static int GetShopParam(ROOM_ITEM_SORT_TYPE sortType,
		MstRoomShopItemData a, MstRoomShopItemData b) {
		var result = 0;

		switch (sortType) {
		case ROOM_ITEM_SORT_TYPE.NEW:
			// NEW puts the later start_date first, so a later a gives -1.
			if (a.start_date < b.start_date) {
				result = 1;
			}
			if (a.start_date > b.start_date) {
				result = -1;
			}
			break;
		case ROOM_ITEM_SORT_TYPE.HIGH_PRICE:
			// Negating the difference sorts higher prices first: prices 500 and 300 give -200, so
			// a comes first.
			result = -(a.priceRegular - b.priceRegular);
			break;
		case ROOM_ITEM_SORT_TYPE.LOW_PRICE:
			result = a.priceRegular - b.priceRegular;
			break;
		case ROOM_ITEM_SORT_TYPE.ITEM_ID:
			result = (int)a.mstItem.room_item_id - (int)b.mstItem.room_item_id;
			break;
		case ROOM_ITEM_SORT_TYPE.SHOP_ITEM_ID:
			result = a.room_shop_item_id - b.room_shop_item_id;
			break;
		}
		return result;
	}

	/// <summary>
	/// ストレージアイテムのソート.
	/// </summary>
	/// <returns>The by sort order.</returns>
	/// <param name="firstSortType">First sort type.</param>
	/// <param name="a">比較アイテムA.</param>
	/// <param name="b">比較アイテムB.</param>
	public static int GetStorageSortParam(ROOM_ITEM_SORT_TYPE firstSortType,
		UserRoomItemData a, UserRoomItemData b) {
		ROOM_ITEM_SORT_TYPE sort1 = ROOM_ITEM_SORT_TYPE.NOT;
		ROOM_ITEM_SORT_TYPE sort2 = ROOM_ITEM_SORT_TYPE.NOT;
		ROOM_ITEM_SORT_TYPE sort3 = ROOM_ITEM_SORT_TYPE.NOT;

		switch (firstSortType) {
		case ROOM_ITEM_SORT_TYPE.ITEM_ID:
			// For storage, item id and acquisition order break ties for each other, and the price
			// keys use item id and then acquisition order.
			sort1 = ROOM_ITEM_SORT_TYPE.NEW;
			sort2 = ROOM_ITEM_SORT_TYPE.NOT;
			sort3 = ROOM_ITEM_SORT_TYPE.NOT;
			break;
		case ROOM_ITEM_SORT_TYPE.NEW:
			sort1 = ROOM_ITEM_SORT_TYPE.ITEM_ID;
			sort2 = ROOM_ITEM_SORT_TYPE.NOT;
			sort3 = ROOM_ITEM_SORT_TYPE.NOT;
			break;
		default:
			sort1 = ROOM_ITEM_SORT_TYPE.ITEM_ID;
			sort2 = ROOM_ITEM_SORT_TYPE.NEW;
			sort3 = ROOM_ITEM_SORT_TYPE.NOT;
			break;
		}

		// 実施リスト.
		var sortList = new ROOM_ITEM_SORT_TYPE[] {
			firstSortType, sort1, sort2, sort3
		};

		var result = 0;
		foreach (var sortType in sortList) {
			result = GetStorageParam (sortType, a, b);
			if (result != 0) {
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// ストレージアイテムのソート種別ごとの比較値.
	/// </summary>
	/// <returns>比較値.</returns>
	/// <param name="sortType">Sort type.</param>
	/// <param name="a">比較アイテムA.</param>
	/// <param name="b">比較アイテムB.</param>
	private static int GetStorageParam(ROOM_ITEM_SORT_TYPE sortType,
		UserRoomItemData a, UserRoomItemData b) {
		var result = 0;

		switch (sortType) {
		case ROOM_ITEM_SORT_TYPE.NEW:
			// NEW orders stored items by createdAt, newest first.
			if (a.createdAt < b.createdAt) {
				result = 1;
			}
			if (a.createdAt > b.createdAt) {
				result = -1;
			}
			break;
		case ROOM_ITEM_SORT_TYPE.ITEM_ID:
			result = (int)a.room_item_id - (int)b.room_item_id;
			break;
		case ROOM_ITEM_SORT_TYPE.HIGH_PRICE:
			// Storage prices use the master sale_price, highest first: 200 and 800 give 600, so b
			// comes first.
			result = -(a.mstItem.sale_price - b.mstItem.sale_price);
			break;
		case ROOM_ITEM_SORT_TYPE.LOW_PRICE:
			result = a.mstItem.sale_price - b.mstItem.sale_price;
			break;
		}
		return result;
	}
}
