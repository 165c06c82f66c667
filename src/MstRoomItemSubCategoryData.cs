using MiniJSON;
using UnityEngine;

/// <summary>
/// 部屋オブジェクトのサブカテゴリーマスタデータ
/// </summary>
public class MstRoomItemSubCategoryData : MstBaseData
{

	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomItemSubCategoryData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_item_categoryマスタID
	/// </summary>
	public int sub_category_id { get; protected set; }

	/// <summary>
	/// 親カテゴリーID
	/// </summary>
	public int category_id { get; protected set; }

	/// <summary>
	/// カテゴリー名
	/// </summary>
	public string categoryName { get; protected set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appdata)
	{
		// The ID comes from the room_item_sub_category_id column, and category_id links it to its
		// parent category.
		sub_category_id = (int)appdata["room_item_sub_category_id"];
		category_id = (int)appdata["category_id"];
		categoryName = (string)appdata["category_name"];
	}
}
