using MiniJSON;
using UnityEngine;
using System.Linq;

/// <summary>
/// 部屋オブジェクトの動的オブジェクトマスタデータ
/// </summary>
public class MstRoomItemData : MstItemBase
{

	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomItemData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_itemマスタID
	/// </summary>
	public long room_item_id { get; private set; }

	/// <summary>
	/// オーナメント名称
	/// </summary>
	public string name { get; private set; }

	/// <summary>
	/// オーナメント説明
	/// </summary>
	public string description { get; private set; }

	/// <summary>
	/// 奥行きの幅
	/// </summary>
	public int depth { get; private set; }

	/// <summary>
	/// 横の幅
	/// </summary>
	public int width { get; private set; }

	/// <summary>
	/// 縦の長さ
	/// </summary>
	public int height { get; private set; }

	/// <summary>
	/// 獲得ボーナス最低限クエストスキップチケット枚数（旧colum）
	/// </summary>
	public int skill_id { get; private set; }

	/// <summary>
	/// skill_idの方にマスタID変更した為、変数わけた
	/// </summary>
	public string skill_name { get; private set; }

	/// <summary>
	/// Offset_x  x座標ずれ修正情報
	/// </summary>
	public int offset_x { get; private set; }

	/// <summary>
	/// ｚ座標ずれ修正情報
	/// </summary>
	public int offset_z { get; private set; }

	/// <summary>
	/// 最大所持数
	/// </summary>
	public int max_count { get; private set; }

	/// <summary>
	/// 売値
	/// </summary>
	public int sale_price { get; private set; }

	/// <summary>
	/// 売却不可
	/// </summary>
	/// <value><c>true</c> if is_unsaleable; otherwise, <c>false</c>.</value>
	public bool is_unsaleable { get; private set; }

	/// <summary>
	/// 売ったオーナメントの情報をメッセージで出す為DB埋め込み不要（新カラム）
	/// </summary>
	public bool is_rare { get; private set; }

	/// <summary>
	/// レベルアップ可能な最大値
	/// </summary>
	/// <remarks>レベルアップしない動的オブジェクトの場合は1</remarks>
	public int max_level { get; private set; }

	/// <summary>
	/// レベルアップが可能か
	/// </summary>
	/// <value><c>true</c> if is level up; otherwise, <c>false</c>.</value>
	public bool isLevelUp
	{
		// A max_level of 1 marks an item that never levels up.
		get
		{
			// 最大レベルが2以上の場合、trueとして判定する
			return max_level > 1;
		}
	}

	/// <summary>
	/// m_room_actionマスタID
	/// </summary>
	public int action_id { get; private set; }

	/// <summary>
	/// petの出現高さ最低
	/// </summary>
	public int action_min_height { get; private set; }

	/// <summary>
	/// petの出現高さ最高
	/// </summary>
	public int action_max_height { get; private set; }

	/// <summary>
	/// ドロップアイテムフラグ
	/// </summary>
	public bool drop_item_flg { get; private set; }

	/// <summary>
	/// オーナメント被着フラグ
	/// </summary>
	public bool overlay_item_flg { get; private set; }

	/// <summary>
	/// カスタム名（部屋アイテム名と別）
	/// </summary>
	public string custom_name { get; private set; }

	/// <summary>
	/// しまうをしない設定
	/// </summary>
	public bool is_not_storageable { get; private set; }

	//拡張用

	/// <summary> 被着可能先コンテンツ </summary>
	public DEFINE_APP.ROOM.CONTENT_TYPE contentType { get; private set; }

	/// <summary> オブジェクトの角度 </summary>
	public DEFINE_APP.ROOM.DIRECTION_TYPE directionType { get; private set; }

	/// <summary> 乗ることができるキャラの種別 </summary>
	public DEFINE_APP.ROOM.RIDE_TYPE rideType { get; private set; }

	/// <summary>
	/// This is not read from the row; it is taken from the sub category's parent.
	/// </summary>
	public int category_id { get; private set; }

	public int sub_category_id { get; private set; }

	/// <summary>
	/// 特殊家具アクション名
	/// </summary>
	public string normal_action_name { get; private set; }

	/// <summary>
	/// 特殊家具のキャラID
	/// </summary>
	public int special_chara_id { get; private set; }

	/// <summary>
	/// 特殊家具のアクション名
	/// </summary>
	/// <remarks>
	/// 特殊家具アクションはアニメーション名immediateが指定されている場合は
	/// t_room_itemと配置されているキャラアニメーションデータのactionを参照する
	/// それ以外はそのままアニメーション名を指定することで再生される
	/// </remarks>
	public string spetial_furniture_action { get; private set; }

	/// <summary>
	/// 特殊家具を所持するキャラのアクションアニメーション名
	/// </summary>
	/// <remarks>
	/// キャラにアニメーションが存在しない場合はnull
	/// </remarks>
	public string special_chara_action { get; private set; }

	/// <summary>アイテムタイプ</summary>
	public override DEFINE_APP.ITEM_TYPE itemType => DEFINE_APP.ITEM_TYPE.ROOM_ITEM;

	/// <summary>最大所持数</summary>
	public override int limitCount => max_count;

	/// <summary>表示上の最大所持数</summary>
	public override int limitDisplay => max_count;

	/// <summary>名前</summary>
	public override string itemName => name;

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appData)
	{
		room_item_id = (long)appData["room_item_id"];
		name = (string)appData["name"];
		description = (string)appData["description"];
		// Depth and width are clamped to at least 1 so the footprint never has zero size. Height
		// is not clamped.
		depth = Mathf.Max(1,(int)appData["depth"]);
		width = Mathf.Max(1,(int)appData["width"]);
		height = (int)appData["height"];
		skill_id = (int)appData["skill_id"];
		skill_name = (string)appData["skill_name"];
		offset_x = (int)appData["offset_x"];
		offset_z = (int)appData["offset_z"];
		max_count = (int)appData["max_count"];
		sale_price = (int)appData["sale_price"];
		// The integer flags are read as true for any non-zero value.
		is_unsaleable = ((int)appData["is_unsaleable"] != 0);
		is_rare = ((int)appData["is_rare"] != 0);
		action_id = (int)appData["action_id"];
		action_min_height = (int)appData["action_min_height"];
		action_max_height = (int)appData["action_max_height"];
		drop_item_flg = (int)appData["drop_item_flg"] != 0;
		overlay_item_flg = (int)appData["overlay_item_flg"] != 0;
		custom_name = (string)appData["custom_name"];
		is_not_storageable = ((int)appData["is_not_storageable"] != 0);

		sub_category_id = (int)appData["sub_category_id"];
		// The sub category master must already be loaded and hold this ID, or the indexer fails.
		category_id = Cache.mst.room.roomItemSubCategory[sub_category_id].category_id;

		contentType = UtilSystem.ToEnum<DEFINE_APP.ROOM.CONTENT_TYPE>((int)appData["content_type"]);
		directionType = UtilSystem.ToEnum<DEFINE_APP.ROOM.DIRECTION_TYPE>((int)appData["direction_type"]);
		rideType = UtilSystem.ToEnum<DEFINE_APP.ROOM.RIDE_TYPE>((int)appData["ride_type"]);

		normal_action_name = (string)appData["normal_action_name"];
		special_chara_id = (int)appData["special_chara_id"];
		// The special action columns are read only for items tied to a character, and stay null
		// otherwise.
		if (special_chara_id > 0)
		{
			spetial_furniture_action = (string)appData["spetial_furniture_action"];
			special_chara_action = (string)appData["special_chara_action"];
		}

		// マスタ変更前配慮
		if (directionType == DEFINE_APP.ROOM.DIRECTION_TYPE.NONE && RoomUtility.IsFurniture(contentType) == true)
		{
			// A furniture item with no direction set is treated as INVERT, so older master rows
			// still get a direction.
			directionType = DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT;
		}
		//applidはいままで通りに等倍です。directionType=ROTATEの場合は乗ってキャラに被さる形になってしまうので0に変更設定しました。
		if (directionType == DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE)
		{
			//置物タイプなのに乗れる場合は0に変更
			rideType = DEFINE_APP.ROOM.RIDE_TYPE.NONE;
		}
	}
}
