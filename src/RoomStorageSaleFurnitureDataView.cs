/*
 * One row of the bulk-sale furniture list. It shows an item's name and thumbnail and forwards taps
 * to callbacks from its owner. Initialize makes the row visible and wires both buttons. Init
 * stores the item and the two callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// まとめて売却の家具一覧データビュー部品
/// </summary>
public class RoomStorageSaleFurnitureDataView : PrefabBehaviour
{
    [SerializeField]
    public ButtonComponent btnInfo;
    [SerializeField]
    public ButtonComponent btnFurnitureSelect;

    [SerializeField]
    public Text txtItemName;
    [SerializeField]
    public GameImageView imgItem;

    [SerializeField]
    public GameObject objSelectMark;

    /// <summary>家具データ</summary>
    UserRoomItemData itemData;

    /// <summary>家具設定時のコールバック</summary>
    Action<UserRoomItemData> callbackSaleFurnitureSelect;

    /// <summary>家具閲覧時のコールバック</summary>
    Action<MstRoomItemData> callbackItemInfo;

    #region 初期化
    /// <summary>
    /// Initialize
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        UtilComponent.SetActive(gameObject, true);

        //ボタンの初期化設定
        btnInfo.BtnInit(OnInfoBtn);
        // Both handlers call their callbacks directly, so Init must set them before the row can be
        // tapped.
        btnFurnitureSelect.BtnInit(OnFurnitureSetBtn);
    }
    /// <summary>
    /// インフォボタン
    /// </summary>
    void OnInfoBtn()
    {
        callbackItemInfo(itemData.mstItem);
    }
    /// <summary>
    /// 家具設定ボタン
    /// </summary>
    void OnFurnitureSetBtn()
    {
        callbackSaleFurnitureSelect(itemData);
        // The mark flips on every tap regardless of the callback, so a second tap hides it again.
        UtilComponent.SetActive(objSelectMark, !objSelectMark.activeSelf);
    }
    #endregion

    #region データ表示
    /// <summary>
    /// 家具データ表示
    /// </summary>
    public void Init(UserRoomItemData itemData, Action<UserRoomItemData> callbackSaleFurnitureSelect, Action<MstRoomItemData> callbackItemInfo)
    {
        this.itemData = itemData;
        // Only the master data is used for display: the name label, and the thumbnail loaded by
        // room_item_id.
        SetData(itemData.mstItem);

        this.callbackSaleFurnitureSelect = callbackSaleFurnitureSelect;
        this.callbackItemInfo = callbackItemInfo;
    }
    /// <summary>
    /// アイテム名とアイテム画像の貼り付け
    /// </summary>
    private void SetData(MstRoomItemData itemData)
    {
        txtItemName.text = itemData.name;
        //アイテム画像
        imgItem.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_ITEM_THUMBNAIL, itemData.room_item_id);
    }
    #endregion
}
