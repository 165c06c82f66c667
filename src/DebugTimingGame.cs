/*
 * Runs a debug copy of a timing tap game as a per-frame state machine, where Update dispatches on
 * step and most handlers set WAIT first so each transition runs once. A turn goes PREPARE
 * (InitGame loads the pattern for gmContext.currentTurn and a random card), START (a one-second
 * delay, then the pattern appears), PLAY (a ten-second gauge drains while taps are judged against
 * range sprites), then TURN_RESULT after a successful tap or a timeout. Next and Replay both pass
 * through CHANGE, which advances or repeats the turn. CHANGE returns to PREPARE until every
 * instantiated pattern has played, then opens the menu.
 */
using UnityEngine;
using System.Collections;


public class DebugTimingGame : PanelController , UnityEngine.EventSystems.IPointerDownHandler
{
    /// <summary>
    /// Values read by Update; WAIT and steps with empty handlers leave the panel idle until a
    /// button, coroutine or callback sets a new step.
    /// </summary>
    public enum STEP
    {
        WAIT,
        OPENING,
        COUNT_DOWN,
        LEADER_SKILL_CHECK,
        PREPARE,
        START,
        PLAY,
        JUDGE,
        CHANGE,
        TURN_RESULT,
        RESULT_ANIMATION,
        FINISH,
    }

    //ボタン
    [SerializeField]
    private ButtonComponent btnNext;
    [SerializeField]
    private ButtonComponent btnReplay;
    [SerializeField]
    private ButtonComponent btnFinsh;
    //テキスト
    [SerializeField]
    private UnityEngine.UI.Text txtDebugPlayingAnimName;
    //オブジェクト
    [SerializeField]
    private GameObject objUI;
    [SerializeField]
    private GameObject objPatternPartsParent;
    [SerializeField]
    private GameObject prefabSuccessAnimator;

    [SerializeField]
    private GameTimerGaugeComponent gaugeTimer;

    [SerializeField]
    private GameImageView targetCardCharaImageView = null;

    [SerializeField]
    private GameImageView targetCardFadeImageView = null;

    [SerializeField]
    private Animator cardCharaAnimator = null;

    [SerializeField]
    private GameObject objSuccess;
    [SerializeField]
    private GameObject objFail;


    //接客パターン
    [SerializeField]
    private ReceptionGamePattern[] easyPatternArray;
    [SerializeField]
    private ReceptionGamePattern[] normalPatternArray;
    [SerializeField]
    private ReceptionGamePattern[] hardPatternArray;
    /// <summary>
    /// Built in Awake in the order easy, normal, hard, so any serialized value is overwritten and
    /// InitGame indexes it with difficultyid - 1.
    /// </summary>
    [SerializeField]
    private ReceptionGamePattern[][] allPatternArrayList;

    //ゲーム中に使用するデーター類
    private ReceptionGameContext gmContext;
    /// <summary>
    /// Current state; Update acts on it once per frame.
    /// </summary>
    private STEP step;
    private ReceptionGamePattern[] targetDifficultyPatternArray;
    /// <summary>
    /// Instantiated copies of the chosen difficulty's patterns, one per turn and indexed by
    /// gmContext.currentTurn; built on the first InitGame and reused by every later turn and
    /// replay.
    /// </summary>
    private System.Collections.Generic.List<ReceptionGamePattern> playPatternArray;
    /// <summary>
    /// Target and range sprites of the current turn's pattern, refreshed in InitGame and read by
    /// JudgeTap and OnTapView.
    /// </summary>
    private SpriteRenderer[] spriteTargetArray;
    private SpriteRenderer[] spriteRangeArray;
    /// <summary>
    /// Seconds spent in PLAY this turn; zeroed by ResetTimerGauge.
    /// </summary>
    private float timer;
    private GameObject objSuccessAnimator;
    /// <summary>
    /// True from the frame time runs out until the gauge callback moves to TURN_RESULT; while set,
    /// StepPlay and OnTapView do nothing.
    /// </summary>
    private bool isGaugeMoveLast;
    private Vector3 targetCharaDefaultPos = Vector3.zero;
    private bool isSuccess=false;
    /// <summary>
    /// Set by Replay so the next StepChange keeps the same turn; StepChange clears it.
    /// </summary>
    private bool isReplay = false;
    /// <summary>
    /// Outcome of the latest tap; reset to FAIL in StepChange and read by ShowResult.
    /// </summary>
    private DEFINE_APP.RECEPTION_GAME.JUDGE judge =  DEFINE_APP.RECEPTION_GAME.JUDGE.FAIL;

    public override void Awake()
    {
        base.Awake();
        // Update skips everything until this context exists.
        gmContext = new ReceptionGameContext();

        //ボタンアクション
        btnFinsh.BtnInit(this.OnTapFinishBtn, ButtonComponent.Trigger.OnClick);
        btnNext.BtnInit(this.MoveToNextTurn, ButtonComponent.Trigger.OnClick);
        btnReplay.BtnInit(this.Replay, ButtonComponent.Trigger.OnClick);

        //難易度リストを作成しておく
        allPatternArrayList = new ReceptionGamePattern[][]{ easyPatternArray, normalPatternArray, hardPatternArray };


        // Both this init callback and Start set PREPARE; because StepPrepare leaves PREPARE during
        // the same frame, each arrival at PREPARE causes one InitGame.
        cardCharaAnimator.GetComponent<GameCardCharaImgAnimManager>().Init(() => 
        {
            //必要なアニメが整った時点で落としておく、サムネアニメは起動しない
            MakeCharaImageDefaultStatus();
            step = STEP.PREPARE;
        });
    }

    public override void Start()
    {
        step = STEP.PREPARE;
    }

    //ゲーム初期処理
    public void InitGame()
    {
        //ゲージをリセット
        ResetTimerGauge();

        //成功時のエフェクトを破棄しておく
        if (objSuccessAnimator != null)
        {
            // Removes the success effect kept from the previous turn before the next one starts.
            Destroy(objSuccessAnimator.gameObject);
        }

        //リストスタック作成
        DebugTimingGamePanelDisplayOption panelOp = GetOption<DebugTimingGamePanelDisplayOption>();
        // Both values come from the panel option and are 1-based.
        int difficultyId = panelOp.difficultyid;
        int animStartNum = panelOp.animStartNum;


        // difficultyid 1, 2 or 3 picks easy, normal or hard; any other value is outside the
        // three-entry array.
        targetDifficultyPatternArray = allPatternArrayList[difficultyId - 1];

        //最初回だった場合(リストがnullだった場合)は生成しておく
        if (playPatternArray == null) { 
            playPatternArray = new System.Collections.Generic.List<ReceptionGamePattern>();
            // Patterns before animStartNum are skipped: with animStartNum 3 and five patterns,
            // copies of patterns 3, 4 and 5 are made and the game lasts three turns.
            for (int i = animStartNum - 1; i < targetDifficultyPatternArray.Length; i++) {
                GameObject instance = prefabInstantiate(objPatternPartsParent, targetDifficultyPatternArray[i].gameObject);
                // Copies start hidden; stepStart activates the current one after its delay.
                instance.SetActive(false);
                playPatternArray.Add(instance.GetComponent<ReceptionGamePattern>());
            }
        }

        AppDebug.LogError("TURN == " + gmContext.currentTurn, "Develop");
        //ターン差分で利用するデータをセット
        spriteTargetArray = playPatternArray[gmContext.currentTurn].spriteTargetArray;
        spriteRangeArray = playPatternArray[gmContext.currentTurn].spriteRangeArray;
        //演出を再生
        playPatternArray[gmContext.currentTurn].RestartAnimation();

        //成功失敗判定をリセット
        for (int i = 0; i < playPatternArray.Count; i++)
        {
            // Hides the range and target markers of every pattern so that only stepStart reveals
            // them, for the current turn.
            UtilComponent.SetActive(playPatternArray[i].objRange, false);
            UtilComponent.SetActive(playPatternArray[i].objTarget, false);
        }

        // A new random card is chosen on every call, replays included.
        SetTargetCardInfo();

        //テキストを変更
        txtDebugPlayingAnimName.text = string.Format("{0}", playPatternArray[gmContext.currentTurn].name);



    }


    //スコアを更新
    private void UpdateScoreText()
    {
    }

    void Update()
    {
        if (gmContext == null)
        {
            return;
        }
        UpdateScoreText();
        // WAIT has no case, so nothing runs until some other code sets a step.
        switch (step)
        {
            /// ゲームの最初に「START！」などと表示し、ゲームの始まりを知らせる
            case STEP.OPENING:
                this.StepOpening();
                break;

            /// リーダースキルを発生するかチェックする
            case STEP.LEADER_SKILL_CHECK:
                this.StepLeaderSkillCheck();
                break;

            /// ステップ準備
            case STEP.PREPARE:
                this.StepPrepare();
                break;

            /// ステップ開始
            case STEP.START:
                // stepStart sets WAIT before its first yield, so only one coroutine starts for
                // each entry into START.
                StartCoroutine(stepStart());
                break;

            /// ステップ開始（カウントダウン終了後）
            case STEP.COUNT_DOWN:
                StepCountdown();
                break;

            /// ゲーム中（プレイ中）
            case STEP.PLAY:
                this.StepPlay();
                break;

            /// タップ時の処理
            case STEP.JUDGE:
                this.StepJudge();
                break;

            ///ターン結果が出ている状態
            case STEP.TURN_RESULT:
                StepTurnResult();
                break;

            /// シーン切り替え
            case STEP.CHANGE:
                this.StepChange();
                break;
            ///リザルトアニメーションを再生
            case STEP.RESULT_ANIMATION:
                StepResultAnimation();
                break;

            /// ゲーム終了
            case STEP.FINISH:
                this.StepFinish();
                break;
        }
    }

    // ゲームの最初に「START！」などと表示し、ゲームの始まりを知らせる
    private void StepOpening()
    {
    }
    
    // リーダースキルを発生するかチェックする
    private void StepLeaderSkillCheck()
    {
        // The check finishes at once and goes straight to preparation.
        step = STEP.WAIT;
        step = STEP.PREPARE;
    }

    // リーダースキルカットインの Animator の animEvent から呼ばれる
    // 追加するアニメーションがなくなったときに呼ぶ
    private void OnFinishLeaderSkillCutIn()
    {
        step = STEP.PREPARE;
    }

    // ステップ準備
    private void StepPrepare()
    {
        step = STEP.WAIT;
        // InitGame runs once here; START takes over on the next frame.
        InitGame();
        step = STEP.START;
    }

    /// ゲームを1回スタートする
    private IEnumerator stepStart()
    {
        // Leaving START before the yield keeps Update from starting another coroutine on the
        // following frames.
        step = STEP.WAIT;
        objUI.SetActive(true);
        yield return new WaitForSeconds(1f);
        AppDebug.LogError("今==="+gmContext.currentTurn, "Develop");
        playPatternArray[gmContext.currentTurn].gameObject.SetActive(true);
        UtilComponent.SetActive(playPatternArray[gmContext.currentTurn].objRange, true);
        UtilComponent.SetActive(playPatternArray[gmContext.currentTurn].objTarget, true);
        playPatternArray[gmContext.currentTurn].gameObject.SetActive(true);
        // From here taps are judged, since OnTapView requires PLAY.
        step = STEP.PLAY;
    }

    /// カウントダウン
    private void StepCountdown()
    {
        step = STEP.WAIT;
    }

    private void StartGame()
    {
        step = STEP.START;
    }

    //ゲーム本体中
    private void StepPlay()
    {
        if (isGaugeMoveLast)
        {
            return;
        }
        timer += Time.deltaTime;

        const float TOTAL_TIME = 10f;
        // The gauge drains linearly: after 2.5 s the rate is 1 - 2.5 / 10 = 0.75, and from 10 s on
        // it is clamped to 0.
        float gaugerate = 1f - timer / TOTAL_TIME;
        System.Action callback = null;
        //制限時間に達した場合ゲージを0にしてゲーム終了
        if (gaugerate <= 0f)
        {
            // Blocks further gauge updates and taps; the callback passed to gaugeTimer.Set then
            // moves to TURN_RESULT and clears the flag.
            isGaugeMoveLast = true;
            gaugerate = 0f;
            callback = new System.Action(() => {
                step = STEP.TURN_RESULT;
                isGaugeMoveLast = false;
            });
        }

        //ゲージを反映
        gaugeTimer.Set(gaugerate, callback);
    }

    //ゲージをリセット
    void ResetTimerGauge()
    {
        //ゲーム経過秒数
        timer = 0f;

        //New TimeBar
        gaugeTimer.InitGauge();
    }

    //グレードパネルを更新
    void SetGradeGaugeValue(float rate)
    {
        // Caps rate at 1.
        if (rate >= 1f)
        {
            rate = 1f;
        }
    }


    void StepJudge()
    {
        // OnTapView acts only while step is PLAY.
        this.OnTapView();
    }

    void StepTurnResult()
    {
        step = STEP.WAIT;
        // Stops the pattern as a time-over stop, which also sets WAIT, for both timeouts and
        // successful taps.
        this.StopAnimation(true);

        ShowResult();
    }

    //リザルト結果を返す
    private void ShowResult()
    {
        // Anything but SUCCESS, including a timeout with no tap, adds one to gmContext.missCount.
        isSuccess = false;
        if (judge == DEFINE_APP.RECEPTION_GAME.JUDGE.SUCCESS) {
            isSuccess = true;
        }

        if (!isSuccess) {
            gmContext.missCount++;
        }

        if (isSuccess) { 
            // Only a successful turn restores the pattern's cocktail image color.
            playPatternArray[gmContext.currentTurn].SetCocktailImageColorDefault();
        }

        // Exactly one result object is shown; it stays until Next or Replay hides it.
        UtilComponent.SetActive(objSuccess,isSuccess);
        UtilComponent.SetActive(objFail,!isSuccess);
    }

    /// ターンを次に進める
    public void MoveToNextTurn()
    {
        UtilComponent.SetActive(objSuccess, false);
        UtilComponent.SetActive(objFail, false);
        step = STEP.CHANGE;
    }

    private void Replay()
    {
        // Same as MoveToNextTurn except that StepChange keeps currentTurn, so the same pattern
        // plays again; the miss already counted stays in missCount.
        isReplay = true;
        UtilComponent.SetActive(objSuccess, false);
        UtilComponent.SetActive(objFail, false);
        step = STEP.CHANGE;
    }

    public void MakeCharaImageDefaultStatus()
    {
        targetCardCharaImageView.transform.localPosition = targetCharaDefaultPos;
        // Color is a struct, so alpha is set on a copy and written back; the fade view gets the
        // same treatment.
        var tempCharaColor = targetCardCharaImageView.targetTexture.color;
        tempCharaColor.a = 1;
        targetCardCharaImageView.targetTexture.color = tempCharaColor;

        targetCardFadeImageView.transform.localPosition = targetCharaDefaultPos;
        var tempFadeColor = targetCardFadeImageView.targetTexture.color;
        tempFadeColor.a = 1;
        targetCardFadeImageView.targetTexture.color = tempFadeColor;
    }

    //タップされるか画面外に出るとコチラの処理が実行される
    private void StepChange()
    {
        step = STEP.WAIT;

        // Must return to FAIL, because OnTapView ignores taps while judge is SUCCESS.
        judge = DEFINE_APP.RECEPTION_GAME.JUDGE.FAIL;

        //一度オフにしておく
        if (playPatternArray != null) { 
            // Hides every pattern so the next stepStart shows only one.
            for (int i = 0; i < playPatternArray.Count; i++)
            {
                playPatternArray[i].gameObject.SetActive(false);
                UtilComponent.SetActive(playPatternArray[i].objRange, false);
                UtilComponent.SetActive(playPatternArray[i].objTarget, false);
            }
        }

        //リプレイがオンになっていない場合はターンを進める
        if (!isReplay)
        {
            // isReplay is cleared either way, so one Replay repeats one turn only.
            gmContext.currentTurn++;
        }
        isReplay = false;

        //ターンが上限に達した際は終了ステートを行う
        if (gmContext.currentTurn >= playPatternArray.Count)
        {
            // Once currentTurn equals the list count, the panel goes straight to the menu through
            // OnTapFinishBtn; RESULT_ANIMATION's handler only sets WAIT.
            step = STEP.RESULT_ANIMATION;
            OnTapFinishBtn();
            return;
        }

        //タイマーを戻す
        ResetTimerGauge();
        // The gauge is reset here as well as in InitGame.
        step = STEP.PREPARE;
    }

    private void StepResultAnimation()
    {
        step = STEP.WAIT;
    }

    public void MoveToFinish()
    {
        // A run with no misses adds gmContext.mstAllSuccessBonus to the score; otherwise the step
        // moves to FINISH, whose handler is empty.
        if (gmContext.missCount == 0)
        {
            UpdateScore(gmContext.mstAllSuccessBonus);
        }
        else
        {
            FinishGame();
        }
    }

    /// ゲームを終了する
    public void FinishGame()
    {
        step = STEP.FINISH;
    }

    private void StepFinish()
    {
    }

    /// 加算
    private void UpdateScore(int value)
    {
        gmContext.score+= value;

        // The cast to float avoids integer division: a score of half MAX_SCORE gives 0.5.
        float rate =  ((float)gmContext.score / ReceptionGameContext.MAX_SCORE);
        SetGradeGaugeValue(rate);
    }

    //アイドルを一時的に保存しておく領域
    void SetTargetCardInfo()
    {
        // Integer Random.Range excludes its upper bound, so index runs from 0 to Count - 1 over
        // the cards of userDeck[1]; that deck needs at least one card.
        int range = Cache.user.userDeck[1].cardList.Count;
        int index = UnityEngine.Random.Range(0, range);

        UserCardData targetCard = Cache.user.userDeck[1].cardList[index];
        //アイドルカードを格納
        gmContext.targetCardData = targetCard;

        //カードポートレートをセット
        targetCardCharaImageView.LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, gmContext.targetCardData);
        // Both image views load the same standing image of the chosen card.
        targetCardFadeImageView.LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, gmContext.targetCardData);


    }

    /// タッチ
    private void OnTapView()
    {
        if (gmContext == null)
        {
            return;
        }
        // Taps are ignored while the timeout is running out on the gauge.
        if (isGaugeMoveLast == true)
        {
            return;
        }
        // After a success, or outside PLAY, taps do nothing.
        if (judge == DEFINE_APP.RECEPTION_GAME.JUDGE.SUCCESS || step != STEP.PLAY)
        {
            return;
        }
        judge = DEFINE_APP.RECEPTION_GAME.JUDGE.FAIL;

        JudgeTap();
        // A miss stops the pattern animation without the time-over flag and leaves step at PLAY,
        // so later taps are judged again until one succeeds or time runs out.
        if (judge == DEFINE_APP.RECEPTION_GAME.JUDGE.FAIL)
        {
            StopAnimation();
            return;
        }
        // One success effect is spawned at each range sprite's x and y with z fixed at 1;
        // objSuccessAnimator ends up holding the last one.
        for (int i = 0; i < spriteRangeArray.Length; i++) {
            objSuccessAnimator = prefabInstantiate(objPatternPartsParent, prefabSuccessAnimator); 
            objSuccessAnimator.transform.localPosition = new Vector3(spriteRangeArray[i].transform.localPosition.x, spriteRangeArray[i].transform.localPosition.y, 1f);
        }
     step = STEP.TURN_RESULT;
    }

    //アニメーションの一時停止
    private void StopAnimation(bool isTimeOver=false)
    {
        //isTimeOverがオンの場合は何もハネる必要がない
        if (isTimeOver) {
            // Only time-over stops change the state; a missed tap keeps PLAY.
            step = STEP.WAIT;
        }

        playPatternArray[gmContext.currentTurn].StopAnimation(isTimeOver,false);
    }

    private IEnumerator DelayAction(float waitTime, System.Action action)
    {
        // WaitForSeconds uses scaled time; the routine has to be started with StartCoroutine.
        yield return new WaitForSeconds(waitTime);
        action();
    }

    void JudgeTap()
    {
        // Turns a sprite's bounds width into a radius: a width of 0.8 gives 0.8 * 100 / 2 = 40.
        const float RADIUS = 100f;

        //汎用的に利用できる形にするためにそれぞれの長さを取得
        int rangeTotal = spriteRangeArray.Length;
        // Counts targets found inside the range circle.
        int rangeCount = 0;


        //get target
        foreach (var target in spriteTargetArray)
        {

            var targetPos = target.transform.localPosition;
            var targetRadius = target.sprite.bounds.size.x * RADIUS / 2;

            // 0 doubles as "not yet set" for both values.
            float targetNearRange = 0f;
            float rangeNearRadius = 0f;

            foreach (var range in spriteRangeArray)
            {
                // The range radius comes from the first range sprite only.
                if (rangeNearRadius == 0f)
                {
                    rangeNearRadius = range.sprite.bounds.size.x * RADIUS / 2;
                }

                var rangePos = range.transform.localPosition;


                float dis = Vector3.Distance(targetPos, rangePos);

                // Keeps the smallest center distance from this target to any range sprite.
                if (dis < targetNearRange || targetNearRange == 0f)
                {
                    targetNearRange = dis;
                }
            }
            // Each margin grows in proportion to its sprite's radius relative to the configured
            // radius constant.
            float rangeMargin = rangeNearRadius * DEFINE_APP.RECEPTION_GAME.TIMING_GAME_RANGE_MARGIN / DEFINE_APP.RECEPTION_GAME.TIMING_GAME_RANGE_RADIUS;
            float targetMargin = targetRadius * DEFINE_APP.RECEPTION_GAME.TIMING_GAME_TARGET_MARGIN / DEFINE_APP.RECEPTION_GAME.TIMING_GAME_TARGET_RADIUS;
            

            //円内に入っているかを判定する
            if (targetNearRange < rangeNearRadius - rangeMargin - (targetRadius - targetMargin))
            {
                // Passes when the shrunk target circle lies wholly inside the shrunk range circle:
                // with both margins at 0, a target of radius 20 and a range of radius 60 pass only
                // below a center distance of 40.
                rangeCount++;
            }
            else
            {
                // A failing target only sets FAIL; the count check below still decides success.
                judge = DEFINE_APP.RECEPTION_GAME.JUDGE.FAIL;
            }
        }

        //タッチ位置とターゲットのカウントが一致している場合かつ抽出された円がすべて成功とされた場合に成功とする
        if (rangeCount >= rangeTotal)
        {
            // Success needs at least as many passing targets as there are range sprites: with two
            // ranges, two passing targets succeed and one does not.
            judge  = DEFINE_APP.RECEPTION_GAME.JUDGE.SUCCESS;
        }
    }

    /// ポインタダウン
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData pointerEventData)
    {
        // Pointer presses on this panel feed the same tap judgement.
        this.OnTapView();
    }

    protected GameObject prefabInstantiate(GameObject parent, GameObject src)
    {
        GameObject objectPrefab = Instantiate(src) as GameObject;
        // Setting transform.parent keeps the world position, so scale and local position are reset
        // to place the copy at the parent's origin at unit scale.
        objectPrefab.transform.parent = parent.transform;
        objectPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
        objectPrefab.transform.localPosition = new Vector3(0f, 0f, 0f);

        return objectPrefab;
    }

    ///ゲームを終了するためのボタンアクション
    public void OnTapFinishBtn()
    {
        // Leaves the game for the menu top panel; used by the Finish button and after the last
        // turn.
        MenuPageDisplayOption buff = new MenuPageDisplayOption();
        AppMgrs.scene.Next(buff, new MenuTopPanelDisplayOption(), true);


   
    }



}
