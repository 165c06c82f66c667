/*
 * Display option for the radio modal, carrying a callback that changes the background color and
 * one run when the radio dialog closes.
 */
using System;
using UnityEngine;

public class RoomRadioModalDisplayOption : ModalDisplayOption
{
	/// <summary>背景の色を変える</summary>
	public Action<Color> onChangeColor { get; private set; }

	/// <summary>ラジオのダイアログが閉じられた時の処理</summary>
	public Action onClose { get; private set; }

	/// <summary>コンストラクタ</summary>
	public RoomRadioModalDisplayOption(Action<Color> onChangeColor, Action onClose)
	: base("Prefabs/Modal/Room/Radio/RoomRadioModal")
	{
		this.onChangeColor = onChangeColor;
		this.onClose = onClose;
	}


}
