using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using System.Linq;

/// <summary>
/// 部屋の家事マスターデータ
/// </summary>
public class MstRoomJobObjData : MstBaseData
{
	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomJobObjData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_job_objマスタID
	/// </summary>
	public int room_job_obj_id { get; private set; }

	/// <summary>
	/// 説明
	/// ※運用に合わせて使われます
	/// </summary>
	public string discription { get; private set; }

	/// <summary>
	/// 出現間隔
	/// ※この間隔で先頭の家事が出現します
	///　（抽選発生からのインターバルとして使われます）
	/// </summary>
	public float interval { get; private set; }

	/// <summary>
	/// 発生確率
	/// ※この確率で家事が発生します
	/// </summary>
	public int probability { get; private set; }

	/// <summary>
	/// 最大cycle
	/// ※出現する連続の最大回数です（抽選成功しても出現抑止回数を超えていたら発生しません）
	/// </summary>
	public int max_loop { get; private set; }

	/// <summary>
	/// 家事グループID
	/// ※客側と店員側で別のChainが発生対象になります
	/// </summary>
	public int obj_group_id { get; private set; }

	/// <summary>
	/// 家事種別
	/// ※家事の種類を設定します。家事のタイプによってセリフが変わります。
	/// </summary>
	public int obj_type { get; private set; }

	/// <summary>
	/// サーバー側での抽選
	/// ※on:サーバー側で抽選を行う /off:クライアント側で抽選を行う
	/// </summary>
	public bool server_lottery_flg { get; private set; }

	/// <summary>
	/// 幅
	/// ※家事の横幅を指定します。家事のアニメーションの開始地点のズレを考慮して、家事の横幅は少し大きめに設定してください。
	/// </summary>
	public int width { get; private set; }

	/// <summary>
	/// 高さ
	/// ※家事の縦幅を指定します。家事のアニメーションの開始地点のズレを考慮して、家事の縦幅は少し大きめに設定してください。
	/// </summary>
	public int height { get; private set; }

	/// <summary>
	/// 奥行
	/// ※家事の奥行を指定します。家事のアニメーションの開始地点のズレを考慮して、家事の奥行幅は少し大きめに設定してください。
	/// </summary>
	public int depth { get; private set; }

	/// <summary>
	/// 家事報酬リスト
	/// ※家事に設定する報酬を配列で設定してください
	/// 単体で設定できる最大数:5
	/// </summary>
	public List<RoomJobObjRewardItemData> itemInfo { get; private set; }

	/// <summary>自身の家事タイプのマスタ</summary>
	public MstRoomJobObjTypeData mstJobObjType
	{
		// Returns null, and logs an error, when obj_type has no matching type master, so callers
		// must check for null.
		get
		{
			if (Cache.mst.room.jobObjType.ContainsKey(obj_type) == false)
			{
				AppDebug.LogError("[MstRoomJobObjData] m_room_job_objに存在しないキー obj_type -> " + obj_type, "Develop");
				return null;
			}
			return Cache.mst.room.jobObjType[obj_type];
		}
	}

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_job_obj_id = (int)appData["room_job_obj_id"];
		discription = (string)appData["discription"];
		// interval is the only float column here; the value must be stored as a float in the row.
		interval = (float)appData["interval"];
		probability = (int)appData["probability"];
		max_loop = (int)appData["max_loop"];
		obj_group_id = (int)appData["obj_group_id"];
		obj_type = (int)appData["obj_type"];
		// Only the value 1 turns server lottery on; any other value means the client draws.
		server_lottery_flg = ((int)appData["server_lottery_flg"]).Equals(1);
		width = (int)appData["width"];
		height = (int)appData["height"];
		depth = (int)appData["depth"];

		// 家事報酬リストを生成
		AppData itemInfoAppData = new MiniJsonData(Json.Deserialize(((string)appData["item_info"])));
		itemInfo = new List<RoomJobObjRewardItemData>();
		if (itemInfoAppData.isMap)
		{
			itemInfo.Add(new RoomJobObjRewardItemData(itemInfoAppData));
		}
		else if (itemInfoAppData.isArray)
		{
			foreach (AppData data in itemInfoAppData)
			{
				itemInfo.Add(new RoomJobObjRewardItemData(data));
			}
		}

		// The sizes are clamped after reading: depth and width to at least 1, height to at least
		// 0. For example, a depth of 0 becomes 1.
		depth = Mathf.Max( 1,      depth );
		height = Mathf.Max( 0,     height );
		width = Mathf.Max( 1,      width );
	}
}

/// <summary>
/// 家事報酬情報
/// </summary>
public class RoomJobObjRewardItemData
{
	/// <summary>
	/// item_id and item_type are optional and stay 0 when absent. The other keys are required.
	/// </summary>
	public RoomJobObjRewardItemData(AppData appData)
	{
		if (appData.ContainsKey("item_id")) itemId = (int)appData["item_id"];
		if (appData.ContainsKey("item_type")) itemType = (int)appData["item_type"];
		weight = (int)appData["weight"];
		type = (string)appData["type"];
		minQty = (int)appData["min_qty"];
		maxQty = (int)appData["max_qty"];

		// ガード
		minQty = Mathf.Max(0, minQty);
		// Negative quantities are clamped to 0. A min larger than the max is not corrected.
		maxQty = Mathf.Max(0, maxQty);
	}

	/// <summary>
	/// アイテムID
	/// ※報酬アイテムにおいて動作タイプが『payout_item』の場合必須
	/// </summary>
	public int itemId { get; private set; }

	/// <summary>
	/// アイテムタイプ
	/// ※報酬アイテムにおいて動作タイプが『payout_item』の場合必須
	/// ※1:user_item
	/// </summary>
	public int itemType { get; private set; }

	/// <summary>
	/// アイテム排出確率用の重み
	/// ※アイテム排出確率 = 本重み / m_room_job_obj.item_info内の重みの合計（type：payout_item）
	/// ※猫缶・お代・経験値・タイマー消化においては本重み / 4
	/// </summary>
	public int weight { get; private set; }

	/// <summary>
	/// 報酬アイテム動作タイプ
	/// ※紐づくテーブル任せ
	/// </summary>
	public string type { get; private set; }

	/// <summary>
	/// 最小数量
	/// </summary>
	public int minQty { get; private set; }

	/// <summary>
	/// 最大数量
	/// </summary>
	public int maxQty { get; private set; }
}
