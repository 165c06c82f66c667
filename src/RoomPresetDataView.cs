using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ルームプリセット　データ表示ビュー
/// </summary>
public class RoomPresetDataView : BaseDataView
{
    // 選択ボタン
    [SerializeField]
    private ButtonComponent btnSelect;

    // サムネイル(X
    [SerializeField]
    private GameImageView thumbnailImageView;

    // ===== プリセット名 =====
    [Header("### Preset Name")]

    // プリセット名変更ボタン
    [SerializeField]
    private ButtonComponent btnNameEdit;

    // プリセット名テキスト
    [SerializeField]
    private Text txtPresetName;

    // プリセット名編集アイコンオブジェクト
    [SerializeField]
    private GameObject objNameEditIcon;

    // ===== プリセットサムネイル =====
    [Header("### Preset Thumbnail")]

    // プリセットサムネイル画像
    [SerializeField]
    private RawImage imgThumbnail;

    // 未登録サムネイルオブジェクト
    [SerializeField]
    private GameObject objUnregisteredThumbnail;

    // なしサムネイルオブジェクト
    [SerializeField]
    private GameObject objEmptyThumbnail;

    // ===== プリセット時刻 =====
    [Header("### Preset Time Stamp")]

    // プリセット時刻表示テキスト
    [SerializeField]
    private Text txtTimeStamp;

    // ===== プリセット設定 =====
    [Header("### Preset Status")]

    // 選択オブジェクト
    [SerializeField]
    private GameObject objSelect;

    // ロックオブジェクト
    [SerializeField]
    private GameObject objLock;

    // 選択不可オブジェクト
    [SerializeField]
    private GameObject objNotSelectable;

    // 名前編集終了コールバック
    private Action<UserRoomPresetData> onNameEditEnded;

    // 名前編集フラグ
    private bool _isNameEdit;

    /// <summary>
    /// Loadするプリセットデータ。読み込んだだけの状態のものや、デフォルトで用意されているテンプレートは<br/>
    /// プリセット未登録とし、null参照となる。初期化後に参照可能。
    /// </summary>
    /// <value>The preset data.</value>
    public UserRoomPresetData presetData { get; private set; }

    /// <summary>
    /// Gets the default preset data.
    /// </summary>
    /// <value>The default preset data.</value>
    public MstRoomDefaultSetData defaultPresetData { get; private set; }

    /// <summary>
    /// このプリセットが選択可能な状態かどうか。データ初期化後に参照可能。<br/>
    /// プリセットが登録済み、もしくはプリセット編集モードの場合のみ選択可能。
    /// </summary>
    /// <value><c>true</c> if this instance is selectable; otherwise, <c>false</c>.</value>
    public bool isSelectable { get; private set; }

    /// <summary>
    /// プリセット名編集フラグ
    /// </summary>
    /// <value><c>true</c> if this instance is name edit; otherwise, <c>false</c>.</value>
    public bool isNameEdit
    {
        get { return _isNameEdit; }

        set
        {
            _isNameEdit = value;
            UtilComponent.SetActive(objNameEditIcon, _isNameEdit);
            if (btnNameEdit != null) btnNameEdit.enabled = _isNameEdit;
        }
    }

    /// <summary>
    /// Show the specified data. プリセットデータ表示。
    /// </summary>
    /// <param name="presetData">Preset data.</param>
    /// <param name="isEdit">If set to <c>true</c> is edit.</param>
    /// <param name="onSelect">On select event.</param>
    /// <param name="onNameEditEnded">On edit event.</param>
    public void Show(UserRoomPresetData presetData, bool isEdit = false, Action<BaseDataView> onSelect = null, Action<UserRoomPresetData> onNameEditEnded = null)
    {
        base.Show();

        this.presetData = presetData;
        this.onNameEditEnded = onNameEditEnded;

        if (btnSelect != null) InitBtn(btnSelect, onSelect);
        // The name edit button is wired up on every Show, but the isNameEdit setter decides
        // whether it is enabled.
        if (btnNameEdit != null) btnNameEdit.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, () => OpenNameEditModal()));
        SetDisplay(isEdit);
    }

    /// <summary>
    /// Show the specified defaultPresetData. デフォルトプリセットデータ表示。
    /// </summary>
    /// <param name="defaultPresetData">Preset data.</param>
    /// <param name="onSelect">On select.</param>
    public void Show(MstRoomDefaultSetData defaultPresetData, Action<BaseDataView> onSelect = null)
    {
        base.Show();

        this.defaultPresetData = defaultPresetData;

        if (btnSelect != null) InitBtn(btnSelect, onSelect);

        // Default templates are always selectable and never show a lock.
        isSelectable = true;
        UtilComponent.SetLabel(txtPresetName, this.defaultPresetData.set_name);

        if (thumbnailImageView != null)
        {
            UtilComponent.SetActive(thumbnailImageView, true);
            UtilComponent.SetActive(objEmptyThumbnail, false);
            string format = DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.ROOM_TUTORIAL_DEFAULT_SET];
            thumbnailImageView.LoadImageName(string.Format(format, this.defaultPresetData.set_image_path));
        }
    }

    /// <summary>
    /// 選択状態を表す枠を表示/非表示
    /// </summary>
    /// <param name="isSelect">If set to <c>true</c> is select.</param>
    public void SetSelect(bool isSelect)
    {
        UtilComponent.SetActive(objSelect, (isSelect && isSelectable));
    }

    /// <summary>
    /// Sets the display.
    /// </summary>
    /// <param name="isEdit">If set to <c>true</c> is edit.</param>
    private void SetDisplay(bool isEdit)
    {
        // Every state is reset first, so a reused view does not keep markers from an earlier
        // preset.
        isNameEdit = false;
        UtilComponent.SetActive(objSelect, false);
        UtilComponent.SetActive(objLock, false);
        UtilComponent.SetActive(objUnregisteredThumbnail, false);
        UtilComponent.SetActive(imgThumbnail, false);
        UtilComponent.SetActive(objEmptyThumbnail, false);
        UtilComponent.SetLabel(txtPresetName, presetData.editName);

        // Registered or edit-state presets get a name edit option and a timestamp, and show their
        // snapshot or the empty thumbnail when there is none.
        if (presetData.isRegister || presetData.isEdit)
        {
            isNameEdit = true;
            UtilComponent.SetLabel(txtTimeStamp, presetData.timeStamp);
            bool isSnapShot = presetData.thumbnail != null;
            UtilComponent.SetRawImage(imgThumbnail, presetData.thumbnail);
            UtilComponent.SetActive(imgThumbnail, isSnapShot);
            UtilComponent.SetActive(objEmptyThumbnail, !isSnapShot);
        }
        else
        {
            // A lock marker shows only for unregistered presets.
            UtilComponent.SetActive(objLock, presetData.isLock);
            UtilComponent.SetActive(objUnregisteredThumbnail, true);
        }

        // Selectable only when registered or when the view is in edit mode. A locked preset still
        // keeps its button enabled while showing the not-selectable overlay.
        isSelectable = presetData.isRegister || isEdit;
        UtilComponent.SetActive(objNotSelectable, !isSelectable || presetData.isLock);
        if (btnSelect != null) btnSelect.enabled = isSelectable || presetData.isLock;
    }

    /// <summary>
    /// プリセット名編集モーダルを開く
    /// </summary>
    private void OpenNameEditModal()
    {
        AppMgrs.scene.ShowModal(new RoomPresetNameEditModalDisplayOption(presetData.editName, OnNameEditEnded));
    }

    /// <summary>
    /// プリセット名編集終了
    /// </summary>
    /// <param name="editResult">Edit result.</param>
    private void OnNameEditEnded(string editResult)
    {
        // presetData is compared with the result string itself, not with its name. The name is
        // then set and the callback fires.
        if (!presetData.Equals(editResult))
        {
            presetData.SetName(editResult);
            UtilComponent.SetLabel(txtPresetName, presetData.editName);

            // 編集完了
            if (onNameEditEnded != null)
                onNameEditEnded(presetData);
        }
    }
}
