/*
 * Holds one item listing in a room shop and answers purchase questions about it. SetData resolves
 * the linked room item from the item master, so that master must already be loaded, and max_count
 * and purchaseRank read shared masters again on each access. A sale chosen elsewhere can be
 * attached with SetSaleData, after which GetPresentItemPrice applies its discount.
 * CheckPurchaseBlock combines the rank, currency and ownership checks into one verdict.
 */
using System;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 部屋ショップアイテムマスターデータ
/// </summary>
public class MstRoomShopItemData : MstBaseData
{

	public MstRoomShopItemData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_shop_itemマスタID
	/// </summary>
	public int room_shop_item_id { get; protected set; }

	/// <summary>
	/// m_room_shopマスタID
	/// </summary>
	public int room_shop_id { get; protected set; }

	/// <summary>
	/// m_room_itemマスタID
	/// </summary>
	public int room_item_id { get; protected set; }

	/// <summary>
	/// 消費価格のカテゴリID (既存のガチャ/ショップ部分で定義されている値)
	/// </summary>
	public int consume_category_id { get; protected set; }

	/// <summary>
	/// えらべるキャンディの価格のデフォルト値
	/// </summary>
	public int priceRegular { get; protected set; }

	/// <summary>
	/// 販売開始日時
	/// </summary>
	public DateTime? start_date { get; protected set; }

	/// <summary>
	/// 販売終了日時
	/// </summary>
	public DateTime? end_date { get; protected set; }

	/// <summary>
	/// 追加日時
	/// </summary>
	public DateTime? created_at { get; protected set; }

	/// <summary>
	/// マスタIDm_room_purchase_cap
	/// </summary>
	public int room_purchase_cap_id { get; protected set; }

	//以下拡張

	/// <summary>紐づくアイテムマスタ</summary>
	public MstRoomItemData mstItem { get; protected set; }

	/// <summary>このアイテムに紐づくセール情報</summary>
	public MstRoomSaleData saleData { get; protected set; }

	//アイテム所持上限
	public int max_count
	{
		get
		{
			// Indexes the item master directly by room_item_id, so the item must exist there.
			return Cache.mst.room.item[room_item_id].max_count;
		}
	}

	public bool isNew
	{
		// NEW applies only to rank-gated items the user can buy. It is true on the first shop
		// visit, when the rank stored at last access was below this item's requirement, or when
		// the last access predates start_date and start_date has now been reached.
		get
		{
			//そもそも購入制限されている
			if (purchaseRank <= 1) { return false; }
			//権限を満たしてない
			if (Cache.user.param.rank < purchaseRank) { return false; }
			//アクセス履歴がない
			if (!Cache.kvsUser.IsRoomShopAccess(room_shop_id)) { return true; }
			int recentRank = Cache.kvsUser.GetRoomShopAccessRank(room_shop_id);
			if (recentRank < this.purchaseRank)
			{
				return true;
			}
			long recentDateTicks = Cache.kvsUser.GetRoomShopAccessDateTicks(room_shop_id);
			long startDateTicks = start_date.Value.Ticks;
			if (recentDateTicks < startDateTicks)
			{
				if (AppDateTime.Now.Ticks >= startDateTicks)
				{
					return true;
				}
			}
			return false;

		}
	}

	/// <summary>アイテムに紐づく購入制限情報</summary>
	public MstRoomPurchaseCapData purchaseCap
	{
		get
		{
			if (Cache.mst.room.roomPurchaseCap.ContainsKey(room_purchase_cap_id))
			{
				return Cache.mst.room.roomPurchaseCap[room_purchase_cap_id];
			}
			return null;
		}
	}

	/// <summary> 購入に必要キャラレア度 </summary>
	public int purchaseRank
	{
		get
		{
			// キャラレア度購入不可
			if (purchaseCap != null && purchaseCap.cap_type == DEFINE_APP.ROOM.CAP_TYPE.RANK)
			{
				return purchaseCap.cap_value;
			}
			return 1;
		}
	}

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_shop_item_id = (int)appData["room_shop_item_id"];
		room_shop_id = (int)appData["room_shop_id"];
		room_item_id = (int)appData["room_item_id"];
		consume_category_id = (int)appData["consume_category_id"];
		priceRegular = (int)appData["price"];
		start_date = appData["start_date"].isNull ? default(DateTime?) : (DateTime)appData["start_date"];
		end_date = appData["end_date"].isNull ? default(DateTime?) : (DateTime)appData["end_date"];
		created_at = appData["created_at"].isNull ? default(DateTime?) : (DateTime)appData["created_at"];
		room_purchase_cap_id = (int)appData["room_purchase_cap_id"];

		// A missing item only logs an error, and mstItem then stays null.
		if (Cache.mst.room.item.ContainsKey(room_item_id))
		{
			mstItem = Cache.mst.room.item[room_item_id];
		}
		else
		{
			AppDebug.LogError("[MstRoomShopItemData] m_room_itemに存在しないショップアイテム -> " + room_item_id, "Develop");
		}
	}

	/// <summary>このアイテムが開催中かどうか</summary>
	public bool isOpen
	{
		get
		{
			// No end_date means the item is always on sale, whatever its start_date.
			if (end_date.HasValue == false)
			{
				return true;
			}
			return AppDateTime.IsWithIn(start_date.Value, end_date.Value);
		}
	}

	/// <summary>
	/// 割引価格情報を設定する
	/// </summary>
	public void SetSaleData(MstRoomSaleData saleData)
	{
		this.saleData = saleData;
	}

	/// <summary>アイテムの購入価格を計算する</summary>
	public int GetPresentItemPrice()
	{
		int price = priceRegular;
		if (this.saleData != null)
		{
			// Example: a price of 1000 at discount_rate 15 gives 1000 × 0.85 = 850, and 999 at 33
			// gives 669.33, rounded to 669.
			price = Mathf.RoundToInt(priceRegular * ((100 - saleData.discount_rate) / 100f));
		}
		return price;
	}

	/// <summary>アイテムの購入価格を計算する</summary>
	public int GetPresentItemPrice(MstRoomSaleData saleData)
	{
		int price = priceRegular;
		// Uses the same calculation as the parameterless overload, but with the sale passed in
		// instead of the attached saleData; null means the regular price.
		if (saleData != null)
		{
			price = Mathf.RoundToInt(priceRegular * ((100 - saleData.discount_rate) / 100f));
		}
		return price;
	}

	/// <summary>
	/// アイテムを購入できるかどうかを判定する
	/// </summary>
	public DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE CheckPurchaseBlock(MstRoomSaleData saleData,int plusMoney = 0)
	{
		// Checks run in a fixed order and the first failure is returned: rank, then currency, then
		// owned count, with CAN only when all pass. The cap row is indexed directly, so
		// room_purchase_cap_id must exist in the cap master.
		var block = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.NONE;
		MstRoomPurchaseCapData pCap = Cache.mst.room.roomPurchaseCap[room_purchase_cap_id];

		// プレイヤーのレベル判定
		DEFINE_APP.ROOM.CAP_TYPE capTypeLevel = pCap.cap_type;
		switch (capTypeLevel)
		{
			case DEFINE_APP.ROOM.CAP_TYPE.RANK:

				// キャラレア度購入不可
				int rareLevel = pCap.cap_value;
				if (rareLevel > Cache.user.param.rank)
				{
					block = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.LEVEL;
					return block;
				}
				break;
		}

		// お金の所持ブロック
		int itemPrice = GetPresentItemPrice(saleData) + plusMoney;
		switch (consume_category_id)
		{
			case 3:
				// おかね不足
				if (itemPrice > Cache.user.param.money)
				{
					block = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.MONEY;
					return block;
				}
				break;
			case 2:
				// 無料キャンディ不足
				if (itemPrice > Cache.user.param.freePaidCrystal)
				{
					block = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.STONE;
					return block;
				}
				break;
			case 1:
				// 有料キャンディ不足
				if (itemPrice > Cache.user.param.paidCrystal)
				{
					block = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.STONE;
					return block;
				}
				break;
		}

		// 所持数オーバー
		int itemCount = 0;
		if (Cache.user.room.itemCount.ContainsKey(room_item_id))
		{
			itemCount = Cache.user.room.itemCount[room_item_id];
		}
		// Owning as many as max_count already blocks the purchase, so 3 owned with a max of 3
		// yields MAX; an item never owned counts as 0.
		if (itemCount >= max_count)
		{
			block = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.MAX;
			return block;
		}

		block = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN;
		return block;
	}
}
