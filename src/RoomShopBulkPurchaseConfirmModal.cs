/*
 * Confirms a bulk purchase in the room shop. On instantiate it reads RoomShopModalInfo from the
 * option and shows the coin balance before and after subtracting priceSum. It then builds one
 * display-only item view per entry in selectedItemDic. Purchase hands the option back through
 * callbackOnPurchase. Back, from the button or the device back key, asks the shop to reopen
 * through callbackReOpen. Both paths then hide the modal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <remarks>
/// ルームショップのまとめ買い確認モーダル
/// </remarks>
public class RoomShopBulkPurchaseConfirmModal : ModalController
{
    #region プロパティ
    //===================================================

    [SerializeField]
    private Transform trDataViewParent;

    [SerializeField]
    private Text txtBeforeUserMoney;
    [SerializeField]
    private Text txtAfterUserMoney;

    [SerializeField]
    public ButtonComponent btnPurchase;

    [SerializeField]
    public ButtonComponent btnBack;

    private RoomShopPurchaseConfirmModalDisplayOption shopPurchaseConfirmMDO = default;

    private RoomShopModalInfo modalInfo = default;

    #endregion
    //===================================================

    #region メソッド
    //===================================================
    //モーダル初期化時
    protected override void ViewActionInstantiate() 
    {

        shopPurchaseConfirmMDO = this.GetOption<RoomShopPurchaseConfirmModalDisplayOption>();
        // modalInfo is cached before SetData and InstantiateDataView, since both read it.
        modalInfo = this.shopPurchaseConfirmMDO.modalInfo;

        this.btnPurchase.BtnInit( this.OnPurchaseButton );

        this.btnBack.BtnInit( this.OnBackButton );
        // The device back key goes to the same handler, so either way of backing out reopens the
        // shop.
        this.SetOnBackCallback( this.OnBackButton );

        //データ挿入
        SetData();

        //ビューを列挙
        this.InstantiateDataView();

        base.ViewActionInstantiate();
    }

    /// <summary>
    /// データの挿入
    /// </summary>
    private void SetData()
    {
        string displayCurrentUserMoney = ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.GAME_COIN, Cache.user.param.money, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT);
        UtilComponent.SetLabel(this.txtBeforeUserMoney, displayCurrentUserMoney);

        // The difference is shown as is; with 500 coins and a priceSum of 800 it reads -300.
        int afterPurchaseUserCoinNum = Cache.user.param.money - modalInfo.priceSum;
        string displayAfterPurchaseUserMoney = ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.GAME_COIN, afterPurchaseUserCoinNum, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT);
        UtilComponent.SetLabel(this.txtAfterUserMoney, displayAfterPurchaseUserMoney);
    }

    /// <summary>
    /// ビューを列挙
    /// </summary>
    private void InstantiateDataView() 
    {
        // Each key is passed to GetShopItemData, and each value is the chosen quantity, used for
        // both the selection mark and the purchase count.
        foreach ( KeyValuePair<int, int> itemDic in modalInfo.selectedItemDic )
        {
            MstRoomShopItemData data = modalInfo.GetShopItemData( itemDic.Key );

            var bulkPurchaseConfirmItemView = PrefabBehaviour.Load<RoomShopItemDataView>("Prefabs/Parts/Room/Shop/RoomShopItemDataView", this.trDataViewParent);
            bulkPurchaseConfirmItemView.Init( modalInfo.context, data, modalInfo.saleData );
            bulkPurchaseConfirmItemView.SetSelectedItem( true, itemDic.Value );
            bulkPurchaseConfirmItemView.SetPurchaseItemCount( itemDic.Value );
            // The info and select buttons are hidden, so these views only display the selection.
            bulkPurchaseConfirmItemView.SetActiveInfoButton( false );
            bulkPurchaseConfirmItemView.SetActiveSelectButton( false );
            bulkPurchaseConfirmItemView.Show();
        }
    }

    private void OnPurchaseButton()
    {
        // The whole option is handed back, so the callback also has modalInfo.
        this.shopPurchaseConfirmMDO.callbackOnPurchase( this.shopPurchaseConfirmMDO );
        this.HideModal();
    }

    private void OnBackButton()
    {
        modalInfo.callbackReOpen();

        this.HideModal();

    }

    #endregion
    //===================================================
}
