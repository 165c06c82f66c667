using MiniJSON;
using UnityEngine;

/// <summary>
/// 部屋オブジェクトのカテゴリーマスタデータ
/// </summary>
public class MstRoomItemCategoryData : MstBaseData
{

	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomItemCategoryData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_item_categoryマスタID
	/// </summary>
	public int roomItemCategoryId { get; protected set; }

	/// <summary>
	/// カテゴリー名
	/// </summary>
	public string categoryName { get; protected set; }

	/// <summary>
	/// ソートをカスタム値で行うための値
	/// </summary>
	public int sortIndex { get; protected set; }

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData(AppData appdata)
	{
		roomItemCategoryId = (int)appdata["room_item_category_id"];
		categoryName = (string)appdata["category_name"];
		// This is a custom order key for category lists, separate from the ID.
		sortIndex = (int)appdata["sort_index"];
	}
}
