/*
 * After a sale, shows the sale total, the player's coins before and after, and one read-only row
 * per sold item with its quantity, reading the items from the modalInfo on the display option.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomStorageSaleFurnitureSuccessModal : ModalController
{
  [SerializeField]
  private Text txtSalePrice;
  [SerializeField]
  private Text txtBeforeUserMoney;
  [SerializeField]
  private Text txtAfterUserMoney;
  [SerializeField]
  private Transform dataViewParent;

  private RoomStorageModalInfo modalInfo;

  protected override void ViewActionInstantiate()
  {
    modalInfo = GetOption<RoomStorageModalDisplayOptionBase>().modalInfo;

    var total = 0;
    // The total comes from the option's "price_sum" entry and stays 0 when that key is absent; the
    // stored value is cast straight to int.
    if (modalDispOpt.option.ContainsKey("price_sum"))
    {
      total = (int)modalDispOpt.option["price_sum"];
    }

    UtilComponent.SetLabel(
        txtSalePrice,
        ITEM.GetDisplayCount(
            DEFINE_APP.ITEM_TYPE.GAME_COIN,
            total,
            DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT,
            false));

    // Treats the cached money as already including the sale, so the before value is money minus
    // total and the after value is the cache as is. Example: 1,500 cached with a total of 300
    // shows 1,200 then 1,500.
    var txtMoney = ITEM.GetDisplayCount(
        DEFINE_APP.ITEM_TYPE.GAME_COIN,
        Cache.user.param.money - total,
        DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT,
        false);
    UtilComponent.SetLabel(
        txtBeforeUserMoney,
        txtMoney);

    txtMoney = ITEM.GetDisplayCount(
        DEFINE_APP.ITEM_TYPE.GAME_COIN,
        Cache.user.param.money,
        DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT,
        false);
    UtilComponent.SetLabel(
        txtAfterUserMoney,
        txtMoney);

    SetItemDataView();
    base.ViewActionInstantiate();
  }

  private void SetItemDataView()
  {
    for (var i = 0; i < modalInfo.saleFurnitureDic.Count; i++)
    {
      var dataView =
          PrefabBehaviour.Load<RoomStorageItemDataView>(
            "Prefabs/Parts/Room/Storage/RoomStorageSaleItemDataView",
            dataViewParent);

      dataView.Init(modalInfo.context,
        modalInfo.saleFurnitureList[i]);
      dataView.SetSelectedItem(
        true,
        modalInfo.saleFurnitureDic[modalInfo.saleFurnitureList[i].room_item_id]);
      dataView.SetActiveInfoButton(false);
      dataView.SetActiveSelectButton(false);
      dataView.Show();
    }
  }
}
