/*
 * Shows a coin pile that lets the player collect room order sales. Prepare hides it when the
 * cached sales count is below 1; otherwise it wires the button, picks an effect step from the
 * thresholds reached, loads the matching gold image, sets the particle rate and scales it in.
 * Pressing the button calls the collect API, and on success it shows the amount, plays a coin fly
 * effect sized by the step, hides the object and clears the cached count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 売上データエリア.
/// </summary>
public class RoomOrderSales : ContentsBehaviour
{
    /// <summary>
    /// Cap for effectStep; with four thresholds the loop cannot go past it.
    /// </summary>
    private const int MAX_ORDER_SALES_EFFECT_STEP = 4;
    /// <summary>
    /// The step number is appended; since Prepare only gets this far with a count of at least 1,
    /// the step is 1 to 4.
    /// </summary>
    private const string GOLD_IMAGE_BASE_PATH = "Images/Parts/Room/Gold/gold_mountain_";

    /// <summary>
    /// effectを有効にする累計来店数の閾値.
    /// </summary>
    private static readonly int[] ORDER_SALES_COUNT_STEPS = new int[]
    {
        1, 4, 7, 10,
    };

    /// <summary> Context. </summary>
    private RoomContext context;

    /// <summary> エフェクトステップ. </summary>
    private int effectStep;

    /// <summary>
    /// Sales Button.
    /// </summary>
    [SerializeField]
    private ButtonComponent btnClick;

    /// <summary>
    /// 金貨山の画像.
    /// </summary>
    [SerializeField]
    private RawImage imgGold;

    /// <summary>
    /// 金貨効果のパーティクル.
    /// </summary>
    [SerializeField]
    private ParticleSystem particle;

    /// <summary>
    /// アクティブかどうか.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            return Cache.user.room.order_sales_count >= 1;
        }
    }

    /// <summary>
    /// Prepare.
    /// </summary>
    /// <param name="context">Context.</param>
    public void Prepare(RoomContext context)
    {
        this.context = context;

        // 初期化.
        this.effectStep = 0;

        // 売上件数があるかどうか.
        var count = Cache.user.room.order_sales_count;
        UtilComponent.SetActive(this.gameObject, count >= 1);
        if (count <= 0) return;

        // Buttonの初期化.
        this.btnClick.BtnInit(this.OnCollectOrderSales, ButtonComponent.Trigger.OnClick);

        // エフェクトステップを判定する.
        for (int i = 0; i < ORDER_SALES_COUNT_STEPS.Length; i++)
        {
            // Counts thresholds reached: a count of 5 passes 1 and 4 for step 2, and 12 passes all
            // four for step 4.
            if (count >= ORDER_SALES_COUNT_STEPS[i])
            {
                effectStep++;
            }
        }
        if (effectStep > MAX_ORDER_SALES_EFFECT_STEP)
        {
            effectStep = MAX_ORDER_SALES_EFFECT_STEP;
        }

        // 金貨画像エフェクトを置き換え.
        imgGold.texture = Resources.Load<Texture2D>(GOLD_IMAGE_BASE_PATH + effectStep);
        // Resizes the image to the loaded texture's pixel size.
        imgGold.SetNativeSize();

        // パーティクルを置き換え.
        var emission = this.particle.emission;
        // The emission module and its rate are structs, so the rate is read, changed and assigned
        // back; the rate is step + 1, such as 3 per second at step 2.
        var rbot = emission.rateOverTime;
        rbot.constant = effectStep + 1;
        emission.rateOverTime = rbot;

        // Scales to one over a second with an overshooting ease.
        this.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// 売上回収API.
    /// </summary>
    private void OnCollectOrderSales()
    {
        this.context.connecter.AccessSet(
            "room/status/collect_order_sales",
            null,
            this.OnCollectOrderSalesSuccess,
            null,
            DEFINE_APP.ACCESS.LOADER_TYPE.Normal,
            false,
            false
        );
    }

    /// <summary>
    /// 売上回収API成功時のCB.
    /// </summary>
    /// <param name="access">Access.</param>
    /// <param name="appData">API戻り値.</param>
    private void OnCollectOrderSalesSuccess(ServerAccess access, AppData appData)
    {
        var count = (int) appData["action"]["order_sales"];

        {
            var indicator = this.context.indicatorManager.Create<RoomItemCountTextIndicator>(
                DEFINE_APP.ROOM.INDICATOR.ITEM_COUNT_TEXT
            );

            indicator.transform.SetLocalScale(1.2f, 1.2f, 1.2f);
            // The indicator shows the collected amount as game_coin at this object's local
            // position.
            indicator.Set(base.transform.localPosition, true, count, "game_coin", false, null);
        }

        // コインのエフェクトを再生する.
        var basePosition = AppMgrs.scene.parentFront.TransformPoint(base.transform.localPosition);
        // Twice step + 1 coins, so step 4 flies 10; the callback passed to Set refreshes the user
        // parameter display.
        int effCnt = (effectStep + 1) * 2;
        GetCoinFlyEffect.Set(basePosition, effCnt, () =>
        {
            // ユーザのコインを取得演出.
            UserParamDataView.UpdateUserParamData(true);
        });

        // 動かなよう非表示にしておく.
        UtilComponent.SetActive(this.gameObject, false);

        // 売上情報のリセット.
        Cache.user.room.ClearOrderSalesCount();
    }
}
