using System;
using System.IO;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 部屋家事種別マスターデータ
/// </summary>
public class MstRoomJobObjTypeData : MstBaseData
{
	/// <summary>
	/// The fields are filled from the master row as soon as the object is built.
	/// </summary>
	public MstRoomJobObjTypeData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_room_job_obj_typeマスタID
	/// </summary>
	public int job_obj_type_id { get; private set; }

	/// <summary>
	/// 家事の種別名称
	/// </summary>
	public string name { get; private set; }

	/// <summary>
	/// 家事オブジェクトの画像名
	/// </summary>
	public string image_name { get; private set; }

	/// <summary>
	/// 家事がクリックされたときの吹き出し表示種別
	/// ※吹き出し表示種別は現状「elem007_user_bubbles」のみ
	/// </summary>
	public string balloon_type { get; private set; }

	/// <summary>
	/// 画像のパス
	/// </summary>
	public string imagePath { get; private set; }

	/// <summary>
	/// 表示する場合の吹き出しの種類
	/// </summary>
	/// <remarks>
	/// balloon_typeをenumに変換しているので同じ値を保持しています
	/// </remarks>
	public DEFINE_APP.ROOM.BALLOON_TYPE balloonType { get; private set; }

	/// <summary>
	/// 表示用の画像名
	/// </summary>
	public string displayName => Path.GetFileNameWithoutExtension( image_name );

	/// <summary>
	/// マスタの読み込みと初期化を行います
	/// </summary>
	public override void SetData( AppData appData )
	{
		job_obj_type_id = (int)appData[ "job_obj_type_id" ];
		name = (string)appData[ "name" ];
		image_name = (string)appData[ "image_name" ];
		balloon_type = (string)appData[ "balloon_type" ];
		if( string.IsNullOrEmpty( image_name ) == false )
		{
			// imagePath stays null when image_name is empty.
			imagePath = "room/job_object/" + image_name;

			// JPG → PNG に切り替えたので変換する
			if ( Path.GetExtension(imagePath).Equals(".png") == false )
			{
				// 拡張子をPNGに変更している部分
				imagePath = Path.ChangeExtension( imagePath, ".png" );
			}
		}

		// Matching is case-insensitive, so "Normal" and "NORMAL" map to the same enum member.
		balloonType = UtilSystem.ToEnum<DEFINE_APP.ROOM.BALLOON_TYPE>( balloon_type, StringComparison.OrdinalIgnoreCase );
	}
}
