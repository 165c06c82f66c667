using System;
using UnityEngine;

/// <summary>
/// コンテンツメニューボタン
/// </summary>
public class RoomContentMenuButton : PrefabBehaviour {

	/// <summary>
	/// ボタンのコンテンツ
	/// </summary>
	public RoomContentMenuItem item { get; private set; }

	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField]
	private ButtonComponent btnPush;
	/// <summary>
	/// アイコン用のアトラスUV
	/// </summary>
	[SerializeField]
	private SpriteAtlasUV spriteAtlasUV;

	/// <summary>
	/// ボタンが押された際に呼び出す
	/// </summary>
	private Action<RoomContentMenuItem> onClick;

	/// <summary>
	/// 元のプレハブに記載されているSE
	/// </summary>
	private DEFINE_APP.SE_ID defaultSeId;
	/// <summary>
	/// 個別に設定するSE
	/// </summary>
	private string seCueName;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Prepare(RoomContentMenuItem item, Action<RoomContentMenuItem> onClick) {
		this.item = item;
		this.onClick = onClick;
		// The prefab's SE is saved so SetClickSe with an empty name can restore it.
		this.defaultSeId = btnPush.seId;
		this.seCueName = string.Empty;
		gameObject.name = "MenuItem_" + this.item.type.ToString();
		btnPush.BtnInit(OnPushButton, ButtonComponent.Trigger.OnClick);
		// The icon is looked up by item type; a type missing from the table throws here.
		spriteAtlasUV.spriteName = DEFINE_APP.ROOM.CONTENT_MENU_ITEM_SPRITE_NAMES[item.type];
	}

	/// <summary>
	/// 個別のクリック動作を有効無効設定
	/// </summary>
	public void SetEnabled(bool isEnabled) {
		btnPush.SetEnabled(isEnabled);
	}

	/// <summary>
	/// 押された際のSEを変更する
	/// </summary>
	public void SetClickSe(string seCueName) {
		this.seCueName = seCueName;
		if(!string.IsNullOrEmpty(this.seCueName)) {
			//ボタンの機能は使わない
			btnPush.seId = DEFINE_APP.SE_ID.NONE;
		}
		else {
			//ボタンに記載されていたクリックSEを使用
			btnPush.seId = defaultSeId;
		}
	}

	/// <summary>
	/// ボタンが押された時の処理
	/// </summary>
	private void OnPushButton() {
		// Without a callback the press does nothing, and the custom cue is not played either.
		if(onClick != null) {
			//個別に設定されたSEを再生
			if(!string.IsNullOrEmpty(seCueName)) {
				AppMgrs.audio.PlaySe(seCueName, null, Cache.CACHE_TYPE.PANEL);
			}
			onClick(item);
		}
	}
}
