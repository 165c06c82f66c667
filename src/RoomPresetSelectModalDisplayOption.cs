/*
 * Display option for the preset select modal: the room context, whether selection is for saving or
 * loading, and the callback that receives the chosen preset data.
 */
using System;

public class RoomPresetSelectModalDisplayOption : RoomModalDisplayOptionBase
{
	/// <summary>プリセット選択モード</summary>
	public DEFINE_APP.ROOM.PRESET_SELECT_MODE selectMode {get; private set;}

	/// <summary>プリセット選択時のコールバック</summary>
	public System.Action<UserRoomPresetData> onSelect { get; private set; }

	public RoomPresetSelectModalDisplayOption(RoomContext context, DEFINE_APP.ROOM.PRESET_SELECT_MODE selectMode, System.Action<UserRoomPresetData> onSelect)
	: base("Prefabs/Modal/Room/Preset/RoomPresetSelectModal", context)
	{
		this.selectMode = selectMode;
		this.onSelect = onSelect;
	}
}
