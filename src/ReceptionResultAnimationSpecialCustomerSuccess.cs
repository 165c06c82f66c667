/*
 * Drives the result screen for a special customer whose visit succeeded. The appear step slides in
 * the customer's standing image and shows the success comment. The score step counts up and then,
 * instead of finishing at once, fades out the customer image, comment background and comment text.
 * When the customer fade ends, ShowLeaderCardCharaImg plays the leader card's voice and fades in
 * its image with a flash particle, and when that fade ends, MoveToNextStep finally calls
 * base.Score. Items are spawned and skipped as on the normal-customer screen, with one extra SE
 * for the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 受付結果画面-アニメーション-特別来客
/// </summary>
public class ReceptionResultAnimationSpecialCustomerSuccess : ReceptionResultAnimationBase {
    #region 共通定義
    /// <summary>
    /// シルエット
    /// </summary>
    [Header("APPEAR:キャラ登場演出")]
    [SerializeField] GameImageView gameImageViewCustomer;
    
    /// <summary>
    /// Leader card standing image, revealed only after the customer image has faded out.
    /// </summary>
    [SerializeField] GameImageView gameImageViewChara;

    /// <summary>
    /// Fade for the leader card image; its end callback ends the score step.
    /// </summary>
    [SerializeField] TweenAlphaTo twnAlphaImgChara;

    /// <summary>
    /// シルエットTweenPosition
    /// </summary>
    [SerializeField] TweenPositionTo tweenPositionSilhouette;
    /// <summary>
    /// 移動中かどうか
    /// </summary>
    bool isTweening = false;

    /// <summary>
    /// Fades the customer image; its end callback starts the leader card reveal.
    /// </summary>
    [SerializeField] TweenAlphaTo   twnAlphaImgCustomer;
    [SerializeField] TweenAlphaTo   twnAlphaImgCommentBg;
    [SerializeField] TweenAlphaTo   twnAlphaTextComment;
    /// <summary>
    /// Activated together with the leader card image in ShowLeaderCardCharaImg.
    /// </summary>
    [SerializeField] GameObject     objParticleFlash;
    /// <summary>
    /// Filled with the success comment in InitAppear and activated in DidAppearSilhouette.
    /// </summary>
    [SerializeField] Text           txtCustomerComment;

    // 登場演出
    float appearTimer;
    /// <summary>
    /// Half of the silhouette tween time; Update activates objTitle once appearTimer reaches it.
    /// </summary>
    float appearTimeHalf;
    bool isCallAppearTitle;
    
    /// <summary>
    /// 登場演出 - タイトル画像
    /// </summary>
    [Header("TITLE:タイトル画像")]
    [SerializeField] GameObject objTitle;


    /// <summary>
    /// 表示するスコア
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

    
    #endregion



    #region SOUND
    #endregion



    #region ITEM:アイテム登場演出
    /// <summary>
    /// 獲得アイテム追加を行う親のトランスフォーム
    /// </summary>
    [Header("ITEM:アイテム登場演出")]
    [SerializeField] Transform trItemParent;

    /// <summary>
    /// アイテムの演出終了コールバックのカウント
    /// </summary>
    int itemAnimationCallbackCount   = 0;
    /// <summary>
    /// Upper limit on arrived item callbacks for which a skip still forces the remaining views to
    /// finish.
    /// </summary>
    const int   CREATE_ITEM_MAX      = 10;


    /// <summary>
    /// 作成したItemのリスト
    /// </summary>
    List<ReceptionResultAnimationItemView> itemViewList = new List<ReceptionResultAnimationItemView>();
    /// <summary>
    /// アイテム演出のスキップを行ったかどうか
    /// </summary>
    bool isSkipItemAnimation = false;
    /// <summary>
    /// フェードアウト演出中判定
    /// </summary>
    bool   isFadeOutAnimating = false;
    #endregion
    


    // ================================================ //
    // MonoBehaviour
    // ================================================ //
    #region MonoBehaviour
    public override void Start() {
        base.Start();

        // 初期化
        InitAppear();

        InitUserExp();
    }

    public override void Update() {
        base.Update();

        // 登場演出-演出タイマー表示
        if (currentStep.Equals(STEP.APPEAR)) {
            appearTimer += Time.deltaTime;
            if (appearTimer >= appearTimeHalf && isCallAppearTitle == false) {
                isCallAppearTitle = true;
                UtilComponent.SetActive(objTitle, true);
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
        gameImageViewCustomer.LoadImage(
            DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_STAND,
            context.selectedCustomer.customerId,
            (int)context.selectedCustomer.attributeId,
            null
        );
        
        // シナリオ取得不可のためパラメーターテーブルから取得
        UtilComponent.SetLabel(txtCustomerComment, context.selectedCustomer.mstCustomerParamSpecial.commentSuccess);

        // Loads the leader card image now so it is ready when the fade reveals it.
        gameImageViewChara.LoadCardImage(
            DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND,
            Cache.user.userDeck[context.deckIndex].leaderCardData
        );
    }

    /// <summary>
    /// 登場演出開始
    /// </summary>
    protected override void StartAppear() {
        appearTimer             = 0;
        // Example: a 1.0 second tween shows objTitle 0.5 seconds into the appear step.
        appearTimeHalf          = tweenPositionSilhouette.time * 0.5f;
        tweenPositionSilhouette.callbackTargetObject = base.gameObject;
        // The method named here is called on this GameObject when the tween ends, so renaming
        // DidAppearSilhouette breaks the link.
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
        // On skip, stops the tween if it is still moving, snaps to the target position and runs
        // DidAppearSilhouette directly.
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

        // 来客セリフ表示
        UtilComponent.SetActive(txtCustomerComment, true);

        base.Appear();
    }
    #endregion



    #region SCORE:スコア演出
    /// <summary>
    /// スコア演出 - 初期化
    /// </summary>
    protected override void StartScore() {
        animScoreTimer = 0;
        
        // 演出中に点灯
        UtilComponent.SetActive(txtScore, true);

        base.StartScore();
    }

    /// <summary>
    /// スコア演出
    /// </summary>
    protected override void Score() {
        // While the fade chain runs, Score returns at once so the count-up and fade start are not
        // repeated; the chain itself ends the step through MoveToNextStep.
        if (isFadeOutAnimating) {
            return;
        }

        // A skip shows the full score and starts the fade instead of calling base.Score, so the
        // leader card reveal still plays.
        if (isSkip == true) {
            UtilComponent.SetLabel(txtScore, string.Format("{0:#,0}", topInfo.score));

            FadeOutCustomerImg();
            return;
        }

        animScoreTimer += Time.deltaTime;

        // Count-up example: with a score of 1500 over 2 seconds, a timer of 1.0 gives 750; once
        // the time is reached, the exact score is shown and the fade starts.
        if (animScoreTimer < animScoreSeconds) {
            // 現在値計算
            showScore = (int) ( (animScoreTimer / animScoreSeconds) * topInfo.score);
        } else {
            showScore = topInfo.score;
            FadeOutCustomerImg();
        }

        // 表示
        UtilComponent.SetLabel(txtScore, string.Format("{0:#,0}", showScore));
    }

    #endregion


    #region ITEM:アイテム登場演出
    /// <summary>
    /// アイテム演出 - 初期化
    /// </summary>
    protected override void StartItem() {
        for (int i = 0; i < topInfo.getItemList.Count; ++i) {
            ReceptionResultItemInfo item = topInfo.getItemList[i];

            ReceptionResultAnimationItemView itemView = PrefabBehaviour.Load<ReceptionResultAnimationItemView>("Prefabs/Parts/Reception/ReceptionResultAnimationItemView", trItemParent);
            itemView.Init(i, item, CallbackFinishAnimation);
            itemView.Show();
            StartCoroutine(itemView.StartAnimation());

            itemViewList.Add( itemView );
        }
        // Played once for the whole batch, in addition to the SE each item view plays when its
        // entry animation runs.
        AppMgrs.audio.PlaySe("se_gm_result_item");

        base.StartItem();
    }


    /// <summary>
    /// アイテム演出
    /// </summary>
    protected override void Item() {
        // Acted on only once and only while fewer than CREATE_ITEM_MAX item callbacks have
        // arrived; views already shown ignore FinishAnimation.
        if (isSkip == true && itemAnimationCallbackCount < CREATE_ITEM_MAX && isSkipItemAnimation == false) {

            isSkipItemAnimation = true;
            for (int i = 0; i < itemViewList.Count; ++i) {
                itemViewList[i].FinishAnimation();
            }

        }
    }

    /// <summary>
    /// スキップ時のアニメーションが終了した時に呼ばれるコールバック
    /// </summary>
    void CallbackFinishAnimation() {
        // 全てのコールバックが呼ばれたらItem演出終了
        itemAnimationCallbackCount += 1;
        // Each view calls back once, so the notice is shown when every created view has appeared;
        // with no items it is never shown.
        if (itemAnimationCallbackCount >= itemViewList.Count) {
            AppMgrs.notice.ShowNotice(null, new List<string> { "normal" });
        }
    }

    #endregion

    /// <summary>
    /// スコア表示の後、表情画像からタイトル背景画像(キャラ表示)へのフェード演出開始
    /// </summary>
    void FadeOutCustomerImg() {
        // Both the timed count-up and a skip can reach here, and the flag makes the fade chain
        // start only once.
        if (isFadeOutAnimating) {
            return;
        }

        AppDebug.LogError("フェードアウト", "Develop");

        twnAlphaImgCustomer.callbackTargetObject = base.gameObject;
        // Named by string and called on this GameObject when the customer fade ends.
        twnAlphaImgCustomer.onFinishedCallback   = "ShowLeaderCardCharaImg";
        twnAlphaImgCustomer.Play();

        // The comment background and text fade alongside the customer image but have no callbacks;
        // only the customer fade drives the next step.
        twnAlphaImgCommentBg.Play();
        twnAlphaTextComment.Play();
        
        isFadeOutAnimating = true;
    }
    
    /// <summary>
    /// フェードアウト演出の後、FlushParticle・キャラを表示するそして最後にタイトル演出の移行
    /// </summary>
    void  ShowLeaderCardCharaImg(){
        // 登場セリフ再生
        GameVoiceManager.PlaySpecialGameResultCharaVoice(
            Cache.user.userDeck[context.deckIndex].leaderCardData,
            false,
            availableMiniGameVoice
        );

        // タイトル背景画像のフェード演出開始
        twnAlphaImgChara.callbackTargetObject = base.gameObject;
        // When the leader card fade ends, MoveToNextStep finishes the score step.
        twnAlphaImgChara.onFinishedCallback   = "MoveToNextStep";
        twnAlphaImgChara.Play();
        
        // Activated after the fade has been started, together with the flash particle.
        UtilComponent.SetActive(gameImageViewChara, true);
        UtilComponent.SetActive(objParticleFlash, true);
    }
    
    /// <summary>
    /// 受付成功の場合はグレード演出が無いため、フェード演出終了後にスコア演出を終えて次のステップへ進む
    /// </summary>
    void MoveToNextStep() {
        // The only place in this class that calls base.Score, so the score step ends only after
        // the whole fade chain.
        base.Score();
    }
}
