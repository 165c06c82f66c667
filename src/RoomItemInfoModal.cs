/*
 * Shows item information from one of three data sources in the display option, checked in order.
 * Shop master data with its sale data comes first, then user-owned data with an optional lock
 * toggle, and otherwise the plain master item data. The view is filled before the base instantiate
 * step runs.
 */
using UnityEngine;

/// <remarks>
/// ルームアイテム情報モーダル（他オブジェクトのデータビュー）
/// </remarks>
public class RoomItemInfoModal : ModalController
{

    [SerializeField]
    private RoomShopItemDataView dataView;

    private RoomItemInfoModalDisplayOption displayOption;

    //モーダル初期化時に（データ抽出後）
    protected override void ViewActionInstantiate() 
    {

        this.displayOption = this.GetOption<RoomItemInfoModalDisplayOption>();

        if ( displayOption.mstShopItemData != null )
        {
            // マスターから取得した情報
            this.dataView.Init( displayOption.context, displayOption.mstShopItemData, displayOption.saleData );
        }
        else if ( displayOption.userItemData != null )
        {
            // ユーザーが持っている情報
            this.dataView.Init( displayOption.context, displayOption.userItemData );
            // The lock icon is only offered for user-owned items. isEditLock and onChangedLock are
            // passed to the view as they are.
            if ( displayOption.isDisplayLock )
            {
                // 鍵アイコン表示あり
                this.dataView.SetLockStatus( displayOption.isEditLock, displayOption.onChangedLock );
            }
        }
        else
        {
            // 表示できるデータが渡されなかったので、配置不可アイテムとして表示する
            this.dataView.Init( displayOption.context, displayOption.mstItemData );
        }

        // Runs last, so the view already holds its data when the base class continues.
        base.ViewActionInstantiate();
    }

}
