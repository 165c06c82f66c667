/*
 * Holds what the shop item modal needs. It carries the shared shop info, whose context goes to the
 * base class, and two callbacks that receive this option back on item select and on bulk purchase.
 * It also keeps the main and sub category ids.
 */
using System;

/// <remarks>
/// ルームショップ家具モーダルの表示オプションのクラス
/// </remarks>
public class RoomShopItemModalDisplayOption : RoomModalDisplayOptionBase 
{
    public RoomShopModalInfo modalInfo { get; private set; } = default;
    public Action<RoomShopItemModalDisplayOption> callbackItemSelect { get; private set; } = default;
    public Action<RoomShopItemModalDisplayOption> callbackBulkPurchase { get; private set; } = default;

    /// <summary>
    /// Unlike the properties above, the category ids are public fields that callers can change
    /// after construction.
    /// </summary>
    public int mainCategoryId = default;
    public int subCategoryId = default;

    /// <summary>
    /// modalInfo must not be null, because its context is read in the base call. middleCategoryId
    /// is stored as subCategoryId.
    /// </summary>
    public RoomShopItemModalDisplayOption( string prefabPath, RoomShopModalInfo modalInfo, Action<RoomShopItemModalDisplayOption> callbackFurnitureSelect, Action<RoomShopItemModalDisplayOption> callbackBulkPurchase, int mainCategoryId, int middleCategoryId ) : base( prefabPath, modalInfo.context )
    {

        this.modalInfo = modalInfo;
        this.callbackItemSelect = callbackFurnitureSelect;
        this.callbackBulkPurchase = callbackBulkPurchase;

        this.mainCategoryId = mainCategoryId;
        this.subCategoryId = middleCategoryId;

    }
}
