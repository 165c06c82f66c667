/*
 * Display option for the character picker, holding the callback that receives the chosen user
 * character data.
 */
using System;

public class RoomRadioCharaSelectModalDisplayOption : ModalDisplayOption
{
	/// <summary>キャラデータをセットする</summary>
	public Action<UserCharaData> onCharaSelect { get; private set; }

	public RoomRadioCharaSelectModalDisplayOption(Action<UserCharaData> onCharaSelect) : base("Prefabs/Modal/Room/Radio/RoomRadioCharaSelectModal")
	{
		this.onCharaSelect = onCharaSelect;
	}
}
