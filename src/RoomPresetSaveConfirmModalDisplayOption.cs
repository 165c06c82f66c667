
/// <summary>
/// Display option for the save confirm modal, holding the room context, the slot's existing preset
/// data and the edited preset data to compare.
/// </summary>
public class RoomPresetSaveConfirmModalDisplayOption : RoomModalDisplayOptionBase
{
	public UserRoomPresetData slotPresetData { get; private set; }
	public UserRoomPresetData editPresetData { get; private set; }

	public RoomPresetSaveConfirmModalDisplayOption(RoomContext context, UserRoomPresetData slotPresetData, UserRoomPresetData editPresetData)
		: base("Prefabs/Modal/Room/Preset/RoomPresetSaveConfirmModal", context)
	{
		this.slotPresetData = slotPresetData;
		this.editPresetData = editPresetData;
	}
}
