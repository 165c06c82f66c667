/*
 * Drives the result screen for a special customer whose visit continues, overriding the appear,
 * score and satisfaction-gauge steps of ReceptionResultAnimationBase. Start loads the customer's
 * standing image and continue comment. It then works out the gauge's before and after ratios from
 * topInfo and the selected customer, and StartSatisfaction animates between them. A skip snaps the
 * silhouette, score or gauge to its end state and calls the matching base method, just as the
 * normal path does when its tween, timer or gauge finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 受付結果画面-アニメーション-特別来客-継続
/// </summary>
public class ReceptionResultAnimationSpecialCustomerContinue : ReceptionResultAnimationBase {
    #region 共通定義
    /// <summary>
    /// シルエット
    /// </summary>
    [Header("APPEAR:キャラ登場演出")]
    [SerializeField] GameImageView gameImageView;

    /// <summary>
    /// シルエットTweenPosition
    /// </summary>
    [SerializeField] TweenPositionTo tweenPositionSilhouette;
    /// <summary>
    /// 移動中かどうか
    /// </summary>
    bool isTweening = false;

    /// <summary>
    /// 表示用テキスト - 満足度上限
    /// </summary>
    [SerializeField] Text txtSatisfactionMax;

    /// <summary>
    /// 表示用テキスト - 現在の満足度
    /// </summary>
    [SerializeField] Text txtSatisfactinCurrent;
    
    /// <summary>
    /// 表示用テキスト - 来客コメント
    /// </summary>
    [SerializeField] Text txtCustomerComment;


    // 登場演出
    float appearTimer;
    /// <summary>
    /// Half of the silhouette tween time; on this screen it only controls when isCallAppearTitle
    /// flips.
    /// </summary>
    float appearTimeHalf;
    /// <summary>
    /// Set once per appear step in Update; nothing else in this class reads it.
    /// </summary>
    bool isCallAppearTitle;


    /// <summary>
    /// スコア
    /// </summary>
    [Header("SCORE:スコア演出")]
    [SerializeField] Text txtScore;
    /// <summary>
    /// 表示するスコア
    /// </summary>
    int showScore;
    /// <summary>
    /// スコア演出経過時間
    /// </summary>
    float animScoreTimer;
    /// <summary>
    /// スコア演出時間
    /// </summary>
    [SerializeField]
    float animScoreSeconds = 2f;



    /// <summary>
    /// 演出前 - 値
    /// </summary>
    [Header("SATISFACTION:良客満足度ゲージ演出")]
    [SerializeField] GaugeComponent satisfactionGauge;
    /// <summary>
    /// 演出前 - 値
    /// </summary>
    float satisfactionGaugeStart;
    /// <summary>
    /// 演出後 - 値
    /// </summary>
    float satisfactionGaugeEnd;

    #endregion

    // ================================================ //
    // MonoBehaviour
    // ================================================ //
    #region MonoBehaviour
    public override void Start() {
        base.Start();

        // 初期化
        InitAppear();

        // Must run before StartSatisfaction, which relies on the satisfactionGaugeEnd value
        // computed here.
        InitSatisfaction();
        
        InitUserExp();
    }

    public override void Update() {
        base.Update();

        // 登場演出-演出タイマー表示
        if (currentStep.Equals(STEP.APPEAR)) {
            appearTimer += Time.deltaTime;
            if (appearTimer >= appearTimeHalf && isCallAppearTitle == false) {
                // Unlike the normal and success screens, no title object is shown here; only the
                // flag changes.
                isCallAppearTitle = true;
            }
        }
    }
    #endregion



    // ================================================ //
    // ステップ処理
    // ================================================ //
    #region APPEAR:キャラ登場演出
    /// <summary>
    /// 登場演出 - 初期化
    /// </summary>
    void InitAppear() {
        // Loads the customer's standing image by customer id and attribute rather than a card
        // image.
        gameImageView.LoadImage(
            DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_STAND,
            context.selectedCustomer.customerId,
            (int)context.selectedCustomer.attributeId,
            null
        );

        // シナリオ取得不可のためパラメーターテーブルから取得
        UtilComponent.SetLabel(txtCustomerComment, context.selectedCustomer.mstCustomerParamSpecial.commentContinue);
    }

    /// <summary>
    /// 登場演出開始
    /// </summary>
    protected override void StartAppear() {
        appearTimer             = 0;
        appearTimeHalf          = tweenPositionSilhouette.time * 0.5f;
        tweenPositionSilhouette.callbackTargetObject = base.gameObject;
        // The method named in this string is called on this GameObject when the tween ends, so
        // renaming DidAppearSilhouette needs this string updated.
        tweenPositionSilhouette.onFinishedCallback   = "DidAppearSilhouette";
        tweenPositionSilhouette.Play();
        isTweening              = true;
        isCallAppearTitle       = false;

        base.StartAppear();
    }

    /// <summary>
    /// 登場演出 - キャラ登場演出
    /// </summary>
    protected override void Appear() {
        // On skip, the silhouette snaps to the tween's target position and DidAppearSilhouette
        // runs directly; otherwise the step waits for the tween callback.
        if (isSkip == true) {
            if (isTweening) {
                iTween.Stop(tweenPositionSilhouette.gameObject);
            }
            Vector3 vToPosition = tweenPositionSilhouette.GetPositionTo();
            tweenPositionSilhouette.tweenObject.transform.localPosition = new Vector3(vToPosition.x, vToPosition.y, vToPosition.z);
            DidAppearSilhouette();
            return;
        }
    }


    /// <summary>
    /// 登場演出 - コールバック - シルエットの移動の後
    /// </summary>
    void DidAppearSilhouette() {
        isTweening    = false;
        base.Appear();
    }
#endregion



    #region SCORE:スコア演出
    /// <summary>
    /// スコア演出 - 初期化
    /// </summary>
    protected override void StartScore() {
        animScoreTimer = 0;
        UtilComponent.SetActive(txtScore, true);
        base.StartScore();
    }

    /// <summary>
    /// スコア演出
    /// </summary>
    protected override void Score() {
        if (isSkip == true) {
            // A skip shows the full score with group separators and passes control to base.Score
            // at once.
            UtilComponent.SetLabel(txtScore, string.Format("{0:#,0}", topInfo.score));
            base.Score();
            return;
        }

        animScoreTimer += Time.deltaTime;

        // Count-up example: with a score of 800 over 2 seconds, a timer of 1.5 gives (1.5 / 2) *
        // 800 = 600.
        if (animScoreTimer < animScoreSeconds) {
            // 現在値計算
            showScore = (int) ( (animScoreTimer / animScoreSeconds) * topInfo.score);
        } else {
            showScore = topInfo.score;
            base.Score();
        }

        // 表示
        UtilComponent.SetLabel(txtScore, string.Format("{0:#,0}", showScore));
    }
    #endregion



    #region SATISFACTION:良客満足度ゲージ演出
    /// <summary>
    /// A before or after HP of 0 or less in topInfo is treated as missing and replaced by the
    /// customer's current HP. Example: with a max of 200, a before value of 50 and an after value
    /// of 120 give ratios 0.25 and 0.6. An after value of 250 gives 1.25, which is clamped to 1,
    /// while the text still shows 250.
    /// </summary>
    void InitSatisfaction() {
        // 演出前の満足度
        int beforeCurrentHp = topInfo.beforeCurrentHp > 0 ? topInfo.beforeCurrentHp : context.selectedCustomer.customerCurrentHp;
        // 演出後の満足度
        int afterCurrentHp  = topInfo.afterCurrentHp  > 0 ? topInfo.afterCurrentHp  : context.selectedCustomer.customerCurrentHp;

        // 演出前の現在値のseekを割合に変換して即時設定
        // 満足度ゲージ式 - 演出前の満足度 / 満足度の最大値
        satisfactionGaugeStart = (float)beforeCurrentHp / context.selectedCustomer.customerMaxHp;
        // The start ratio is applied with no animation, so the gauge opens at the pre-visit value.
        satisfactionGauge.ForceSet(satisfactionGaugeStart);

        // 演出後の現在値のseekを割合に変換して保持しておく
        // 満足度ゲージ式 - 演出後の満足度 / 満足度の最大値
        satisfactionGaugeEnd    = (float)afterCurrentHp / context.selectedCustomer.customerMaxHp;
        // 0以下にはならないので1（満タン）があり得る
        satisfactionGaugeEnd    = satisfactionGaugeEnd > 1 ? 1 : satisfactionGaugeEnd;

        // 満足度上限の表示
        txtSatisfactionMax.text = string.Format("{0:#,0}", context.selectedCustomer.customerMaxHp);
        // Shows the after value, so the number already reads as final while the gauge is still
        // animating.
        txtSatisfactinCurrent.text = string.Format("{0:#,0}", afterCurrentHp);
    }

    /// <summary>
    /// 良客満足度ゲージ演出 - 開始
    /// </summary>
    protected override void StartSatisfaction() {
        // Animates to the end ratio and registers SatisfactionGaugeAnimationEnd, which hands over
        // to base.Satisfaction when the gauge finishes.
        satisfactionGauge.Set(satisfactionGaugeEnd, SatisfactionGaugeAnimationEnd);

        base.StartSatisfaction();
    }

    /// <summary>
    /// 良客満足度ゲージ演出
    /// </summary>
    protected override void Satisfaction() {
        // A skip acts only while the gauge is still playing: the gauge is forced to the end ratio
        // and the end handler is called directly, so base.Satisfaction runs without waiting for
        // the animation.
        if (isSkip == true && satisfactionGauge.isPlaying) {
            satisfactionGauge.ForceSet(satisfactionGaugeEnd);
            SatisfactionGaugeAnimationEnd();
        }
    }
    /// <summary>
    /// 良客ゲージ満足度演出 - アニメーション終了
    /// </summary>
    void SatisfactionGaugeAnimationEnd() {
        // Reached from the gauge's end callback or from a skip.
        base.Satisfaction();
    }
    #endregion
}
