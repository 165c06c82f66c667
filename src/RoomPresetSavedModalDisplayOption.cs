
/// <summary>
/// Display option for the saved notice modal, carrying the room context and the saved preset data.
/// </summary>
public class RoomPresetSavedModalDisplayOption : RoomModalDisplayOptionBase
{
	public UserRoomPresetData presetData { get; private set; }
	
	public RoomPresetSavedModalDisplayOption(RoomContext context, UserRoomPresetData presetData)
		: base("Prefabs/Modal/Room/Preset/RoomPresetSavedModal", context)
	{
		this.presetData = presetData;
	}
}
