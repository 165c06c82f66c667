/*
 * Holds one room-shop row plus derived state: its open window, rank requirement, unlock text and
 * NEW badge. purchaseRank comes from the shared purchase-cap master, and SetData uses it to build
 * releaseCondition, so that master must be loaded before SetData runs. Sales are linked by an id
 * list that is resolved against the sale master each time GetPresentSaleGroup is called.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 部屋ショップマスターデータ
/// </summary>
public class MstRoomShopData : MstBaseData, IMstUnlockInfo
{
	public MstRoomShopData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_shopマスタID
	/// </summary>
	public int room_shop_id { get; protected set; }

	/// <summary>
	/// ショップ名
	/// </summary>
	/// <value>ショップ名</value>
	public string shop_name { get; protected set; }

	/// <summary>
	/// m_room_sale_groupマスタID
	/// </summary>
	public int[] room_sale_ids { get; protected set; }

	/// <summary>
	/// 販売開始日時
	/// </summary>
	public DateTime open_date { get; protected set; }

	/// <summary>
	/// 販売終了日
	/// </summary>
	public DateTime close_date { get; protected set; }

	/// <summary>
	/// マスタIDm_room_purchase_cap
	/// </summary>
	public int room_purchase_cap_id { get; protected set; }

	//以下拡張

	/// <summary> 説明テキスト </summary>
	public string description => shop_name;

	/// <summary>ショップ解放情報のjson封入文字列</summary>
	public string releaseCondition { get; private set; }

	/// <summary>解放条件満たせてない時のメッセージ</summary>
	public string releaseMessage { get; private set; }

	/// <summary>ショップのタブ</summary>
	public string unlockType => "room_shop";

	/// <summary>
	/// 開催中
	/// </summary>
	public bool isOpen
	{
		get => AppDateTime.IsWithIn(open_date, close_date);
	}

	/// <summary>
	/// NEW表示かどうか
	/// </summary>
	public bool isNew
	{
		// NEW shows only for rank-gated shops the user can enter. It is true on the first visit,
		// when the user has reached the next rank cap above the rank stored at last access, or
		// when a date cap later than the last access exists and now is past that access.
		get
		{
			//そもそも購入制限されている
			if (purchaseRank <= 1) { return false; }
			//権限を満たしてない
			if (Cache.user.param.rank < purchaseRank) { return false; }
			//アクセス履歴がない
			if (!Cache.kvsUser.IsRoomShopAccess(room_shop_id)) { return true; }
			int recentRank = Cache.kvsUser.GetRoomShopAccessRank(room_shop_id);
			// Example: caps 3, 5, 8 with a last-access rank of 4 pick 5, and a current rank of 6
			// then returns true; -1 means there is no higher cap.
			int nextRankCap = -1;
			//カテゴリごとレベル順にソートされている前提
			foreach (var rankCap in Cache.mst.room.shopItemRankCaps[room_shop_id])
			{
				if (rankCap > recentRank)
				{
					nextRankCap = rankCap;
					break;
				}
			}
			//到達できるレベルである
			if (nextRankCap > 0 && Cache.user.param.rank >= nextRankCap)
			{
				return true;
			}
			//新しいものが出ている
			long recenttDateTicks = Cache.kvsUser.GetRoomShopAccessDateTicks(room_shop_id);
			long futureDateTicks = -1;
			foreach (var dateCap in Cache.mst.room.shopItemDateCaps[room_shop_id])
			{
				if (dateCap > recenttDateTicks)
				{
					futureDateTicks = dateCap;
					break;
				}
			}
			if (futureDateTicks > 0)
			{
				if (AppDateTime.Now.Ticks > recenttDateTicks)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>ショップに紐づく購入制限情報</summary>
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

	/// <summary> 必要キャラランク </summary>
	public int purchaseRank
	{
		get
		{
			// キャラレア度購入不可
			if (purchaseCap != null && purchaseCap.cap_type == DEFINE_APP.ROOM.CAP_TYPE.RANK)
			{
				return purchaseCap.cap_value;
			}
			// No cap, or a cap of another type, means rank 1, which isNew and SetData treat as
			// having no rank gate.
			return 1;
		}
	}

	/// <summary>このユーザーが購入可能か</summary>
	public bool isPurchase
	{
		get => Cache.user.param.rank >= purchaseRank;
	}


	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_shop_id = (int)appData["room_shop_id"];
		shop_name = (string)appData["shop_name"];
		open_date = GetMinDate(appData, "open_date");
		close_date = GetMaxDate(appData, "close_date");
		room_purchase_cap_id = (int)appData["room_purchase_cap_id"];

		// A comma list such as "3,7" becomes [3, 7]; a null column leaves room_sale_ids null,
		// which GetPresentSaleGroup treats as having no sales.
		var room_sale_ids_str = appData["room_sale_ids"].isNull ? null : (string)appData["room_sale_ids"];
		room_sale_ids = null;
		if (room_sale_ids_str != null)
		{
			var saleIdStr = ((string)appData["room_sale_ids"]).Split(',');
			room_sale_ids = new int[saleIdStr.Length];
			for (int i = 0; i < saleIdStr.Length; i++)
			{
				room_sale_ids[i] = int.Parse(saleIdStr[i]);
			}
		}

		//ショップ解放情報(現状だとランク制限のみ実装)
		int rank = purchaseRank;
		// Unlock info exists only for gated shops: for rank 5, releaseCondition is {"rank":5}, and
		// otherwise both strings stay null.
		if (rank > 1)
		{
			var jsonData = new Dictionary<string, object>
			{
				{ "rank", rank }
			};
			releaseCondition = Json.Serialize(jsonData);
			releaseMessage = UtilApp.GetUnlockCharaReleaseMessage(this);
		}
	}

	/// <summary>現在セール中情報を返却する</summary>
	public MstRoomSaleData GetPresentSaleGroup()
	{
		MstRoomSaleData saleData = null;
		if (room_sale_ids == null)
		{
			return null;
		}
		// The loop does not stop at the first hit, so when several listed sales are open the last
		// one in list order is returned; ids missing from the sale master are skipped.
		foreach (var id in room_sale_ids)
		{
			if (Cache.mst.room.roomSale.ContainsKey(id))
			{
				var saleGroup = Cache.mst.room.roomSale[id];
				if (saleGroup.isOpen)
				{
					saleData = saleGroup;
				}
			}
		}
		return saleData;
	}
}
