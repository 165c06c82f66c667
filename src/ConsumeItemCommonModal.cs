/*
 * Asks the player to confirm spending crystals or an item on one of three store actions: enlarging
 * favorite slots, enlarging storage, or recovering stamina. On opening, SetData builds the message
 * and previews two rows, the value that grows and the item that is spent, recording both before
 * and after pairs into modalInfo. The done button either opens the crystal purchase list on a
 * crystal shortfall or calls the matching server API. On success, OnSuccessApi opens
 * CompleteConsumeModal with the recorded counts, runs the optional callback and closes this modal.
 * The enough and maximum checks read cached user state each time they are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ストアにある消費アイテムを使用する汎用的なモーダル
/// </summary>
public class ConsumeItemCommonModal : ModalController
{
    #region inspector
    [SerializeField]
    private ItemInfoView itemInfoView = null;

    [Header("増加するアイテム")]
    [SerializeField]
    private GameObject objIncrementItem = null;
    [SerializeField]
    private Text txtIncrementItemName = null;
    [SerializeField]
    private Text txtBeforeIncrementItemCount = null;
    [SerializeField]
    private Text txtAfterIncrementItemCount = null;
    [SerializeField]
    private GameObject objAfterIncrementItem = null;

    //減少用
    [Header("減少するアイテム")]
    [SerializeField]
    private GameObject objConsumeItem = null;
    [SerializeField]
    private SpriteAtlasUV sprConsumeItem = null;
    [SerializeField]
    private GameObject objEmpty = null;
    [SerializeField]
    private Text txtConsumeItemName = null;
    [SerializeField]
    private Text txtBeforeConsumeItemCount = null;
    [SerializeField]
    private Text txtAfterConsumeItemCount = null;
    [SerializeField]
    private GameObject objAfterConsumeItem = null;

    //警告・ボタンセット
    [Header("その他")]
    [SerializeField]
    private Text txtWarning = null;
    [SerializeField]
    private Text txtDoneButton = null;
    [SerializeField]
    private ButtonComponent btnCancel = null;
    [SerializeField]
    private GameObject objDoneBtnBlock = null;
    [SerializeField]
    private ButtonComponent btnDone = null;
    [SerializeField]
    private ButtonComponent btnClose = null;
    [SerializeField]
    private GameObject objTwoBtn = null;
    [SerializeField]
    private GameObject objOneBtn = null;
    #endregion inspector

    //ストアで消費した種別
    private DEFINE_APP.CONSUME_MODAL_TYPE shopItemType;

    //消費アイテム
    private DEFINE_APP.ITEM_TYPE itemType;

    //消費アイテムID
    private int itemId;

    //完了時のコールバック
    private Action onConsumeSuccess;

    //モーダルから渡す情報
    private ConsumeModalInfo modalInfo;


    /// <summary>
    /// Close, cancel and the hardware back button all route to OnPushCancelButton, so every way out
    /// behaves the same. For stamina, that includes reopening the recovery type selection.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        //Btnクリック時のアクションを登録
        btnDone.BtnInit(OnPushDoneButton, ButtonComponent.Trigger.OnClick);
        btnCancel.BtnInit(OnPushCancelButton, ButtonComponent.Trigger.OnClick);
        btnClose.BtnInit(OnPushCancelButton, ButtonComponent.Trigger.OnClick);

        //Androidハードウェア戻るボタンのコールバック
        SetOnBackCallback(OnPushCancelButton);
    }

    /// <summary>
    /// モーダル生成直前コールバック
    /// </summary>
    protected override void ViewActionInstantiate()
    {
        // The option must be a ConsumeItemCommonModalDisplayOption. A fresh modalInfo is created
        // on every open and must exist before SetData, because SetIncrementItem and SetConsumeItem
        // write into it.
        var opt = GetOption<ConsumeItemCommonModalDisplayOption>();

        shopItemType = opt.shopItemType;

        itemType = opt.itemType;

        itemId = opt.itemId;

        onConsumeSuccess = opt.onConsumeSuccess;

        modalInfo = new ConsumeModalInfo();

        SetData();

        base.ViewActionInstantiate();
    }

    /// <summary>
    /// データをセットする
    /// モーダルタイトル・メッセージ
    /// </summary>
    private void SetData()
    {
        // itemInfoView may be left unassigned in the prefab. When present, it is initialized with
        // the consumed item's type and id.
        if (itemInfoView != null)
        {
            itemInfoView.Init((int)itemType, itemId, 0, false);
        }

        //モーダルタイトル・メッセージをセット
        string title = string.Empty;
        string msg = string.Empty;

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                title = "お気に入り枠拡張";
                // Cost and slot step come from MST_CONFIG. The appended note tells the player that
                // free crystals are spent first.
                msg = string.Format("{0}{1}個を使って\n{2}を{3}拡張しますか？", "クリスタル", MST_CONFIG.PAID_COIN_AMOUNT_EXTENSION_FAVORITE_ROOM.ToString(), "お気に入り枠", MST_CONFIG.EXTENSION_COUNT_FAVORITE_ROOM.ToString()) + "\n" + "※無償クリスタルから消費されます";  
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                title = "倉庫枠拡張";
                msg = string.Format("{0}{1}個を使って\n{2}を{3}拡張しますか？", "クリスタル", MST_CONFIG.PAID_COIN_AMOUNT_EXTENSION_REPOSITORY.ToString(), "倉庫枠", MST_CONFIG.EXTENSION_COUNT_REPOSITORY.ToString()) + "\n" + "※無償クリスタルから消費されます";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                title = "スタミナ回復";
                string itemName = ITEM.GetItemName(itemType, itemId);
                int count = 0;
                // The rate is a fraction: 0.3 becomes "30％" after multiplying by 100 and rounding.
                // The crystal path's rate of 1 gives "100％".
                float rate = GetRecoveryRate();
                string recoveryRate = Mathf.Round(rate * 100f).ToString("0") + "％";
                if (itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
                {
                    // Crystals cost PAID_COIN_AMOUNT_RECOVERY_STAMINA and get the free-crystal
                    // note. Any other item costs PAID_DRINK_AMOUNT_RECOVERY_STAMINA and gets no
                    // note.
                    count = MST_CONFIG.PAID_COIN_AMOUNT_RECOVERY_STAMINA; 
                    msg = string.Format("{0}を{1}個消費して\nスタミナを{2}回復します。\nよろしいですか？", itemName, count.ToString(), recoveryRate) + "\n" + "※無償クリスタルから消費されます";
                }
                else
                {
                    count = MST_CONFIG.PAID_DRINK_AMOUNT_RECOVERY_STAMINA;
                    msg = string.Format("{0}を{1}個消費して\nスタミナを{2}回復します。\nよろしいですか？", itemName, count.ToString(), recoveryRate);
                }
                break;
        }

        UtilComponent.SetLabel(txtTitle, title);
        UtilComponent.SetLabel(txtMessage, msg);

        //インクリメントアイテムのセット
        SetIncrementItem();

        //コンシュームアイテムのセット
        SetConsumeItem();

        //警告と購入ボタンのセット
        SetWarningAndButton();
    }

    /// <summary>
    /// インカリメントアイテムをセットする
    /// シーンごとに表示するインカリメントアイテムが変わる
    /// </summary>
    private void SetIncrementItem()
    {
        // For an unknown type, before and after stay 0, and those zeros are still written to
        // modalInfo.
        string type = string.Empty;
        int before = 0;
        int after = 0;

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                before = Cache.user.room.status.favoriteCount;
                // The preview adds the configured step without capping it, e.g. 20 slots plus a
                // step of 5 shows 20 to 25.
                after = before + MST_CONFIG.EXTENSION_COUNT_FAVORITE_ROOM;
                type = "お気に入り枠";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                before = Cache.user.room.status.boxCount;
                after = before + MST_CONFIG.EXTENSION_COUNT_REPOSITORY;
                type = "倉庫枠";
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                before = Cache.user.param.stamina;
                // Unlike the extensions, the stamina after-value is capped at staminaMax by
                // GetAfterRecoveryValue.
                after = GetAfterRecoveryValue();
                type = "スタミナ";
                break;
        }

        // The growing row appears only when the player can afford the action. Its after value is
        // hidden once the target is already at its maximum.
        UtilComponent.SetActive(objIncrementItem, CheckEnoughItem());
        UtilComponent.SetLabel(txtIncrementItemName, type);
        UtilComponent.SetLabel(txtBeforeIncrementItemCount, before, false);
        UtilComponent.SetLabel(txtAfterIncrementItemCount, after, false);
        UtilComponent.SetActive(objAfterIncrementItem, !CheckMaxItem());

        // These are the counts CompleteConsumeModal later shows. They are taken now, when the
        // modal opens, not from the server response.
        modalInfo.SetIncrementItemCount(before, after);
    }

    /// <summary>
    /// コンシュームアイテムをセット
    /// シーンごとに内容が変わる
    /// </summary>
    private void SetConsumeItem()
    {
        string sprPath = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ITEM_ICON, (int)itemType, itemId);
        string itemName = ITEM.GetItemName(itemType, itemId);
        string userItemName = string.Empty;
        // before is the owned count as ITEM reports it, and after subtracts the configured cost.
        // after can go below zero when the player is short, e.g. 50 owned minus a cost of 100
        // gives -50.
        int before = ITEM.GetUserItemCount(itemType, itemId);
        int after = before;

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                userItemName = string.Format("所持{0}", itemName);
                after -= MST_CONFIG.PAID_COIN_AMOUNT_EXTENSION_FAVORITE_ROOM;
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                userItemName = string.Format("所持{0}", itemName);
                after -= MST_CONFIG.PAID_COIN_AMOUNT_EXTENSION_REPOSITORY;
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                if (itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
                {
                    userItemName = string.Format("所持{0}", itemName);
                    after -= MST_CONFIG.PAID_COIN_AMOUNT_RECOVERY_STAMINA;                    
                }
                else
                {
                    userItemName = itemName;
                    after -= MST_CONFIG.PAID_DRINK_AMOUNT_RECOVERY_STAMINA;
                }
                break;
        }

        // The spent row is hidden when the target is already at its maximum, the inverse of the
        // after-value test on the growing row.
        UtilComponent.SetActive(objConsumeItem, !CheckMaxItem());
        UtilComponent.SetActive(sprConsumeItem.gameObject, itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL);
        UtilComponent.SetActive(objEmpty, itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL);
        UtilComponent.SetSpriteAtlasUV(sprConsumeItem, sprPath);
        UtilComponent.SetLabel(txtConsumeItemName, userItemName);

        bool isCrystal = itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL || itemType == DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN || itemType == DEFINE_APP.ITEM_TYPE.PAID_COIN;

        string beforeValue = isCrystal ? ITEM.GetCrystalDisplayCount(itemType, itemId, before, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false) : ITEM.GetDisplayCount(itemType, itemId, before, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);
        string afterValue = isCrystal ? ITEM.GetCrystalDisplayCount(itemType, itemId, after, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false) : ITEM.GetDisplayCount(itemType, itemId, after, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);
        UtilComponent.SetLabel(txtBeforeConsumeItemCount, beforeValue);
        UtilComponent.SetLabel(txtAfterConsumeItemCount, afterValue);

        // objAfterConsumeItem follows the same affordability test that gates the growing row.
        UtilComponent.SetActive(objAfterConsumeItem, CheckEnoughItem());

        // The spent pair is stored as computed, including a negative after value.
        modalInfo.SetConsumeItemCount(before, after); 
    }

    /// <summary>
    /// 警告と購入ボタンのセット
    /// シーンごとのアイテム総量に応じて警告文とボタンの色が変わる
    /// </summary>
    private void SetWarningAndButton()
    {
        string purchase = string.Empty;
        string warning = string.Empty;

        string name = ITEM.GetItemName(itemType, itemId);
        // For stamina, CheckMaxItem and CheckFullStamina use the same comparison. A full bar
        // therefore selects the single-button layout and, when the item is affordable, also raises
        // the full-stamina warning.
        bool isEnough = CheckEnoughItem();
        bool isMax = CheckMaxItem();
        bool isFullStamina = false;

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                // The extension button reads as expand when the cost is affordable and as buy
                // crystals otherwise. The default shortage text is replaced by the cap message at
                // maximum, and it is shown only as the visibility test below allows.
                purchase = isEnough ? "拡張" : "クリスタル購入";
                warning = "クリスタルが足りません";
                if (isMax)
                {
                    warning = "お気に入り枠拡張上限に達しています";
                }
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                purchase = isEnough ? "拡張" : "クリスタル購入";
                warning = "クリスタルが足りません";
                if (isMax)
                {
                    warning = "倉庫枠拡張上限に達しています";
                }
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                purchase = "回復";
                // Stamina checks shortage first, and full stamina is tested only when the item is
                // affordable. A player who is short therefore sees the shortage text even when
                // stamina is full.
                if (!isEnough)
                {
                    if (itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
                    {
                        warning = "クリスタルが足りません";
                    }
                    else
                    {
                        warning = string.Format("{0}が足りません", name);
                    }
                }
                else
                {
                    isFullStamina = CheckFullStamina();

                    if (isFullStamina)
                    {
                        warning = "スタミナが満タンです";
                    }
                }
                break;
        }

        UtilComponent.SetLabel(txtWarning, warning);
        // The warning is visible if the item is short, stamina is full, or the target is at
        // maximum.
        UtilComponent.SetActive(txtWarning.gameObject, !isEnough || isFullStamina || isMax);
        UtilComponent.SetLabel(txtDoneButton, purchase);
        // objDoneBtnBlock is optional. When present, it is active only when stamina is full.
        if (objDoneBtnBlock != null)
        {
            UtilComponent.SetActive(objDoneBtnBlock, isFullStamina);
        }     
        // At maximum the one-button layout replaces the two-button one.
        UtilComponent.SetActive(objOneBtn, isMax);
        UtilComponent.SetActive(objTwoBtn, !isMax);
    }

    /// <summary>
    /// アイテムが足りているかを確認する
    /// </summary>
    /// <returns>足りていたらTrue</returns>
    private bool CheckEnoughItem()
    {
        // Extensions and crystal recovery compare the cached crystal total against the configured
        // cost. Other recovery items compare the owned count of this item. An unknown type returns
        // false.
        bool result = false; 

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                result = Cache.user.param.crystal >= MST_CONFIG.PAID_COIN_AMOUNT_EXTENSION_FAVORITE_ROOM;
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                result = Cache.user.param.crystal >= MST_CONFIG.PAID_COIN_AMOUNT_EXTENSION_REPOSITORY;
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                if (itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
                {
                    result = Cache.user.param.crystal >= MST_CONFIG.PAID_COIN_AMOUNT_RECOVERY_STAMINA;
                }
                else
                {
                    result = ITEM.GetUserItemCount(itemType, itemId) >= MST_CONFIG.PAID_DRINK_AMOUNT_RECOVERY_STAMINA;
                }
                break;
        }

        return result;
    }
    
    /// <summary>
    /// アイテムが最大まで所持しているかを確認する
    /// </summary>
    /// <returns>最大だったらTrue</returns>
    private bool CheckMaxItem()
    {
        // Maximum means the favorite or storage count is at or above its configured cap, or
        // stamina is at or above staminaMax. An unknown type returns false.
        bool result = false;

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                result = Cache.user.room.status.favoriteCount >= MST_CONFIG.FAVORITE_ROOM_MAX_COUNT;
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                result = Cache.user.room.status.boxCount >= MST_CONFIG.MAX_STORAGE_COUNT;
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                result = Cache.user.param.stamina >= Cache.user.param.staminaMax;
                break;
        }

        return result;
    }

    /// <summary>
    /// スタミナの回復量がすでにマックスになっているかを
    /// チェックする
    /// </summary>
    private bool CheckFullStamina()
    {
        // Same comparison as the stamina case of CheckMaxItem.
        return Cache.user.param.stamina >= Cache.user.param.staminaMax;
    }

    /// <summary>
    /// 回復でスタミナマックスを超えないように調整して
    /// 次の値を算出する
    /// </summary>
    /// <returns>スタミナの最大値を超えないように調整された回復後のスタミナ値</returns>
    private int GetAfterRecoveryValue()
    {
        // Example: staminaMax 100, rate 0.3 and stamina 80 give an amount of 30, and 110 is
        // clamped to 100. With a rate of 1, the result reaches staminaMax from any non-negative
        // stamina.
        float recoveryRate = GetRecoveryRate();
        int beforeStamina = Cache.user.param.stamina;
        int recoveryAmount = Mathf.RoundToInt(Cache.user.param.staminaMax * recoveryRate);
        int afterStamina = (int)Mathf.Clamp(beforeStamina + recoveryAmount, 0, Cache.user.param.staminaMax);
        return afterStamina;
    }

    /// <summary>
    /// 回復レートを返す
    /// </summary>
    private float GetRecoveryRate()
    {
        float recoveryRate = 0f;
        if (itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
        {
            // staminaMax divided by itself, which is 1, a full recovery, for any nonzero maximum.
            recoveryRate = (float)Cache.user.param.staminaMax / (float)Cache.user.param.staminaMax;
        }
        else
        {
            // Other items take their master value as a percentage, e.g. 30 becomes 0.3. itemId
            // must index an entry in Cache.mst.item.
            recoveryRate = Cache.mst.item[itemId].value / 100f;
        }

        return recoveryRate;
    }

    /// <summary>
    /// 閉じる/キャンセルボタンを押した際の処理
    /// </summary>
    private void OnPushCancelButton()
    {
        // For stamina, cancelling reopens the recovery type selection, without the not-enough
        // message, before this modal hides.
        if (shopItemType == DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA)
        {
            var modalDispOpt = new SelectRecoveryTypeModalDisplayOption(false);
            AppMgrs.scene.ShowModal(modalDispOpt);
        }

        HideModal();
    }

    /// <summary>
    /// ストアボタンを押した際の処理
    /// </summary>
    private void OnPushDoneButton()
    {
        // Only a crystal shortfall diverts to the crystal purchase list and closes this modal.
        // Every other case continues to the request below.
        bool isEnoughItem = CheckEnoughItem();

        if (!isEnoughItem && itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
        {
            PurchaseManager.instance.OnPushPurchaseItemListButton(()=> {
                AppMgrs.scene.ShowModal(modalDispOpt);
            });
            HideModal();
            return;
        }

        string api = string.Empty;
        Dictionary<object, object> param = new Dictionary<object, object>();

        switch (shopItemType)
        {
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY:
                api = "room/status/extend_capacity";
                // Both extensions share one endpoint and differ only by the target parameter.
                param.Add("target", "storage"); 
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM:
                api = "room/status/extend_capacity";
                param.Add("target", "favorite");
                break;
            case DEFINE_APP.CONSUME_MODAL_TYPE.RECOVERY_STAMINA:
                if (itemType == DEFINE_APP.ITEM_TYPE.CRYSTAL)
                {
                    // Coin recovery sends no parameters. Item recovery sends the item id and the
                    // configured count.
                    api = "util/recover/recover_by_coin";
                }
                else
                {
                    api = "util/recover/recover_by_item";
                    param.Add("item_consume_id", itemId);
                    param.Add("count", MST_CONFIG.PAID_DRINK_AMOUNT_RECOVERY_STAMINA);
                }
                break;
            default:
                //万が一、引数が取れない場合はその場で終了する         
                HideModal();
                return;
        }

        // This modal is not hidden here; OnSuccessApi closes it after the request succeeds.
        ApiAccess apiAccess = new ApiAccess(api, param, OnSuccessApi);
        // Both user_room_status and user_item are registered as user table data on this request.
        apiAccess.SetUserTableData("user_room_status");
        apiAccess.SetUserTableData("user_item");
        AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    /// <summary>
    /// 成功時にモーダルの値を渡してモーダル表示＆アクションを実行する
    /// </summary>
    private void OnSuccessApi(ServerAccess access, AppData data)
    {
        // The completion modal receives the modalInfo recorded when this modal opened, not values
        // re-read after the request.
        var modalDispOpt = new CompleteConsumeModalDisplayOption("Prefabs/Modal/Shop/CompleteConsumeModal", shopItemType, itemType, itemId);
        modalDispOpt.SetModalInfo(modalInfo);
        AppMgrs.scene.ShowModal(modalDispOpt);

        //完了時にコールバックがあれば実行する
        if (onConsumeSuccess != null)
        {
            // The callback runs after the completion modal is requested and before this modal
            // hides.
            onConsumeSuccess();
        }
        HideModal();
    }
}
