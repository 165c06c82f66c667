/*
 * Carries the target character, a slot id and an update callback into the costume modal; the
 * modal's prefab path is fixed here rather than passed in.
 */
using System;

/// <summary>
/// キャラのコスチューム選択モーダルDisplayOption
/// </summary>
public class CharaCostumeSelectModalDisplayOption : ModalDisplayOption
{

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="userCharaData">UserCharaDatas</param>
	/// <param name="slotId">指定されたスロットID</param>
	/// <param name="callbackUpdate">コスチューム変更後のコールバック</param>
	public CharaCostumeSelectModalDisplayOption(UserCharaData userCharaData, int slotId, Action<int> callbackUpdate) : base("Prefabs/Modal/Card/CharaCostumeSelectModal")
	{
		// The properties have private setters, so these three values cannot change after
		// construction.
		this.userCharaData = userCharaData;
		this.slotId = slotId;
		this.callbackUpdate = callbackUpdate;
	}

	/// <summary>コスチューム変更対象のキャラデータ</summary>
	public UserCharaData userCharaData { get; private set; }

	/// <summary>指定されたスロットID</summary>
	public int slotId { get; private set; }

	/// <summary>コスチューム変更後のコストチューム情報の更新コールバック</summary>
	public Action<int> callbackUpdate { get; private set; }

}
