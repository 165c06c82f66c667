/*
 * Holds the settings for a consume-result modal: the prefab path goes to the base option, the
 * constructor stores the modal variant and an optional item type and id (NONE and 0 when omitted),
 * and the count data comes later.
 */
using UnityEngine;

public class CompleteConsumeModalDisplayOption : ModalDisplayOption
{
  public DEFINE_APP.CONSUME_MODAL_TYPE shopItemType;
  public DEFINE_APP.ITEM_TYPE itemType;
  public int itemId;
  public ConsumeModalInfo modalInfo;

  /// <summary>
  /// 消費モーダル表示クラス
  /// </summary>
  /// <param name="prefabPath">表示するモーダルのプレハブパス</param>
  /// <param name="shopItemType">どのタイプのモーダルを表示するか。消費に使用したアイテムの属性ではないので注意</param>
  public CompleteConsumeModalDisplayOption(
      string prefabPath,
      DEFINE_APP.CONSUME_MODAL_TYPE shopItemType,
      DEFINE_APP.ITEM_TYPE itemType = DEFINE_APP.ITEM_TYPE.NONE,
      int itemId = 0)
    : base(prefabPath)
  {
    this.shopItemType = shopItemType;
    this.itemType = itemType;
    this.itemId = itemId;
  }

  /// <summary>
  /// Called after construction; until then modalInfo stays null.
  /// </summary>
  public void SetModalInfo(ConsumeModalInfo modalInfo)
  {
    this.modalInfo = modalInfo;
  }
}
