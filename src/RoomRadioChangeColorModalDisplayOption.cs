/*
 * Display option for the color change modal, holding only the callback that receives the picked
 * color.
 */
using System;
using UnityEngine;

public class RoomRadioChangeColorModalDisplayOption : ModalDisplayOption
{
	/// <summary>相談室カラー変更</summary>
	public Action<Color> onChangeColor { get; private set; }

	/// <summary>コンストラクタ</summary>
	public RoomRadioChangeColorModalDisplayOption(Action<Color> onChangeColor)
	: base("Prefabs/Modal/Room/Radio/RoomRadioChangeColorModal")
	{
		this.onChangeColor = onChangeColor;
	}
}
