//========================================
// /ガチャ/排出可能性及び説明  オプション
//========================================

using UnityEngine;
using UnityEngine.UI;

//========================================
// /ガチャ/排出可能性及び説明 モーダル　操作クラス
//========================================

/// <summary>
/// /ガチャ/排出可能性及び説明 モーダル　操作クラス
/// </summary>
public class GachaDetailListModalDisplayOption : ModalDisplayOption
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GachaDetailListModalDisplayOption"/> class.
	/// </summary>
	/// <param name="gachaId">Gacha identifier.</param>
	public GachaDetailListModalDisplayOption(int gachaId) : base("Prefabs/Modal/Gacha/GachaDetailModal")
	{
		// Read in ViewActionPrep as the request parameter and in ViewActionInstantiate as the key
		// for the notice text.
		this.gachaId = gachaId;
	}

	/// <summary>
	/// ガチャID
	/// </summary>
	/// <value>The gacha identifier.</value>
	public int gachaId { get; private set; }
}
