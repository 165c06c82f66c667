/*
 * Carries the preset menu's prefab path, room context and the two callbacks; the constructor takes
 * save before load.
 */
using System;

public class RoomPresetModalDisplayOption : RoomModalDisplayOptionBase
{
    //プリセット読み込み時の処理
    public System.Action onPresetLoad { get; private set; }

    public System.Action onPresetSave { get; private set; }

    public RoomPresetModalDisplayOption(RoomContext context, System.Action onPresetSave, System.Action onPresetLoad)
        : base("Prefabs/Modal/Room/Preset/RoomPresetModal", context)
    {
		this.onPresetLoad = onPresetLoad;
		this.onPresetSave = onPresetSave;
    }
}
