/*
 * Shows the result screen after a store action completes: a title and message chosen by the
 * consume type, a row for what increased and a row for what was consumed, each with before and
 * after counts. ViewActionInstantiate copies the type, the item and the precomputed
 * ConsumeModalInfo out of a CompleteConsumeModalDisplayOption. SetData then fills the title and
 * message and calls SetIncrementItem and SetConsumeItem in turn. Counts are not recalculated here;
 * they are shown as modalInfo carries them and only formatted through ITEM.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ストア消費完了モーダル
/// </summary>
public class CompleteConsumeModal : ModalController
{
    #region inspector
    [Header("増加するアイテム")]
    [SerializeField]
    private SpriteAtlasUV sprIncrementItem = null;
    [SerializeField]
    private Text txtIncrementItemName = null;
    [SerializeField]
    private Text txtBeforeIncrementItemCount = null;
    [SerializeField]
    private Text txtAfterIncrementItemCount = null;
    [SerializeField]
    private GameObject objEmptyIncrement = null;

    //減少用
    [Header("減少するアイテム")]
    [SerializeField]
    private GameObject objConsumeItem = null;
    [SerializeField]
    private SpriteAtlasUV sprConsumeItem = null;
    [SerializeField]
    private Text txtConsumeItemName = null;
    [SerializeField]
    private Text txtBeforeConsumeItemCount = null;
    [SerializeField]
    private Text txtAfterConsumeItemCount = null;
    [SerializeField]
    private GameObject objEmptyConsume = null;
    #endregion inspector

    //ストアで消費した種別
    private DEFINE_APP.CONSUME_MODAL_TYPE shopItemType;

    //消費アイテム
    private DEFINE_APP.ITEM_TYPE itemType;

    //消費アイテムID
    private int itemId;

    //モーダル情報
    private ConsumeModalInfo modalInfo; 


    /// <summary>
    /// モーダル生成直前コールバック
    /// </summary>
    protected override void ViewActionInstantiate()
    {
        // The option must be a CompleteConsumeModalDisplayOption. Every field is copied from it
        // before SetData reads them, so SetData has to stay after these assignments.
        var opt = GetOption<CompleteConsumeModalDisplayOption>();

        shopItemType = opt.shopItemType;

        itemType = opt.itemType;

        itemId = opt.itemId;

        // modalInfo holds the before and after counts recorded by the modal that sent the request.
        // SetIncrementItem and SetConsumeItem read all their numbers from it, so it must be set
        // before SetData runs.
        modalInfo = opt.modalInfo; 

        SetData();

        base.ViewActionInstantiate();
    }

    /// <summary>
    /// データをセットする
    /// モーダルタイトル・メッセージ・インカリメント・コンシュームアイテム
    /// </summary>
    private void SetData()
    {
        //モーダルタイトル・メッセージをセット
        string title = string.Empty;
        string msg = string.Empty;

        // A type outside the four cases leaves title and message as empty strings, and the labels
        // are set to empty text.
        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.CRYSTAL_PURCHASE:
                title = "クリスタル購入";
                msg = "クリスタル購入が完了しました";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                title = "お気に入り枠拡張";
                msg = "お気に入り枠拡張が完了しました";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                title = "倉庫枠拡張";
                msg = "倉庫枠拡張が完了しました";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                title = "スタミナ回復";
                msg = "スタミナ回復が完了しました";
                break;
        }

        UtilComponent.SetLabel(txtTitle, title);
        UtilComponent.SetLabel(txtMessage, msg);

        //インクリメントアイテムのセット
        SetIncrementItem();

        //コンシュームアイテムのセット
        SetConsumeItem();
    }

    /// <summary>
    /// インカリメントアイテムをセットする
    /// シーンごとに表示するインカリメントアイテムが変わる
    /// </summary>
    private void SetIncrementItem()
    {
        DEFINE_APP.ITEM_TYPE incrementType = DEFINE_APP.ITEM_TYPE.NONE;
        string incrementName = string.Empty;

        // Both icon objects start hidden, and only the crystal purchase case turns them back on.
        // The other cases show just a name and counts.
        UtilComponent.SetActive(sprIncrementItem.gameObject, false);
        UtilComponent.SetActive(objEmptyIncrement, false);

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.CRYSTAL_PURCHASE:
                UtilComponent.SetActive(sprIncrementItem.gameObject, true);
                UtilComponent.SetActive(objEmptyIncrement, true);
                incrementType = DEFINE_APP.ITEM_TYPE.CRYSTAL;
                // The icon path is formatted with fixed arguments rather than the consumed item's
                // type and id, so this icon does not follow itemType.
                string sprPath = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ITEM_ICON, 99, 0);
                UtilComponent.SetSpriteAtlasUV(sprIncrementItem, sprPath);
                incrementName = "所持クリスタル";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                incrementName = "お気に入り枠";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                incrementName = "倉庫枠";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                incrementName = "スタミナ";
                break;
        }

        UtilComponent.SetLabel(txtIncrementItemName, incrementName);

        // By default the raw integers are shown unformatted, e.g. 20 and 25 for a slot count.
        string before = modalInfo.incrementItemBeforeCount.ToString();
        string after = modalInfo.incrementItemAfterCount.ToString();

        // Only the crystal purchase case sets incrementType, so only it formats counts through
        // ITEM with a quantity unit. The formatting uses itemType and itemId, the consumed item,
        // and crystal-like types (CRYSTAL, FREE_PAID_COIN, PAID_COIN) go through the
        // crystal-specific formatter.
        if (incrementType != DEFINE_APP.ITEM_TYPE.NONE)
        {
            bool isItemCrystal = itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL || itemType == DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN || itemType == DEFINE_APP.ITEM_TYPE.PAID_COIN;

            before = isItemCrystal ? ITEM.GetCrystalDisplayCount(itemType, itemId, modalInfo.incrementItemBeforeCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false) : ITEM.GetDisplayCount(itemType, itemId, modalInfo.incrementItemBeforeCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);
            after = isItemCrystal ? ITEM.GetCrystalDisplayCount(itemType, itemId, modalInfo.incrementItemAfterCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false) : ITEM.GetDisplayCount(itemType, itemId, modalInfo.incrementItemAfterCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);
        }

        UtilComponent.SetLabel(txtBeforeIncrementItemCount, before);
        UtilComponent.SetLabel(txtAfterIncrementItemCount, after);
    }
        
    /// <summary>
    /// コンシュームアイテムをセット
    /// シーンごとに内容が変わる
    /// </summary>
    private void SetConsumeItem()
    {
        // The consume row is visible for every type except crystal purchase, where it is hidden.
        bool isActiveObj = true;
        // Unlike the increment icon, this path is built from the consumed item's own type and id.
        string sprPath = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ITEM_ICON, (int)itemType, itemId);

        string itemName = ITEM.GetItemName(itemType, itemId);
        string userItemName = string.Empty;

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.CRYSTAL_PURCHASE:
                isActiveObj = false;
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                userItemName = string.Format("所持{0}", itemName);
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                userItemName = string.Format("所持{0}", itemName);
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                // Crystals get the owned-prefix label form, while other recovery items show their
                // plain name.
                if (itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
                {
                    userItemName = string.Format("所持{0}", itemName);
                }
                else
                {
                    userItemName = itemName;
                }
                break;
        }

        UtilComponent.SetActive(objConsumeItem, isActiveObj);
        // The sprite and its companion object are shown only for crystals, though the sprite path
        // is still applied for every item type.
        UtilComponent.SetActive(sprConsumeItem.gameObject, itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL);
        UtilComponent.SetActive(objEmptyConsume, itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL);
        UtilComponent.SetSpriteAtlasUV(sprConsumeItem, sprPath);
        UtilComponent.SetLabel(txtConsumeItemName, userItemName);

        // Uses the same three-way crystal test as the increment row. The counts come from
        // modalInfo's consume fields, not from cached user data.
        bool isCrystal = itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL || itemType == DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN || itemType == DEFINE_APP.ITEM_TYPE.PAID_COIN;

        string before = isCrystal ? ITEM.GetCrystalDisplayCount(itemType, itemId, modalInfo.consumeItemBeforeCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false) : ITEM.GetDisplayCount(itemType, itemId, modalInfo.consumeItemBeforeCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);
        string after = isCrystal ? ITEM.GetCrystalDisplayCount(itemType, itemId, modalInfo.consumeItemAfterCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false) : ITEM.GetDisplayCount(itemType, itemId, modalInfo.consumeItemAfterCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);

        UtilComponent.SetLabel(txtBeforeConsumeItemCount, before);
        UtilComponent.SetLabel(txtAfterConsumeItemCount, after);
    }
}
