/*
 * Holds one room-shop sale row and decides whether it is running now. SetData reads the row once,
 * while isOpen is evaluated against the current app time on every access. Callers such as a shop's
 * sale lookup use isOpen to pick the active sale, whose discount_rate then feeds price
 * calculation.
 */
using System;
using UnityEngine;

/// <summary>
/// 部屋セールマスターデータ
/// </summary>
public class MstRoomSaleData : MstBaseData
{

	public MstRoomSaleData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_sale_groupマスタID
	/// </summary>
	public int room_sale_group_id { get; protected set; }

	/// <summary>
	/// m_room_shopマスタID
	/// </summary>
	public int room_shop_id { get; protected set; }

	/// <summary>
	/// セール開始日
	/// </summary>
	public DateTime start_date { get; protected set; }

	/// <summary>
	/// セール終了日
	/// </summary>
	public DateTime end_date { get; protected set; }

	/// <summary>
	/// 一時的に解禁した購入数上限
	/// </summary>
	public int max_count { get; protected set; }

	/// <summary>
	/// 割引率
	/// </summary>
	public int discount_rate { get; protected set; }

	/// <summary>
	/// セールの指定曜日の場合に指定（d値を設定）
	/// </summary>
	public int? week { get; protected set; }

	/// <summary>
	/// セール種別
	/// </summary>
	public DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE sale_type { get; protected set; }

	/// <summary>
	/// 開催中
	/// </summary>
	public bool isOpen
	{
		get
		{
			// PERIOD checks the start/end window. WEEK compares week with today's DayOfWeek as an
			// int, where Sunday is 0, so week 3 matches Wednesday. ORDER is always open, and any
			// other type is closed.
			switch (sale_type)
			{
				case DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE.PERIOD:
					return AppDateTime.IsWithIn(start_date, end_date);
				case DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE.WEEK:
					return week == (int)AppDateTime.Now.DayOfWeek;
				case DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE.ORDER: //こちらはopen時のみ取得されるのでこれでok
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_sale_group_id = (int)appData["room_sale_id"];
		sale_type = (DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE)(int)appData["sale_type"];
		start_date = (DateTime)appData["start_date"];
		end_date = (DateTime)appData["end_date"];
		discount_rate = (int)appData["discount_rate"];
		// A null week becomes null, which never equals a weekday, so a WEEK sale with no week
		// never opens; a null max_count becomes 0.
		week = appData["week"].isNull ? default(int?) : (int)appData["week"];
		max_count = appData["max_count"].isNull ? 0 : (int)appData["max_count"];
	}
}
