/*
 * Carries the consume type, the consumed item and an optional success callback from the caller
 * into ConsumeItemCommonModal, which copies them when it opens.
 */
using System;
/// <summary>
/// ストア汎用消費モーダルのオプション
/// </summary>
public class ConsumeItemCommonModalDisplayOption : ModalDisplayOption
{
    //ストアで消費した種別
    public DEFINE_APP.CONSUME_MODAL_TYPE shopItemType;

    //消費アイテム
    public DEFINE_APP.ITEM_TYPE itemType;
    
    //消費アイテムID
    public int itemId;

    //汎用購入成功時のコールバック
    public Action onConsumeSuccess;
    
    /// <summary>
    /// itemType defaults to NONE and itemId to 0. A null callback is simply skipped on success.
    /// </summary>
    public ConsumeItemCommonModalDisplayOption(string prefabPath, DEFINE_APP.CONSUME_MODAL_TYPE shopItemType, DEFINE_APP.ITEM_TYPE itemType = DEFINE_APP.ITEM_TYPE.NONE,int itemId = 0, Action onConsumeSuccess = null) : base(prefabPath)
    {
        this.shopItemType = shopItemType;
        this.itemType = itemType;
        this.itemId = itemId;
        this.onConsumeSuccess = onConsumeSuccess;
    }
}
