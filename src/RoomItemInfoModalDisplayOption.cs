/*
 * Carries the data for the item info modal. Each constructor fills exactly one data source and
 * leaves the others at their default. RoomItemInfoModal checks these sources against null to
 * choose which view to build. Lock settings are optional and are applied afterwards through
 * SetLockStatus.
 */
using System;

/// <remarks>
/// ルームアイテム情報モーダルの表示オプションのクラス
/// </remarks>
public class RoomItemInfoModalDisplayOption : RoomModalDisplayOptionBase 
{
    public MstRoomItemData mstItemData { get; private set; } = default;
    public UserRoomItemData userItemData { get; private set; } = default;
    public MstRoomShopItemData mstShopItemData { get; private set; } = default;
    public MstRoomSaleData saleData { get; private set; } = default;

    /// <summary>
    /// All lock values start as false or null, so the lock icon stays hidden unless SetLockStatus
    /// is called.
    /// </summary>
    public bool isDisplayLock { get; private set; } = default;
    public bool isEditLock { get; private set; } = default;
    /// <summary>
    /// Stays null when SetLockStatus is called without a callback.
    /// </summary>
    public Action onChangedLock { get; private set; } = default;

    /// <summary>
    /// マスターから取得したアイテムの情報
    /// </summary>
    public RoomItemInfoModalDisplayOption( string prefabName, RoomContext context, MstRoomItemData mstItemData ) : base( prefabName, context )
    {
        // Used when there is neither shop nor user data; the modal shows such an item as one that
        // cannot be placed.
        this.mstItemData = mstItemData;
    }

    /// <summary>
    /// マスターから取得した商品の情報
    /// </summary>
    public RoomItemInfoModalDisplayOption( string prefabName, RoomContext context, MstRoomShopItemData mstShopItemData, MstRoomSaleData saleData ) : base( prefabName, context ) 
    {
        // The sale data is kept together with the shop item and passed to the view alongside it.
        this.mstShopItemData = mstShopItemData;
        this.saleData = saleData;
    }

    /// <summary>
    /// ユーザーが持っているデータの情報
    /// </summary>
    public RoomItemInfoModalDisplayOption( string prefabName, RoomContext context, UserRoomItemData userItemData ) : base( prefabName, context ) 
    {
        this.userItemData = userItemData;
    }

    /// <summary>
    /// 鍵の有無をセットする
    /// </summary>
    /// <param name="isDisplayLock">鍵を表示するかどうか</param>
    /// <param name="isEditLock">編集がロックされているかどうか</param>
    /// <param name="onChangedLock">鍵の状態が変わった時に呼ばれる</param>
    public void SetLockStatus( bool isDisplayLock, bool isEditLock, Action onChangedLock = null )
    {
        // Can follow any constructor, but RoomItemInfoModal reads these values only when
        // userItemData is set and mstShopItemData is not.
        this.isDisplayLock = isDisplayLock;
        this.isEditLock = isEditLock;
        this.onChangedLock = onChangedLock;
    }

}
