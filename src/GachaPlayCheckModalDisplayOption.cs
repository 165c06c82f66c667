//========================================
// ガチャプレイチェックモーダルオプション
//========================================

using UnityEngine;
using System;

//========================================
// ガチャプレイチェックモーダル オプション
//========================================

/// <summary>
/// ガチャプレイチェックモーダル オプション
/// </summary>
public class GachaPlayCheckModalDisplayOption : ModalDisplayOption
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GachaPlayCheckModalDisplayOption"/> class.
	/// </summary>
	public GachaPlayCheckModalDisplayOption(GachaShopInfo gachaShopInfo, Action callbackPlay) : base("Prefabs/Modal/Gacha/GachaPlayCheckModal")
	{
		// Both values are copied into the controller in ViewActionInstantiate and read there.
		this.gachaShopInfo = gachaShopInfo;
		this.callbackPlay = callbackPlay;
	}

	/// <summary>
	/// ガチャ情報
	/// </summary>
	/// <value>The gacha shop info.</value>
	public GachaShopInfo gachaShopInfo { get; private set; }

	/// <summary>
	/// コールバック (ガチャを引く)
	/// </summary>
	public Action callbackPlay { get; private set; }
}
