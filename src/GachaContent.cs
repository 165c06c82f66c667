/*
 * Builds one gacha panel. Init records the gacha and a selection callback, loads the background,
 * and fills the buttons from the gacha's shop list by one of two paths. The gold path picks a
 * single shop and may derive a multi-order variant from it. The crystal path sorts shops into
 * paid-crystal, single and succession slots. The chosen GachaShopInfo objects are kept in fields,
 * and the handlers bound in Awake pass them to the callback with a tab kind, so Init must follow
 * Awake, and tutorialGachaButton and execCount only mean something after Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャコンテンツ
/// </summary>
public class GachaContent : PrefabBehaviour
{
    //==============================
    // インスペクターの設定

    /// <summary>
    /// GameImageView: ガチャ画像
    /// </summary>
    [SerializeField]
    GameImageView gameImageView;

    /// <summary>
    /// フリーガチャオブジェクト
    /// </summary>
    [SerializeField]
    GameObject objFreeGacha;

    /// <summary>
    /// 課金石ガチャオブジェクト
    /// </summary>
    [SerializeField]
    GameObject objPaidCrystalGacha;

    /// <summary>
    /// ガチャボタンオブジェクト
    /// </summary>
    [SerializeField]
    GameObject objGachaBtn;

    /// <summary>
    /// チュートリアルで使用するボタンコンポーネント
    /// </summary>
    public ButtonComponent tutorialGachaButton { get; private set; }
    /// <summary>
    /// ButtonComponent: 無料ガチャボタン
    /// </summary>
    [SerializeField]
    public ButtonComponent freeGachaButton;

    /// <summary>
    /// ButtonComponent: 課金石ガチャボタン
    /// </summary>
    [SerializeField]
    ButtonComponent paidCrystalGachaButton;

    /// <summary>
    /// ButtonComponent: １回ガチャボタン
    /// </summary>
    [SerializeField]
    ButtonComponent singleGachaButton;

    /// <summary>
    /// ButtonComponent: 連続ガチャボタン
    /// </summary>
    [SerializeField]
    ButtonComponent successionGachaButton;

    /// <summary>
    /// ButtonComponent: 詳細リストボタン
    /// </summary>
    [SerializeField]
    ButtonComponent detailListButton;

    /// <summary>
    /// Text: 無料ガチャ表示
    /// </summary>
    [SerializeField]
    Text txtFreeGacha;

    /// <summary>
    /// Text: 課金石ガチャ表示
    /// </summary>
    [SerializeField]
    Text txtExecPaidCrystalGacha;

    /// <summary>
    /// Text: 課金石ガチャ消費数表示
    /// </summary>
    [SerializeField]
    Text txtConsumeCountPaidCrystalGacha;

    /// <summary>
    /// Text: 課金石ガチャ吹き出し表示
    /// </summary>
    [SerializeField]
    Text txtBalloonPaidCrystalGacha;

    /// <summary>
    /// Text: 単発ガチャ回数表示
    /// </summary>
    [SerializeField]
    Text txtExecCountSingleGacha;

    /// <summary>
    /// Text: 単発ガチャ課金石表示
    /// </summary>
    [SerializeField]
    Text txtConsumeCountSingleGacha;

    /// <summary>
    /// Text: 連続ガチャ回数表示
    /// </summary>
    [SerializeField]
    Text txtExecCountSuccessionGacha;

    /// <summary>
    /// Text: 連続ガチャ課金石表示
    /// </summary>
    [SerializeField]
    Text txtConsumeCountSuccessionGacha;

    /// <summary>
    /// Text: 課金石ガチャ詳細表示
    /// </summary>
    [SerializeField]
    Text txtSalesOnlyPaidCrystal;

    /// <summary>
    /// Text: 単発ガチャ詳細表示
    /// </summary>
    [SerializeField]
    Text txtSalesSingleGacha;

    /// <summary>
    /// Text: 連続ガチャ詳細表示
    /// </summary>
    [SerializeField]
    Text txtSalesSuccessionGacha;

    /// <summary>
    /// 課金石限定ガチャボタンの画像差し替え
    /// </summary>
    [SerializeField]
    SpriteAtlasUV sprOnlyPaidGachaButton;

    /// <summary>
    /// 単発ガチャのアイテムアイコン
    /// </summary>
    [SerializeField]
    SpriteAtlasUV sprItemIconSingle;

    /// <summary>
    /// 連続ガチャのアイテムアイコン
    /// </summary>
    [SerializeField]
    SpriteAtlasUV sprItemIconSuccession;

    //==============================
    // 変数

    /// <summary>
    /// ガチャ情報
    /// </summary>
    GachaInfo gachaInfo;

    /// <summary>
    /// ガチャの種類ごとの情報が選択されたときのコールバック
    /// </summary>
    Action<GachaShopInfo, int> callbackSelectedGachaShopInfo;

    /// <summary>
    /// 課金石ガチャ情報
    /// </summary>
    GachaShopInfo paidCrystalGachaShopInfo;

    /// <summary>
    /// 単発ガチャ情報
    /// </summary>
    GachaShopInfo singleGachaShopInfo;

    /// <summary>
    /// 連続ガチャ情報
    /// </summary>
    GachaShopInfo successionGachaShopInfo;

    /// <summary>
    /// ガチャID
    /// </summary>
    public int gachaId { get { return gachaInfo.gachaId; } }

    /// <summary>
    /// ガチャ実行数
    /// </summary>
    public int execCount { get; private set; }

	//==============================
	// Monobehaviour

    /// <summary>
    /// 初期化
    /// </summary>
	public override void Awake()
	{
		base.Awake();

		// The free button shares the single handler, so a free draw reaches the callback as
		// singleGachaShopInfo with tab kind SINGLE.
		freeGachaButton.BtnInit(OnSingleGachaButton, ButtonComponent.Trigger.OnClick);
        paidCrystalGachaButton.BtnInit(OnPaidCrystalGachaButton, ButtonComponent.Trigger.OnClick);
        singleGachaButton.BtnInit(OnSingleGachaButton, ButtonComponent.Trigger.OnClick);
        successionGachaButton.BtnInit(OnSuccessionGachaButton, ButtonComponent.Trigger.OnClick);
		detailListButton.BtnInit(OnDetailListButton, ButtonComponent.Trigger.OnClick);
	}

    /// <summary>
    /// 設定情報を適用
    /// </summary>
    /// <param name="gachaInfo">ガチャ情報</param>
    public void Init(GachaInfo gachaInfo, Action<GachaShopInfo, int> callbackSelectedGachaShopInfo)
    {
        // ガチャ実行数の初期化
        execCount = 0;

        // 情報を更新
        this.gachaInfo = gachaInfo;
        // コールバックを更新
        this.callbackSelectedGachaShopInfo = callbackSelectedGachaShopInfo;

        // 背景画像
        gameImageView.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.GACHA_BACKGROUND, this.gachaInfo.gachaId);

        // 課金石ガチャ
        UtilComponent.SetActive(objPaidCrystalGacha, false);

        // ゴールドガチャ
        if (this.gachaInfo.IsConsumeGold())
        {
            // ガチャボタンゴールド設定
            SetGachaButtonGold();
            // ガチャ詳細は非活性に
            UtilComponent.SetActive(detailListButton.gameObject, false);
        }

        // クリスタルガチャ
        else
        {
            // ガチャボタンクリスタル設定
            SetGachaButtonCrystal();
            // 詳細リストボタン
            UtilComponent.SetActive(detailListButton.gameObject, true);
            // 基準解像度
            Vector2 referenceResolution = new Vector2(1136f, 640f);
            // The crystal layout is positioned for a 1136x640 reference. The nearest CanvasScaler
            // above this object supplies the real reference resolution, and if none is found the
            // default keeps the correction below at zero.
            UnityEngine.UI.CanvasScaler scaler = GetComponentInParent<UnityEngine.UI.CanvasScaler>();
            GameObject recurCheck = gameObject;
            // If the first lookup found nothing, each parent is checked in turn with GetComponent
            // until a scaler turns up or the root is passed.
            while (scaler == null)
            {
                if (recurCheck.transform.parent == null)
                {
                    break;
                }
                recurCheck = recurCheck.transform.parent.gameObject;
                if (recurCheck == null)
                {
                    break;
                }
                scaler = recurCheck.GetComponent<UnityEngine.UI.CanvasScaler>();
            }
            if (scaler != null)
            {
                referenceResolution = scaler.referenceResolution;
            }
            // 詳細ガチャリストボタンの位置を補正いれる
            RectTransform gachaDetailListBtnRT = detailListButton.GetComponent<RectTransform>();
            Vector3 localPos = gachaDetailListBtnRT.localPosition;
            // The detail button moves by half the resolution difference. For example, with a
            // 1280x720 reference, x grows by (1280 - 1136) * 0.5 = 72 and y by (720 - 640) * 0.5 =
            // 40.
            localPos.x -= (1136f - referenceResolution.x) * 0.5f;
            localPos.y -= (640f - referenceResolution.y) * 0.5f;
            // Only x and y are corrected; z is written back unchanged.
            gachaDetailListBtnRT.SetLocalPosition(localPos.x, localPos.y, localPos.z);
        }
    }

    /// <summary>
    /// ガチャボタンのゴールド設定を行う
    /// </summary>
    void SetGachaButtonGold()
    {
        // ボタン活性状態
        bool buttonActive = true;
        // 単発ガチャ活性状態
        bool singleActive = false;
        // 連続ガチャ活性状態
        bool successionActive = false;
        // 無料ガチャ
        bool freeShop = false;
        // 回数テキスト
        string freeText = string.Empty;

        // ガチャ実行回数
        execCount = 0;

        // ガチャショップをチェック
        for (int i = 0; i < gachaInfo.gachaShopList.Count; ++i)
        {
            // Shops are scanned in list order and the first match wins: either an available
            // exclusive gold shop or a non-exclusive gold shop. An exclusive shop that is not
            // available is skipped and the scan goes on.
            GachaShopInfo gachaShop = gachaInfo.gachaShopList[i];

            // ゴールドガチャのみチェック
            if (!gachaShop.mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD))
            {
                // Crystal and any other consume types are ignored on this path.
                continue;
            }

            // 排他が存在で排他が利用可能であれば単発ガチャを置き換える
            if (gachaShop.mstGachaShopData.isExclusive &&
                gachaShop.isAvailable)
            {
                singleGachaShopInfo = gachaShop;
                // Marks the free case, which later hides both order buttons and the consume label
                // and shows objFreeGacha instead.
                freeShop = true;
                break;
            }

            // 通常のショップをチェック
            else if (!gachaShop.mstGachaShopData.isExclusive)
            {
                singleGachaShopInfo = gachaShop;
                break;
            }
        }
        // フリー
        if (freeShop)
        {
            // In the free case both order buttons stay hidden, so objGachaBtn is hidden too, and
            // the labels show only the fixed free text.
            singleActive = false;
            successionActive = false;
            freeText = "1日1回無料";
            
        }
        // 単発ショップが無い場合を考慮
        else if (singleGachaShopInfo != null)
        {
            // The single button is hidden during the tutorial, while the succession button below
            // has no such check.
            singleActive = !Cache.user.param.isTutorial;
            // 実行可能回数
            int execCountGold = singleGachaShopInfo.GetExecCountGold();
            // GetExecCountGold gives how many orders the player can run on this shop. Below 2,
            // only the single button is offered, carrying that count.
            if (execCountGold < 2)
            {
                successionActive = false;
                // １回のみ実行
                singleGachaShopInfo.execCount = execCountGold;
                // With zero runnable orders, the single button is still shown when outside the
                // tutorial, but it is disabled.
                buttonActive = !execCountGold.Equals(0);

                // 実行数
                execCount = Mathf.Clamp(singleGachaShopInfo.execCount, 1, execCountGold);
                freeText = string.Format("{0}オーダー", execCount);

	            // 単発ガチャボタンをチュートリアルボタンとして扱う
	            tutorialGachaButton = singleGachaButton;
            }
            // ２回以上実行可能
            else
            {
                // Two or more runnable orders keep the single button at one order and add a
                // succession button.
                successionActive = true;

                // 連続ガチャ実行情報生成
                successionGachaShopInfo = new GachaShopInfo(singleGachaShopInfo);

                // 実行回数を更新
                singleGachaShopInfo.execCount = 1;
                // The succession slot gets its own GachaShopInfo built from the single shop, so
                // its count can differ while the single shop stays at 1. The count is capped at
                // 10, so execCountGold 4 gives 4 orders and 15 gives 10.
                successionGachaShopInfo.execCount = Mathf.Clamp(execCountGold, 2, 10);

                // 実行数
                execCount = singleGachaShopInfo.execCount;
                // On this path execCount reports the single button's count, which is 1.
                freeText = string.Format("{0}オーダー", execCount);

                // 連続ガチャ
                UtilComponent.SetLabel(txtExecCountSuccessionGacha, string.Format("{0}オーダー", successionGachaShopInfo.execCount));
                // ゴールド
                if ((successionGachaShopInfo.execCount * successionGachaShopInfo.mstGachaShopData.consumeCount) > 0)
                {
                    // The cost shown is count times unit price with thousands separators; for
                    // example, 5 orders at 1000 each show "5,000G". A zero product leaves the
                    // label empty.
                    UtilComponent.SetLabel(txtConsumeCountSuccessionGacha, string.Format("{0:#,##0}G", (successionGachaShopInfo.execCount * successionGachaShopInfo.mstGachaShopData.consumeCount)));
                }
                else
                {
                    UtilComponent.SetLabel(txtConsumeCountSuccessionGacha, string.Empty);
                }
                // 販売テキスト
                UtilComponent.SetLabel(txtSalesSuccessionGacha, successionGachaShopInfo.mstGachaShopData.salesText);

	            // 連続ガチャボタンをチュートリアルボタンとして扱う
	            tutorialGachaButton = successionGachaButton;
            }
        }

        // 無料ガチャ
        UtilComponent.SetLabel(txtFreeGacha, freeText);

        // 単発ガチャ
        UtilComponent.SetLabel(txtExecCountSingleGacha, freeText);
        // ゴールド
        if (singleGachaShopInfo != null && singleGachaShopInfo.mstGachaShopData.consumeCount > 0)
        {
            // The cost is shown only when a gold shop that is normal or available-exclusive was
            // selected.
            UtilComponent.SetLabel(txtConsumeCountSingleGacha, string.Format("{0:#,##0}G", singleGachaShopInfo.mstGachaShopData.consumeCount));

        }
        else
        {
            // When no shop was selected or its price is zero, the cost label is left empty.
            UtilComponent.SetLabel(txtConsumeCountSingleGacha, string.Empty);
        }
        // 販売テキスト
        UtilComponent.SetLabel(txtSalesSingleGacha, singleGachaShopInfo != null ? singleGachaShopInfo.mstGachaShopData.salesText : string.Empty);

        // ガチャ実行アイテム画像
        UtilComponent.SetSpriteAtlasUV(sprItemIconSingle, DEFINE_APP.FILE.GetItemAtlasSpriteName((int)DEFINE_APP.ITEM_TYPE.GAME_COIN));
        // Both order buttons show the game-coin icon on the gold path.
        UtilComponent.SetSpriteAtlasUV(sprItemIconSuccession, DEFINE_APP.FILE.GetItemAtlasSpriteName((int)DEFINE_APP.ITEM_TYPE.GAME_COIN));

        // ガチャ読み込み状態
        UtilComponent.SetActive(objFreeGacha, freeShop);
        // objGachaBtn is visible only when at least one order button is.
        UtilComponent.SetActive(singleGachaButton, singleActive);
        UtilComponent.SetActive(successionGachaButton, successionActive);       
        UtilComponent.SetActive(objGachaBtn, (singleActive || successionActive));
        // buttonActive turns false only in the branch where execCountGold was 0.
        singleGachaButton.SetEnabled(buttonActive);

        // 無料ガチャでは消費数テキストを非表示に
        UtilComponent.SetActive(txtConsumeCountSingleGacha, !freeShop);
    }

    /// <summary>
    /// ガチャボタンのクリスタル設定を行う
    /// </summary>
    void SetGachaButtonCrystal()
    {
        // 課金石ガチャ情報
        GachaShopInfo paidCrystalGachaShop = null;
        // 単発ガチャ情報
        GachaShopInfo singleGachaShop = null;
        // 連続ガチャ情報
        GachaShopInfo successionGachaShop = null;
        // 単発ガチャ限定情報
        GachaShopInfo singleGachaExclusiveShop = null;
        // 連続ガチャ限定情報
        GachaShopInfo successionGachaExclusiveShop = null;

        // ガチャショップをチェック
        for (int i = 0; i < gachaInfo.gachaShopList.Count; ++i)
        {
            // Unlike the gold path there is no break, so when several shops fit one slot, the last
            // one in the list is kept.
            GachaShopInfo gachaShop = gachaInfo.gachaShopList[i];
            // スタートダッシュ判定
            if (gachaInfo.mstGachaData.isStartdash)
            {
                // 単発
                if (gachaShop.mstGachaShopData.dropCount.Equals(1))
                {
                    // 排他が存在且つ排他が利用可能
                    if (gachaShop.mstGachaShopData.isExclusive &&
                        gachaShop.isAvailable)
                    {
                        // In a start-dash gacha, a shop is filed by dropCount alone, whatever its
                        // consume type: 1 means single and more than 1 means succession.
                        singleGachaExclusiveShop = gachaShop;
                    }
                    // ノーマル
                    else if (!gachaShop.mstGachaShopData.isExclusive)
                    {
                        singleGachaShop = gachaShop;
                    }
                }

                // 連続
                if (gachaShop.mstGachaShopData.dropCount > 1)
                {
                    // 排他
                    if (gachaShop.mstGachaShopData.isExclusive &&
                        gachaShop.isAvailable)
                    {
                        successionGachaExclusiveShop = gachaShop;
                    }
                    // ノーマル
                    else if (!gachaShop.mstGachaShopData.isExclusive)
                    {
                        successionGachaShop = gachaShop;
                    }
                }
                // Start-dash shops never reach the paid-crystal check, so a start-dash gacha
                // always hides the paid-crystal button.
                continue;
            }

            // クリスタルガチャのみチェック
            if (!gachaShop.mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.ONLY_PAID_CRYSTAL) &&
                !gachaShop.mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.CRYSTAL))
            {
                // Outside start-dash, only CRYSTAL and ONLY_PAID_CRYSTAL shops are considered.
                continue;
            }

            // 課金石ガチャ
            if (gachaShop.IsPaidCrystalGachaShopInfo())
            {
                // The three checks are independent ifs, so one shop can fill more than one slot.
                paidCrystalGachaShop = gachaShop;
            }

            // 単発ガチャ
            if (gachaShop.IsSingleCrystalGachaShopInfo())
            {
                // 排他が存在且つ排他が利用可能
                if (gachaShop.mstGachaShopData.isExclusive &&
                    gachaShop.isAvailable)
                {
                    // An exclusive shop is recorded only when it is available, and a normal one
                    // only when it is not exclusive, so an unavailable exclusive shop fills no
                    // slot. The succession block below follows the same rule.
                    singleGachaExclusiveShop = gachaShop;
                }
                // ノーマル
                else if (!gachaShop.mstGachaShopData.isExclusive)
                {
                    singleGachaShop = gachaShop;
                }
            }

            // 連続ガチャ
            if (gachaShop.IsSuccessionGachaShopInfo())
            {
                // 排他
                if (gachaShop.mstGachaShopData.isExclusive &&
                    gachaShop.isAvailable)
                {
                    successionGachaExclusiveShop = gachaShop;
                }
                // ノーマル
                else if (!gachaShop.mstGachaShopData.isExclusive)
                {
                    successionGachaShop = gachaShop;
                }
            }
        }

        // デフォルトは連続ボタンをチュートリアルボタンとして扱う
        tutorialGachaButton = successionGachaButton;

        // 課金石ガチャボタン
        SetPaidCrystalGacha(paidCrystalGachaShop);

        // 単発ガチャボタン
        SetSingleCrystalGacha(singleGachaExclusiveShop, singleGachaShop);

        // 連続ガチャボタン
        SetSuccessionCrystalGacha(successionGachaExclusiveShop, successionGachaShop);

        // ガチャ読み込み状態
        UtilComponent.SetActive(objGachaBtn, (singleGachaButton.gameObject.activeSelf || successionGachaButton.gameObject.activeSelf));
    }

    /// <summary>
    /// 課金石ガチャボタン
    /// </summary>
    /// <param name="info">ガチャ実行情報</param>
    void SetPaidCrystalGacha(GachaShopInfo info)
    {
        // 課金石ガチャ情報が存在しないのでボタンを隠す
        if (info == null)
        {
            // With no paid-crystal shop the whole object is hidden and paidCrystalGachaShopInfo
            // keeps its previous value.
            UtilComponent.SetActive(objPaidCrystalGacha, false);
            return;
        }

        // 課金石ガチャ
        UtilComponent.SetActive(objPaidCrystalGacha, true);
        if (paidCrystalGachaButton != null)
        {
            // An unavailable paid shop keeps its button visible but disabled.
            paidCrystalGachaButton.SetEnabled(info.isAvailable);
        }
        paidCrystalGachaButton.enabled = info.isAvailable;
        // 課金石
        if (info.mstGachaShopData.consumeCount > 0)
        {
            // The price here has no thousands separator: consumeCount 3 shows "3個".
            UtilComponent.SetLabel(txtConsumeCountPaidCrystalGacha, string.Format("{0}個", (info.mstGachaShopData.consumeCount)));
        }
        else
        {
            UtilComponent.SetLabel(txtConsumeCountPaidCrystalGacha, string.Empty);
        }
        // 販売テキスト
        UtilComponent.SetLabel(txtExecPaidCrystalGacha, info.mstGachaShopData.salesText);
        // 吹き出しテキスト
        UtilComponent.SetLabel(txtBalloonPaidCrystalGacha, info.mstGachaShopData.salesBalloonText);

        // 課金石ガチャ情報の保持
        paidCrystalGachaShopInfo = info;
    }

    /// <summary>
    /// 単発ガチャボタンのクリスタル設定を行う
    /// </summary>
    /// <param name="exclusive">限定ガチャショップ情報</param>
    /// <param name="info">ガチャショップ情報</param>
    void SetSingleCrystalGacha(GachaShopInfo exclusive, GachaShopInfo info)
    {
        // ショップ情報が存在しないのでボタンを隠す
        if (exclusive == null &&
            info == null)
        {
            // Both slots empty hides the single button and leaves singleGachaShopInfo unchanged.
            UtilComponent.SetActive(singleGachaButton, false);
            return;
        }

        // 限定ガチャショップ情報があるかつ、購入可能ならそちらを採用
        bool exclusiveAvailable = exclusive != null && exclusive.isAvailable;
        // Because the scan only stores available exclusive shops, an exclusive shop passed in here
        // always wins over the normal one.
        singleGachaShopInfo = exclusiveAvailable ? exclusive : info;

        // 単発ガチャ
        // 実行回数
        UtilComponent.SetLabel(txtExecCountSingleGacha, string.Format("{0}オーダー", singleGachaShopInfo.mstGachaShopData.dropCount));
        // 課金石
        if (singleGachaShopInfo.mstGachaShopData.consumeCount > 0)
        {
            // The order label uses dropCount rather than execCount, and the price gets separators:
            // 1500 becomes "1,500個".
            UtilComponent.SetLabel(txtConsumeCountSingleGacha, string.Format("{0:#,##0}個", singleGachaShopInfo.mstGachaShopData.consumeCount));
        }
        else
        {
            UtilComponent.SetLabel(txtConsumeCountSingleGacha, string.Empty);
        }
        // 販売テキスト
        UtilComponent.SetLabel(txtSalesSingleGacha, singleGachaShopInfo.mstGachaShopData.salesText);

        // ガチャ読み込み状態
        UtilComponent.SetActive(singleGachaButton, true);
    }

    /// <summary>
    /// 連続ガチャボタンのクリスタル設定を行う
    /// </summary>
    /// <param name="exclusive">限定ガチャショップ情報</param>
    /// <param name="info">ガチャショップ情報</param>
    void SetSuccessionCrystalGacha(GachaShopInfo exclusive, GachaShopInfo info)
    {
        // ショップ情報が存在しないのでボタンを隠す
        if (exclusive == null &&
            info == null)
        {
            UtilComponent.SetActive(successionGachaButton, false);
            return;
        }

        // 限定ガチャショップ情報があるかつ、購入可能ならそちらを採用
        bool exclusiveAvailable = exclusive != null && exclusive.isAvailable;
        // This makes the same choice as the single button, applied to the succession slot.
        successionGachaShopInfo = exclusiveAvailable ? exclusive : info;

        // 連続ガチャ
        UtilComponent.SetLabel(txtExecCountSuccessionGacha, string.Format("{0}オーダー", successionGachaShopInfo.mstGachaShopData.dropCount));
        // 課金石
        if (successionGachaShopInfo.mstGachaShopData.consumeCount > 0)
        {
            UtilComponent.SetLabel(txtConsumeCountSuccessionGacha, string.Format("{0:#,##0}個", successionGachaShopInfo.mstGachaShopData.consumeCount));
        }
        else
        {
            UtilComponent.SetLabel(txtConsumeCountSuccessionGacha, string.Empty);
        }
        // 販売テキスト
        UtilComponent.SetLabel(txtSalesSuccessionGacha, successionGachaShopInfo.mstGachaShopData.salesText);

        // ガチャ読み込み状態
        UtilComponent.SetActive(successionGachaButton, true);
    }

    /// <summary>
    /// 課金石ガチャボタンを押下
    /// </summary>
    void OnPaidCrystalGachaButton()
	{
		if (callbackSelectedGachaShopInfo != null)
		{
			// Paid-crystal and succession selections pass TabKind.NONE; only the single handler
			// passes SINGLE.
			callbackSelectedGachaShopInfo.Invoke(paidCrystalGachaShopInfo, (int)UIGachaModal.TabKind.NONE);
		}
	}

	/// <summary>
	/// 単発ガチャボタンを押下
	/// </summary>
	void OnSingleGachaButton()
	{
		if (callbackSelectedGachaShopInfo != null)
		{
			callbackSelectedGachaShopInfo.Invoke(singleGachaShopInfo, (int)UIGachaModal.TabKind.SINGLE);
		}
    }

    /// <summary>
    /// 連続ガチャボタンを押下
    /// </summary>
    void OnSuccessionGachaButton()
	{
		if (callbackSelectedGachaShopInfo != null)
		{
			callbackSelectedGachaShopInfo.Invoke(successionGachaShopInfo, (int)UIGachaModal.TabKind.NONE);
		}
    }

    /// <summary>
    /// 詳細リストボタンを押下
    /// </summary>
    void OnDetailListButton()
    {
        // Taps are ignored while IsProcess reports a process in progress, so they cannot open a
        // second detail modal.
        if (IsProcess())
        {
            return;
        }

        // ガチャ詳細一覧モーダル
        AppMgrs.scene.ShowModal(new GachaDetailListModalDisplayOption(gachaInfo.gachaId));
    }
}
