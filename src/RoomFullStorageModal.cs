/*
 * Modal shown when storage is full. Initialize reads the display option first, then binds two
 * buttons. Each button runs its matching callback from that option and then hides the modal.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 倉庫がいっぱいのときのモーダル
/// </summary>
public class RoomFullStorageModal : ModalController
{

    // データ
    private RoomFullStorageModalDisplayOption fullStorageModalDisplayOption = default;

    public ButtonComponent btnAddStorage = default;
    public ButtonComponent btnOrderStorage = default;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // 保有しているデータの取得
        this.fullStorageModalDisplayOption = this.GetOption<RoomFullStorageModalDisplayOption>();

        // The buttons are bound only after the option is read, because both handlers call into
        // fullStorageModalDisplayOption.
        btnAddStorage.BtnInit(OnAddStorageBtn);
        btnOrderStorage.BtnInit(OnOrderStorageBtn);
    }

    /// <summary>
    /// 倉庫枠拡張ボタンが押されたときの処理
    /// </summary>
    private void OnAddStorageBtn()
    {
        // The callback runs before HideModal, so it executes while this modal is still open.
        this.fullStorageModalDisplayOption.callbackAddStorageLimit();
        this.HideModal();
    }

    /// <summary>
    /// 発注モーダルボタンが押されたときの処理
    /// </summary>
    private void OnOrderStorageBtn()
    {
        this.fullStorageModalDisplayOption.callbackOrderStorage();
        this.HideModal();
    }

}
