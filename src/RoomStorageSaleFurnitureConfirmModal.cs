/*
 * Shows the sale confirmation for the queued furniture: the total from modalInfo.priceSum, the
 * player's coins now and after adding that total, a warning in place of the normal message when
 * any queued item is rare, and one read-only row per queued item with its quantity. The sale
 * button hands the option to callbackOnSale and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomStorageSaleFurnitureConfirmModal : ModalController
{
  [SerializeField]
  private Text txtBeforeUserMoney;
  [SerializeField]
  private Text txtAfterUserMoney;

  [SerializeField]
  private Transform tfItemParent;
  [SerializeField]
  private ButtonComponent btnSale;
  [SerializeField]
  private GameObject      objWarningMessage;
  [SerializeField]
  private GameObject      objNormalMessage;

  [SerializeField]
  private Text            txtSalePrice;

  private RoomStorageSaleFurnitureConfirmModalDisplayOption saleFurnitureSelectMDO;

  protected override void ViewActionInstantiate()
  {
    btnSale.BtnInit(OnSaleButton);
    saleFurnitureSelectMDO = GetOption
      <RoomStorageSaleFurnitureConfirmModalDisplayOption>();

    SetData();

    base.ViewActionInstantiate();
  }

  private void SetData()
  {
    var mdo = GetOption<RoomStorageSaleFurnitureConfirmModalDisplayOption>();
    var price = mdo.modalInfo.priceSum;
    UtilComponent.SetLabel(
      txtSalePrice,
      ITEM.GetDisplayCount(
          DEFINE_APP.ITEM_TYPE.GAME_COIN,
          price,
          DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT,
          false));

    var userMoney = ITEM.GetDisplayCount(
        DEFINE_APP.ITEM_TYPE.GAME_COIN,
        Cache.user.param.money,
        DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT,
        false);
    UtilComponent.SetLabel(txtBeforeUserMoney, userMoney);

    // The after value is computed as current money plus priceSum; the cached money itself is not
    // changed here.
    userMoney = ITEM.GetDisplayCount(
        DEFINE_APP.ITEM_TYPE.GAME_COIN,
        Cache.user.param.money + price,
        DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT,
        false);
    UtilComponent.SetLabel(txtAfterUserMoney, userMoney);

    // Only whether a rare item exists matters, so the loop stops at the first one and rareCnt ends
    // as 0 or 1.
    var rareCnt = 0;
    for (var i = 0; i < mdo.modalInfo.saleFurnitureList.Count; i++)
    {
      if (mdo.modalInfo.saleFurnitureList[i].mstItem.is_rare)
      {
        rareCnt++;
        break;
      }
    }

    var isActive = rareCnt >= 1;
    UtilComponent.SetActive(objWarningMessage, isActive);
    UtilComponent.SetActive(objNormalMessage, !isActive);

    // Rows are counted by saleFurnitureDic while each item is taken from saleFurnitureList at the
    // same index, with its quantity looked up by room_item_id; each row hides its info and select
    // buttons so it is display only.
    for (var i = 0; i < mdo.modalInfo.saleFurnitureDic.Count; i++)
    {
      var dataView =
          PrefabBehaviour.Load<RoomStorageItemDataView>(
            "Prefabs/Parts/Room/Storage/RoomStorageSaleItemDataView",
            tfItemParent);

      dataView.Init(mdo.modalInfo.context,
        mdo.modalInfo.saleFurnitureList[i]);
      dataView.SetSelectedItem(
        true,
        mdo.modalInfo.saleFurnitureDic[mdo.modalInfo.saleFurnitureList[i].room_item_id]);
      dataView.SetActiveInfoButton(false);
      dataView.SetActiveSelectButton(false);
      dataView.Show();
    }
  }
  
  private void OnSaleButton()
  {
    saleFurnitureSelectMDO.callbackOnSale(saleFurnitureSelectMDO);
    HideModal();
  }
}
