/*
 * Display option for the name edit modal: holds the placeholder text, the callback that receives
 * the entered name, and an optional cancel callback that defaults to null, so callers that need no
 * cancel handling can omit it.
 */
using System;

public class RoomPresetNameEditModalDisplayOption : ModalDisplayOption
{
	/// <summary>入力欄に未記入時のプレースホルダー</summary>
	public string placeholder { get; private set; }

	/// <summary>入力確定時の処理</summary>
	public Action<string> onNameEditEnded { get; private set; }

	/// <summary>入力キャンセル時の処理</summary>
	public Action onNameEditCancel { get; private set; }

	//----------------------------------------------------------

	/// <summary>生成</summary>
	public RoomPresetNameEditModalDisplayOption(string placeholder, Action<string> onNameEditEnded, Action onNameEditCancel=null)
	: base("Prefabs/Modal/Room/Preset/RoomPresetNameEditModal")
	{
		this.placeholder = placeholder;
		this.onNameEditEnded = onNameEditEnded;
		this.onNameEditCancel = onNameEditCancel;
	}
}
