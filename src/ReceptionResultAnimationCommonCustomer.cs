/*
 * Drives the normal-customer result screen by overriding the appear, score, grade and item steps
 * of ReceptionResultAnimationBase. Each StartX override sets up its visuals and then calls the
 * base StartX. Each per-frame X override either animates or, when isSkip is set, jumps to the end
 * state before handing control back to the matching base method. Start loads the standing image of
 * the leader card in the deck at context.deckIndex, and Update shows the title once half the
 * silhouette tween time has passed. IsOverSGrade picks both the grade branch and the appearance
 * voice, and item views report back through CallbackFinishAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


#region enum

#endregion

/// <summary>
/// 受付結果画面-アニメーション-ノーマル来客
/// </summary>
public class ReceptionResultAnimationCommonCustomer : ReceptionResultAnimationBase {
    #region 共通定義
    /// <summary>
    /// シルエット
    /// </summary>
    [Header("APPEAR:キャラ登場演出")]
    [SerializeField] GameImageView gameImageView;
    /// <summary>
    /// シルエットTweenPosition
    /// iTweenで親から移動方式の為、iTween用のコンポーネントにしています
    /// </summary>
    [SerializeField] TweenPositionTo tweenPositionSilhouette;
    /// <summary>
    /// 移動中かどうか
    /// </summary>
    bool isTweening = false;
    
    
    // 登場演出
    float appearTimer;
    /// <summary>
    /// Half of the silhouette tween's duration, set in StartAppear; Update compares appearTimer
    /// against it to decide when objTitle appears.
    /// </summary>
    float appearTimeHalf;
    /// <summary>
    /// Guards the title activation so Update turns objTitle on only once per appear step;
    /// StartAppear resets it to false.
    /// </summary>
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

    /// <summary>
    /// 優レベル以下グレードのGameObject
    /// </summary>
    [Header("GRADE:グレード演出")]
    [SerializeField] GameObject objGradeUnderA;
    /// <summary>
    /// 特レベル以上グレードのGameObject
    /// </summary>
    [SerializeField] GameObject objGradeUpperS;
    /// <summary>
    /// 優レベル以下グレードの評価結果を表示するSpriteAtlasUVコンポーネント
    /// </summary>
    [SerializeField] SpriteAtlasUV sprGradeUnderA;
    /// <summary>
    /// 優レベル以下グレードの評価結果を表示するSpriteAtlasUVコンポーネント
    /// 通常側と色違いの表示用
    /// </summary>
    [SerializeField] SpriteAtlasUV sprGradeUnderA_forAnim;
    /// <summary>
    /// 特レベル以上グレードの評価結果を表示するSpriteAtlasUVコンポーネント
    /// </summary>
    [SerializeField] SpriteAtlasUV sprGradeUpperS;
    /// <summary>
    /// 特レベル以上グレードの評価結果を表示するSpriteAtlasUVコンポーネント
    /// 通常側と色違いの表示用
    /// </summary>
    [SerializeField] SpriteAtlasUV sprGradeUpperS_forAnim;

    /// <summary>
    /// グレード演出時に表示するスプライト名の共通部分
    /// </summary>
    const string FORMAT_GRADE_SPRITE_NAME = "result_score_";

    /// <summary>
    /// 獲得アイテム追加を行う親のTransform
    /// </summary>
    [Header("ITEM:アイテム登場演出")]
    [SerializeField] Transform trItemParent;

    /// <summary>
    /// アイテムの演出終了コールバックのカウント
    /// </summary>
    int itemAnimationCallbackCount   = 0;
    /// <summary>
    /// Upper limit on finished-item callbacks for which Item still acts on a skip; once
    /// itemAnimationCallbackCount reaches 10, a skip no longer forces the remaining views to
    /// finish.
    /// </summary>
    const int   CREATE_ITEM_MAX      = 10;

    /// <summary>
    /// アイテム演出のスキップを行ったかどうか
    /// </summary>
    bool isSkipItemAnimation = false;

    /// <summary>
    /// 来客の好感度とアトラスの対応
    /// </summary>
    static Dictionary<string, int> _atlas_index_Dic;
    #endregion


    // ================================================ //
    // 共通処理
    // ================================================ //
    #region StartItem処理
    /// <summary>
    /// 作成したItemのリスト
    /// </summary>
    List<ReceptionResultAnimationItemView> itemViewList = new List<ReceptionResultAnimationItemView>();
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
            // Accumulates only while the current step is APPEAR, so the timer measures time since
            // StartAppear reset it to 0.
            appearTimer += Time.deltaTime;
            // Example: a tween time of 1.2 seconds gives appearTimeHalf 0.6, so objTitle is
            // activated on the first frame where appearTimer reaches 0.6, and the flag stops this
            // from repeating every frame.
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
        // Loads the standing image of the leader card of the deck chosen by context.deckIndex; the
        // same card data is later passed to the appearance voice.
        gameImageView.LoadCardImage(
            DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND,
            Cache.user.userDeck[context.deckIndex].leaderCardData
        );
    }

    /// <summary>
    /// 登場演出開始
    /// </summary>
    protected override void StartAppear() {
        appearTimer        = 0;
        // Ties the title timing to the tween length, so changing the tween's time in the inspector
        // also moves when the title appears.
        appearTimeHalf     = tweenPositionSilhouette.time * 0.5f;
        // When the tween finishes it calls the method named in onFinishedCallback on this
        // GameObject, so renaming DidAppearCharaStand requires changing this string too.
        tweenPositionSilhouette.callbackTargetObject = base.gameObject;
        tweenPositionSilhouette.onFinishedCallback   = "DidAppearCharaStand";
        tweenPositionSilhouette.Play();
        // Marks the tween as running so that a skip in Appear knows it must stop iTween before
        // snapping the position.
        isTweening         = true;
        isCallAppearTitle  = false;

        // 登場セリフ再生
        GameVoiceManager.PlayCommonGameResultCharaVoice(
            Cache.user.userDeck[context.deckIndex].leaderCardData,
            IsOverSGrade(),
            availableMiniGameVoice
        );

        base.StartAppear();

    }

    /// <summary>
    /// 登場演出 - キャラ登場演出
    /// </summary>
    protected override void Appear() {
        // On skip, the silhouette is moved straight to the tween's end position and the finish
        // handler runs directly; without a skip this override does nothing and waits for the tween
        // callback.
        if (isSkip == true) {
            if (isTweening) {
                // Stopping the iTween first keeps a running tween from moving the object away from
                // the snapped position on later frames.
                iTween.Stop(tweenPositionSilhouette.gameObject);
            }
            Vector3 vToPosition = tweenPositionSilhouette.GetPositionTo();
            tweenPositionSilhouette.tweenObject.transform.localPosition = new Vector3(vToPosition.x, vToPosition.y, vToPosition.z);
            // Called directly here so the appear step ends even though the tween was stopped
            // early.
            DidAppearCharaStand();
            return;
        }
    }

    /// <summary>
    /// 登場演出 - コールバック - キャラ立ち絵登場演出
    /// </summary>
    void DidAppearCharaStand() {
        // Reached either from the tween's finish callback or from a skip in Appear; both paths
        // make the image fully opaque before base.Appear runs.
        isTweening = false;

        // Forces the standing image's RawImage alpha to 1 so it is fully visible whatever point
        // the tween reached.
        UtilComponent.SetGraphicAlpha(gameImageView.GetComponent<RawImage>(), 1);
        base.Appear();
    }
    #endregion



    #region SCORE:スコア演出
    /// <summary>
    /// スコア演出 - 初期化
    /// </summary>
    protected override void StartScore() {
        // Resets the count-up so each score step starts from 0.
        animScoreTimer = 0;
        UtilComponent.SetActive(txtScore, true);
        base.StartScore();
    }

    /// <summary>
    /// スコア演出
    /// </summary>
    protected override void Score() {
        if (isSkip == true) {
            // A skip shows the final score at once, formatted with group separators (for example
            // 12345 becomes 12,345 in a culture that uses commas).
            UtilComponent.SetLabel(txtScore, string.Format("{0:#,0}", topInfo.score));
            base.Score();
            return;
        }

        animScoreTimer += Time.deltaTime;

        // Linear count-up: with animScoreSeconds at 2 and a score of 1000, a timer of 0.5 gives
        // (0.5 / 2) * 1000 = 250, and the int cast drops any fraction.
        if (animScoreTimer < animScoreSeconds) {
            // 現在値計算
            showScore = (int) ( (animScoreTimer / animScoreSeconds) * topInfo.score);
        } else {
            // Once the duration has passed, the exact score is shown and control passes to
            // base.Score, so truncation during the count-up never leaves a wrong final value.
            showScore = topInfo.score;
            base.Score();
        }

        // 表示
        UtilComponent.SetLabel(txtScore, string.Format("{0:#,0}", showScore));
    }
    #endregion



    #region GRADE:グレード演出
    /// <summary>
    /// グレード演出 - 初期化
    /// </summary>
    protected override void StartGrade() {
        // If either grade object is already active, the grade setup has already run, so a repeat
        // call returns without replaying the SE or re-registering the end handler.
        if (objGradeUnderA.activeSelf || objGradeUpperS.activeSelf) return;

        if (IsOverSGrade() == false) {
            ///優以下の処理
            /// SE
            AppMgrs.audio.PlaySe("se_gm_timing_result_a");
            UtilComponent.SetActive(objGradeUnderA, true);
            UtilComponent.SetActive(objGradeUpperS, false);
            // base.StartGrade is registered with the grade object's AnimationEndHandler rather
            // than called here, so the base step start follows the A-or-lower grade animation.
            objGradeUnderA.GetComponent<AnimationEndHandler>().Init(base.StartGrade);
            
            //评价是空时，赋默认值
            string useSpriteName = topInfo.grade != string.Empty ? topInfo.grade : "e";
            
            //グレードスプライト名取得
            UtilComponent.SetSpriteAtlasUV(sprGradeUnderA,          FORMAT_GRADE_SPRITE_NAME + useSpriteName);
            // The normal and recoloured animation sprites get the same name; for example, grade
            // "b" gives "result_score_b", and an empty grade falls back to "e".
            UtilComponent.SetSpriteAtlasUV(sprGradeUnderA_forAnim,  FORMAT_GRADE_SPRITE_NAME + useSpriteName);
        } else {
            ///特以上の処理
            /// SE
            AppMgrs.audio.PlaySe("se_gm_timing_result_ss");
            UtilComponent.SetActive(objGradeUnderA, false);
            UtilComponent.SetActive(objGradeUpperS, true);
            // Same pattern as the lower branch, with the S-and-above object's handler calling
            // base.StartGrade.
            objGradeUpperS.GetComponent<AnimationEndHandler>().Init(base.StartGrade);
            
            //グレードスプライト名取得
            UtilComponent.SetSpriteAtlasUV(sprGradeUpperS,          FORMAT_GRADE_SPRITE_NAME + topInfo.grade);
            // No empty-grade fallback is needed here because this branch is reached only for "s"
            // or "ss".
            UtilComponent.SetSpriteAtlasUV(sprGradeUpperS_forAnim,  FORMAT_GRADE_SPRITE_NAME + topInfo.grade);
        }

    }

    /// <summary>
    /// グレード演出
    /// </summary>
    protected override void Grade() {
        base.Grade();
    }


    /// <summary>
    /// スコア結果が特以上かどうかを求める
    /// </summary>
    /// <returns></returns>
    bool IsOverSGrade() {
        bool result = false;
        // Only "s" and "ss" return true; "e" through "a" and any other string, including an empty
        // grade, leave the default false.
        switch(topInfo.grade) {
            case "e":
            case "d":
            case "c":
            case "b":
            case "a":
                result = false;
                break;
            case "s":
            case "ss":
                result = true;
                break;
        }

        return result;
    }
    #endregion



    #region ITEM:アイテム登場演出
    /// <summary>
    /// アイテム演出 - 初期化
    /// </summary>
    protected override void StartItem() {
        // Creates one view per entry in getItemList and gives each its list index, which delays
        // its entry animation by index so the items appear staggered.
        for (int i = 0; i < topInfo.getItemList.Count; ++i) {
            ReceptionResultItemInfo item = topInfo.getItemList[i];

            // Each view is instantiated from the prefab under trItemParent and kept in
            // itemViewList so that a skip can finish them all.
            ReceptionResultAnimationItemView itemView = PrefabBehaviour.Load<ReceptionResultAnimationItemView>("Prefabs/Parts/Reception/ReceptionResultAnimationItemView", trItemParent);
            itemView.Init(i, item, CallbackFinishAnimation);
            itemView.Show();
            // The coroutine runs on this MonoBehaviour, so the staggered animations depend on this
            // object staying active.
            StartCoroutine(itemView.StartAnimation());

            itemViewList.Add( itemView );
        }
        base.StartItem();
    }

    /// <summary>
    /// アイテム演出
    /// </summary>
    protected override void Item() {
        // A skip is acted on only once (isSkipItemAnimation) and only while fewer than
        // CREATE_ITEM_MAX item callbacks have arrived; views that have already finished ignore
        // FinishAnimation.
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
        // Each view calls back exactly once, from its coroutine or from FinishAnimation, so the
        // count reaches itemViewList.Count when every item is shown; with an empty item list no
        // callback arrives and no notice is shown.
        if (itemAnimationCallbackCount >= itemViewList.Count) {
            AppMgrs.notice.ShowNotice(null, new List<string> { "normal" });
        }
    }

    #endregion
}
