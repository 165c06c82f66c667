/*
 * Runs one puzzle minigame session on the reception game base panel. It builds or restores a
 * GMPzTouchContext, and Update then steps through opening, countdown, play, the clear or miss of
 * each stage, and the final result. Most transitions come from outside through Clear, Lose, TimeUp
 * and FinishShowStageResult, while WAIT holds the machine until a tween or button callback moves
 * it on. The context is shared with the board and is saved and reloaded through the
 * IReceptionGameStorage methods, so a session can resume.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GMPzTouchMain : ReceptionGameBasePanelController, ReceptionGameStorage.IReceptionGameStorage
{
    [SerializeField]
    private Image[] imgShortDeadLineArray;

    [SerializeField]
    private GameObject objBoardBase;

    [SerializeField]
    private Image[] imgLongDeadLineArray;

    [SerializeField]
    private Image[] imgWhiteDeadLineArray;

    [SerializeField]
    private RectTransform trTweenUI;

    [SerializeField]
    private Color[] puzzleColorArray;

    [SerializeField]
    private Image imgDeleteFlashLeft;

    [SerializeField]
    private Image imgDeleteFlashRight;

    [SerializeField]
    private EarningsCounter limitTimeCounter;

    [SerializeField]
    private GMPzTouchStageChangeManager stageChangeMgr;

    [SerializeField]
    private ButtonComponent btnPause;

    [SerializeField]
    private GameObject objFinish;

    [SerializeField]
    private GameObject objAllSuccess;

    [SerializeField]
    private GameObject objBoard;

    [SerializeField]
    private GameObject objImgFail;

    [SerializeField]
    private GameObject objImgSuccess;

    [SerializeField]
    private GMPzTouchCountdown countDown;

    [SerializeField]
    private GameObject objParicles;

    [SerializeField]
    private GameObject objDeleteParticle;

    [SerializeField]
    private GameGradeGaugeComponent gameGradeGaugeComponent;

    [SerializeField]
    private EarningsCounter scoreCounter;

    private GMPzTouchContext gmContext;

    private GMPzTouchBoard gmPgTouchBoard;

    private int beforeTimeLimit;

    private STEP step { get; set; }

    /// <summary>
    ///アイコンの初期位置修正用のトランスフォームアクセサ
    /// </summary>
    public Transform trScore
    {
        get { return scoreCounter.transform; }

    }

    public override void Awake()
    {
        base.Awake();
        UtilComponent.SetActive(this.stageChangeMgr.gameObject,false);
    }

    private void Pause() {
        OnPause();
        gmContext.playTimer.Pause();
    }

    protected override void InitGameBase()
    {
        // Init runs later through callBackInitialize and relies on gmContext and isComeBack, which
        // SetTemporaryData fills in when saved data is loaded here.
        callBackInitialize = Init;
        gmPgTouchBoard = objBoard.GetComponent<GMPzTouchBoard>();
        this.btnPause.BtnInit(Pause, ButtonComponent.Trigger.OnClick);
        EnableAllFlashImageFalse();
        CheckIfTemporaryDataExist();
    }

    protected override void PauseStart()
    {
        this.isInPause = true;
        gmContext.playTimer.Pause();
    }

    protected override void PauseRelease()
    {
        // After coming back, the saved session is reloaded before the timer resumes.
        if (this.isComeBack)
        {
            if (ReceptionGameStorage.IsExistTemporarySaveData(this))
            {
                ReceptionGameStorage.DataLoad(this);
            }
        }

        isInPause = false;
        gmContext.playTimer.Resume();
    }

    void Init() {

        // A fresh session builds its context from the display option and takes its difficulty from
        // the master row for the customer's level. Times are converted from seconds to
        // milliseconds, so a bottomUpTime of 1.5 becomes 1500.
        if (!isComeBack)
        {
            var option = this.GetOption<ReceptionGameMainPanelDisplayOption>();
            ReceptionContext receptionContext = option.context;
            gmContext = new GMPzTouchContext(receptionContext, this, this);
            gmPgTouchBoard.SetContext(gmContext, this);
            MstPzTouchData data = Cache.mst.gm.pzTouch[context.selectedCustomer.customerLevel];

            gmContext.SetDifficulty(data.stageHeight, data.stageWidth, (int)(data.bottomUpTime * 1000),
                data.stageCount, data.puzzleCount, data.bottomUpFasterCount,
                data.bigPuzzleClearBonus, data.bigPuzzleGroup, data.bigPuzzleId, data.basePoint,
                (int)(data.totalTimeLimit * 1000),
                data.comboAddPoint, data.allClearBonus, data.maxTapCount);
            step = STEP.OPENING;

        }


        // This runs on both paths, so a restored context is also linked to the board and gets its
        // own particle pool.
        gmPgTouchBoard.SetContext(gmContext, this);
        PoolDeleteParticles();

        step = STEP.OPENING;
        isComeBack = false;

        context.selectedCustomer.SetMiniGameId(2503);

        gameGradeGaugeComponent.Init(context.selectedCustomer, gmContext.Score);

        this.scoreCounter.Set(0);
        SetCustomerInfo();
    }

    // Update is called once per frame
    void Update() {

        // While paused, neither the step nor the timer and score displays advance.
        if (isInPause)
        {
            return;
        }

        switch (step) {
            case STEP.OPENING:
                stepOpening();
                break;
            case STEP.WAIT:
                break;
            case STEP.SETUP:
                stepSetup();
                break;
            case STEP.COUNTDOWN:
                stepCountdown();
                break;
            case STEP.PLAYING:
                stepPlaying();
                break;
            case STEP.CLEAR:
                stepSuccess();
                break;
            case STEP.LOSE:
                stepLose();
                break;
            case STEP.TIMEUP:
                stepTimeUp();
                break;
            case STEP.RESULT:
                stepResult();
                break;
        }
        SetTimerText();
        UpdateScoreText();
    }

    void SetTimerText() {
        // Whole seconds left, worked out from millisecond values. A 90000 ms limit with 30500 ms
        // played gives 60, which shows as 01:00, while 59 shows as 59.
        int remainingTime = (gmContext.cfTotalTimeLimit / 1000) - (gmContext.PlayTime / 1000);

        // Once the time left goes below zero, play moves to TIMEUP and the display is not
        // rewritten.
        if (remainingTime < 0)
        {
            remainingTime = 0;
            if (this.step == STEP.PLAYING)
            {
                this.step = STEP.TIMEUP;
            }
            return;
        }

        // beforeTimeLimit keeps the last value shown, so the counter is rewritten only when the
        // second changes.
        if (this.beforeTimeLimit != remainingTime)
        {
            this.beforeTimeLimit = remainingTime;

            TimeSpan ts = new TimeSpan(0, 0, remainingTime);

            if (ts.Minutes >= 1)
            {
                this.limitTimeCounter.Set(new DateTime(0).Add(ts).ToString("mm:ss"));
            }
            else
            {
                this.limitTimeCounter.Set(new DateTime(0).Add(ts).ToString("ss"));
            }
        }

    }

    int showScore;
    void UpdateScoreText() {
        if(gmContext== null || gmContext.Score <= 0){ return ;}
        if(gmContext.Score == this.showScore){ return ;}

        // The shown score climbs by a fiftieth of the real score each frame, so a score of 1000 is
        // reached in 50 frames, and the grade gauge updates once it catches up.
        this.showScore += gmContext.Score/50;

        if(this.showScore>=gmContext.Score){
            this.showScore = gmContext.Score;
            this.gameGradeGaugeComponent.UpdateGradeGaugeAndSprite(this.gmContext.Score, delegate() { });
        }

        this.scoreCounter.Set(showScore);
    }

    enum STEP {
        OPENING,
        WAIT,
        SETUP,
        TITLE,
        COUNTDOWN,
        PLAYING,
        CLEAR,
        LOSE,
        TIMEUP,
        RESULT,
    }

    void stepOpening() {
        // Switching to WAIT first keeps the opening from running again on the next frame. The
        // title is picked with difficultyId counted from 1.
        this.step = STEP.WAIT;

        string text = DEFINE_APP.RECEPTION_GAME.difficultyTitleArray[(int) this.context.selectedCustomer.difficultyId - 1];
        ShowOpening(text, () => OnFinishTitle(gmContext.cfStageWidth, gmContext.cfMaxPuzzleAttrib));
        ReceptionGameStorage.DataSave(this, 1, context.selectedCustomer.customerType, 0);
    }

    void stepSetup() {
        step = STEP.COUNTDOWN;
    }

    // タイトル内での難易度選択完了
    void OnFinishTitle(int gridWidth, int unitPattern, int numFruitMax = 0) {
        // The board width is capped at 12 columns, and the height is fixed at 9.
        if (gridWidth > 12)
        {
            gridWidth = 12;
        }
        gmContext.InitGameBoard(gridWidth, 9);

        step = STEP.COUNTDOWN;
    }

    void stepCountdown() {
        if (gmContext.currentStage == 1)
        {

            // Only the first stage plays the leader skill cut-in before the countdown.
            CutInLeaderSkill(ShowCountDown);
        }
        else
        {
            ShowCountDown();
        }

        // WAIT holds until the stage banner's button calls callbackCountdown.
        step = STEP.WAIT;
    }

    void ShowCountDown()
    {

        // The UI slide-in and the board base are shown only on the first stage.
        if (gmContext.currentStage == 1)
        {
            trTweenUI.DOAnchorPosY(0f, 1f);
            objBoardBase.SetActive(true);

        }
        stageChangeMgr.Next(gmContext.currentStage, callbackCountdown);
    }

    // カウントダウン終了
    void callbackCountdown() {
        step = STEP.PLAYING;
        gmContext.PlayStart();
        gmPgTouchBoard.StartGame();
    }

    void stepPlaying() {
        // comboTimer adds up frame time, and at 1.5 seconds the combo is reset through the
        // context.
        gmContext.comboTimer += Time.deltaTime;

        if (gmContext.comboTimer >= 1.5) {
            gmContext.resetCombo();
        }
    }

    void stepSuccess() {
        // This count feeds the all-clear check in ShowAllSuccessText.
        gmContext.stageSuccessCount++;

        // Clearイメージを表示する
        objImgSuccess.SetActive(true);
        objImgSuccess.GetComponent<TweenAlphaTo>().Play();
        gmContext.playTimer.Pause();

        step = STEP.WAIT;
    }

    void stepLose() {
        avatarMgr.Exit();

        // Missイメージを表示する
        objImgFail.SetActive(true);
        objImgFail.GetComponent<TweenAlphaTo>().Play();
        gmContext.playTimer.Pause();
        step = STEP.WAIT;
    }

    void DestroyPuzzles()
    {
        //表示していたパズルobjを破壊しておく
        foreach (Transform child in objBoard.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void FinishShowStageResult()
    {
        // Clears the stage's pieces and result images, then either starts the next stage with a
        // new, paused TimeCount or moves on to the final result.
        DestroyPuzzles();
        objImgSuccess.SetActive(false);
        objImgFail.SetActive(false);

        if (gmContext.currentStage != gmContext.cfStageCount)
        {
            gmContext.currentStage++;
            gmContext.playTimer = new TimeCount();
            gmContext.playTimer.Pause();
            OnStageChange();
        }
        else
        {
            OnResult();
        }
    }

    void OnStageChange()
    {
        EnableAllFlashImageFalse();
        this.MoveToNextStage();
        step = STEP.WAIT;
    }

    public void MoveToNextStage()
    {
        step = STEP.COUNTDOWN;
    }

    void stepTimeUp() {
        // When time runs out, a Level not above the stage count counts as a miss, and a higher one
        // as a clear.
        if (gmContext.Level <= gmContext.cfStageCount) {
            stepLose();
        }
        else {
            stepSuccess();
        }
    }

    public void Clear() {
        step = STEP.CLEAR;
    }
    public void Lose() {
        step = STEP.LOSE;
    }
    public void TimeUp() {
        step = STEP.TIMEUP;
    }

    void OnResult() {
        step = STEP.RESULT;
    }

    void stepResult() {
        step = STEP.WAIT;
        ShowFinishText();
    }

    void ShowFinishText() {
        objFinish.SetActive(true);
    }

    void ShowAllSuccessText() {
        objFinish.SetActive(false);
        // The all-clear bonus is added only when every stage was cleared; otherwise the game ends
        // at once.
        if (gmContext.stageSuccessCount == gmContext.cfStageCount) {
            gmContext.AddAllClearBonusPoint();
            objAllSuccess.SetActive(true);
        }
        else {
            FinishGame();
        }
    }

    public void FinishGame() {
        // Saves the final score before leaving for the result panel.
        ReceptionGameStorage.DataSave(this, 2, context.selectedCustomer.customerType, gmContext.Score);
        this.GoResult(this.gmContext.Score, false);
    }

    public void ShowDeleteFlash(int attribute)
    {
        // attribute counts from 1 into puzzleColorArray. The tween components are looked up on the
        // first call and reused after that.
        imgDeleteFlashLeft.color = puzzleColorArray[attribute - 1];
        imgDeleteFlashRight.color = puzzleColorArray[attribute - 1];

        if (tweenAlphaFlashLeft == null && tweenAlphaFlashRight == null)
        {
            tweenAlphaFlashLeft = imgDeleteFlashLeft.GetComponent<TweenAlphaTo>();
            tweenAlphaFlashRight = imgDeleteFlashRight.GetComponent<TweenAlphaTo>();
        }

        this.tweenAlphaFlashLeft.Play();
        this.tweenAlphaFlashRight.Play();
    }

    //そのオブジェクトのprefabをそのオブジェクトにインスタンス化
    GameObject prefabInstantiate(GameObject parent, GameObject prefab) {
        GameObject gameObject;
        gameObject = (GameObject) Instantiate(prefab);
        // Parents the instance and resets its local transform, so it sits at the parent's origin
        // with unit scale.
        gameObject.transform.parent = parent.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localRotation = Quaternion.identity;

        return gameObject;
    }

    #region ReceptionGameStorage.IReceptionGameStorage 実装

    DEFINE_APP.PANEL_ID ReceptionGameStorage.IReceptionGameStorage.GetMainPanelId()
    {
        return DEFINE_APP.PANEL_ID.MINIGAME_GM_PZTOUCH_MAIN;
    }

    AppData ReceptionGameStorage.IReceptionGameStorage.GetSaveData()
    {
        return this.gmContext.CreateSaveData(this.supportLeaderCardGameData);
    }

    bool ReceptionGameStorage.IReceptionGameStorage.SetTemporaryData(AppData loadData)
    {
        // A bare context is created and filled from the save, and the reception context is taken
        // back from it. isComeBack follows whether restoring worked, while the method itself
        // always returns true.
        this.gmContext = new GMPzTouchContext(this, this);
        bool result = this.gmContext.RestoreGame(loadData);
        this.context = this.gmContext.receptionContext;
        this.isComeBack = result;
        return true;

    }
#endregion

    #region Pause

    public override bool CheckIfTemporaryDataExist()
    {
        if (ReceptionGameStorage.IsExistTemporarySaveData(this))
        {
            ReceptionGameStorage.DataLoad(this);
            return true;
        }
        return false;
    }

    protected override void ExtendTime(float addTimeRate)
    {
    }

    protected override void GiveUp()
    {
        // Giving up discards the saved break data and ends with a score of 0.
        DeleteBreakData();
        this.GoResult(0, true);
    }

    #endregion

    //色粉を撒いて消えるアニメの時につかう
    TweenAlphaTo tweenAlphaFlashLeft;

    //色粉を撒いて消えるアニメの時につかう
    TweenAlphaTo tweenAlphaFlashRight;

    public void EnableAllFlashImageFalse()
    {
        // The loop runs over the short line array's length, so the long and white arrays need at
        // least as many entries.
        for (int i = 0; i < imgShortDeadLineArray.Length; i++)
        {
            imgShortDeadLineArray[i].enabled = false;
            imgLongDeadLineArray[i].enabled = false;
            imgWhiteDeadLineArray[i].enabled = false;
        }
    }


    public void FlashGameOverDeadLine(int puzzleRowIndex)
    {
        //フラッシュさせるビルドの列番号: puzzleRowIndex
        imgLongDeadLineArray[puzzleRowIndex].enabled = true;
        // Turns on the long and white line images at the given index and plays their tweens.
        imgLongDeadLineArray[puzzleRowIndex].gameObject.GetComponent<TweenAlphaTo>().Play();


        imgWhiteDeadLineArray[puzzleRowIndex].enabled = true;
        imgWhiteDeadLineArray[puzzleRowIndex].gameObject.GetComponent<TweenScaleTo>().Play();
    }

    public void FlashDangerDeadLine(int puzzleRowIndex)
    {
        //フラッシュさせるビルドの列番号: puzzleRowIndex
       imgShortDeadLineArray[puzzleRowIndex].enabled = true;
   }

    /// <summary>
    /// プール：10色
    /// </summary>
    private void PoolDeleteParticles()
    {
        // Ten hidden delete particles are created under objParicles and handed to the context's
        // list for reuse.
        int count = 10;
        for (int i = 0; i < count; i++)
        {
            GameObject objStar = this.prefabInstantiate(objParicles, objDeleteParticle);
            GMPzTouchDeleteParticle obj = objStar.GetComponent<GMPzTouchDeleteParticle>();

            objStar.SetActive(false);

            gmContext.SetParticleToList(obj);
        }
    }



    #region avatar
    public override bool ShowAvatarChara(int comboCount)
    {
        // Passes the combo count to the avatar manager and always returns true.
        this.avatarMgr.Entry(comboCount,this.availableMiniGameVoice);
        return true;
    }
    #endregion


}
