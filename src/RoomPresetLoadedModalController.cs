using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar-プリセット-ロード完了モーダル表示オブジェクト
/// </summary>
public class RoomPresetLoadedModalDisplayOption : RoomModalDisplayOptionBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RoomPresetLoadedModalDisplayOption"/> class.
    /// </summary>
    /// <param name="presetData">Load preset data.</param>
    public RoomPresetLoadedModalDisplayOption(RoomContext context, UserRoomPresetData presetData) : base("Prefabs/Modal/Room/Preset/RoomPresetloadedModal", context)
    {
        this.presetData = presetData;
    }

    /// <summary>
    /// 読み込むプリセットデータ
    /// </summary>
    /// <value>The preset data.</value>
    public UserRoomPresetData presetData { get; private set; }
}

/// <summary>
/// Bar-プリセット-ロード完了モーダル
/// </summary>
public class RoomPresetLoadedModalController : ModalController
{
    // プリセットデータ
    [SerializeField]
    private RoomPresetDataView presetDataView;

    // 表示オプション
    private RoomPresetLoadedModalDisplayOption displayOption;

    protected override void ViewActionInstantiate()
    {
        displayOption = GetOption<RoomPresetLoadedModalDisplayOption>();

        // プリセットデータをロード
        presetDataView.Show(displayOption.presetData);
        // The message names the preset by its edited name.
        UtilComponent.SetLabel(txtMessage, string.Format("{0}を設置しました", displayOption.presetData.editName));

        base.ViewActionInstantiate();
    }
}
