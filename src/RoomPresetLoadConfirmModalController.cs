using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar-プリセット-確認モーダル表示オプション
/// </summary>
public class RoomPresetLoadConfirmModalDisplayOption : RoomModalDisplayOptionBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RoomPresetLoadConfirmModalDisplayOption"/> class.
    /// </summary>
    /// <param name="loadPresetData">Load preset data.</param>
    public RoomPresetLoadConfirmModalDisplayOption(RoomContext context, UserRoomPresetData loadPresetData) : base("Prefabs/Modal/Room/Preset/RoomPresetLoadConfirmModal", context)
    {
        this.loadPresetData = loadPresetData;
    }

    /// <summary>
    /// 読み込むプリセットデータ
    /// </summary>
    /// <value>The preset data.</value>
    public UserRoomPresetData loadPresetData { get; private set; }
}

/// <summary>
/// Bar-プリセット-確認モーダル
/// </summary>
public class RoomPresetLoadConfirmModalController : ModalController
{
    // プリセットデータ
    [SerializeField]
    private RoomPresetDataView presetDataView;

    // 表示オプション
    private RoomPresetLoadConfirmModalDisplayOption displayOption;

    /// <summary>
    /// The preset view uses the non-edit Show, so selection follows registration only.
    /// </summary>
    protected override void ViewActionInstantiate()
    {
        displayOption = GetOption<RoomPresetLoadConfirmModalDisplayOption>();

        // プリセットデータをロード
        presetDataView.Show(displayOption.loadPresetData);

        base.ViewActionInstantiate();
    }
}
