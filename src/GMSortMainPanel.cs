/*
 * Runs the sort minigame as a step machine that Update advances each frame unless the context is
 * paused. Setup stops the side belts, and the title menu's start callback lays out the opening
 * bottles and starts a countdown. Its callback starts the belts and play. A swipe, or a fever
 * auto-sort, throws the bottle at the tail of the context's bottle list and enters a short ACTION
 * delay. After the delay a new bottle is added at the back of the row. A finished stage goes to
 * the next countdown or to the results dialog, whose callback leaves through GoResult. The current
 * step is also saved and restored through the storage interface.
 */
using UnityEngine;
using static MiniGameStorage;

public class GMSortMainPanel : MiniGameBasePanelController, IMiniGameStorage {
    private enum STEP
    {
        WAIT,
        SETUP,
        TITLE,
        COUNTDOWN,
        PLAY,
        ACTION,
        FINISH,
        REPORT,
        RESULT,
        RESTART,
    };

    /** 制限時間 */
    [SerializeField]
    int timeGamePlay = 180000;

    /** 列ポジション間隔 */
    [SerializeField]
    float columnSpacing;

    /** アクション時間 */
    [SerializeField]
    float time;   

    /** プレイ中の成績 */
    [SerializeField]
    int[] timeStagePlay;

    /** 試験管プレハブ */
    [SerializeField]
    GameObject[] unitPrefab;

    /** 横帯の親オブジェクト */
    [SerializeField]
    GameObject[] objSideBelt;

    /** メニュー */
    [SerializeField]
    GameObject objMenu;

    /** タイトルプレハブ */
    [SerializeField]
    GameObject prefabTitle;

    /** カウントダウンプレハブ */
    [SerializeField]
    GameObject prefabCountdown;

    /** ゴール */
    [SerializeField]
    GameObject rightPoss;

    /** 試験管の親オブジェクト */
    [SerializeField]
    GameObject unitParentInstance;

    /** ミスした試験管ゴールポジション */
    [SerializeField]
    GameObject misstakeParabolaPossRight;

    /** ミスした試験管ゴールポジション */
    [SerializeField]
    GameObject misstakeParabolaPossLeft;

    /** 奥のベルト */
    [SerializeField]
    GameObject mainBeltInstance;

    /** リザルトメニュー */
    [SerializeField]
    GameObject resultMenuPrefab;

    /** リザルト創成ポジション */
    [SerializeField]
    GameObject resultCreatePosition;

    /** UIインフォ */
    [SerializeField]
    GMSortInfo uiInfo;

    /** ゲームコンテキスト */

    GMSortContext context;

    /// <summary>
    /// WAIT idles until a spawned menu's callback sets the next step; every other value runs its
    /// step method once per unpaused frame.
    /// </summary>
    private STEP step = STEP.SETUP;

    /// <summary>
    /// Remembered so fever auto-sorts in PLAY throw in the direction the player last swiped.
    /// </summary>
    bool isLeftLastSwipe = false;

    /** 動かした時間 */
    private int timeActionBegin;

    /** 待ち時間 */
    [SerializeField]
    private int timeDelay = 100;

    /** フィーバーするブロック */
    [SerializeField]
    private int numFeverBlock = 4;

    /// <summary>
    /// Count of opening bottles; the last one built is the first to sort, and stepAction places
    /// each new bottle at z = -(startUnitCount - 1) * columnSpacing.
    /// </summary>
    private int startUnitCount = 7; /*! 開始時用試験管設置時のカウント*/

    /// <summary>
    /// 停止
    /// </summary>
    protected override void PauseStart()
    {
        context.isPause = true;
    }
	
	/// <summary>
    /// 再開
    /// </summary>
    protected override void PauseRelease()
    {
        context.isPause = false;
    }
	
	/// <summary>
	/// 途中で止める
	/// </summary>
    protected override void GiveUp()
    {
		// Goes straight to the shared exit with the current score, skipping the results dialog.
		GoResult(null, null, context.Score);
    }
	
    public override void Awake()
    {
        // Created before base.Awake runs, so context is already set when Start hands it to uiInfo
        // and when the pause overrides use it.
        context = new GMSortContext(timeGamePlay);
        base.Awake();
	}

    public override void Start () {
        step = STEP.SETUP;
        uiInfo.SetContext(context);

        // Requires a GMSwipeTrigger on the same object; its left/right events go to OnSwipe.
        GetComponent<GMSwipeTrigger>().SetListener(OnSwipe);
        base.Start();
	}

    private void Update () {
        // While paused nothing advances, but TickCount keeps running, so an ACTION delay may
        // already have elapsed on resume.
        if(context.isPause) {
            return;
        }
        switch(step) {
        // Left only by a callback: OnClickStart, OnFinishCountdown or OnFinishResult.
        case STEP.WAIT:
            break;
        case STEP.SETUP:
            stepSetup();
            break;
        case STEP.TITLE:
            stepTitle();
            break;
        case STEP.COUNTDOWN:
            stepCountdown();
            break;
        case STEP.PLAY:
            stepPlay();
            break;
        case STEP.ACTION:
            stepAction();
            break;
        case STEP.FINISH:
            stepFinish();
            break;
        case STEP.REPORT:
            stepReport();
            break;
        case STEP.RESULT:
            stepResult();
            break;
        case STEP.RESTART:
            stepRestart();
            break;
        }
	}

    #region ステップ等の分岐
    private void stepSetup()
    {
        // The side belts stay stopped until the countdown has finished.
        foreach(GameObject obj in objSideBelt) {
            obj.GetComponent<GMSortBelt>().SetAction(false);
        }

        step = STEP.TITLE;
    }

    private void stepTitle()
    {
        // The title menu is spawned once; switching to WAIT right after stops a new copy from
        // being made every frame.
        GameObject instance = prefabInstantiate(objMenu, prefabTitle);
        instance.GetComponent<GMSortTitle>().SetContext(context);
        instance.GetComponent<GMSortTitle>().SetListener(OnClickStart);
        step = STEP.WAIT;
    }

    private void OnClickStart()
    {
        // The title's button handler calls InitGame before its Update invokes this callback, so
        // the opening bottles are built after the chosen setup is applied.
        startUp();
        step = STEP.COUNTDOWN;
    }

    private void stepCountdown()
    {
        // Also reached again from REPORT for each later stage; startUp is not rerun there, so the
        // bottles already on the belt carry over.
        GameObject instance = prefabInstantiate(objMenu, prefabCountdown);

        GMSortCountdown countdown = instance.GetComponent<GMSortCountdown>();
        countdown.SetContext(context);
        countdown.SetListener(OnFinishCountdown);
        step = STEP.WAIT;
    }

    void OnFinishCountdown()
    {
        // Belts and the context's play timing start only here, after the countdown prefab reports
        // it is done.
        step = STEP.PLAY;
        foreach (GameObject obj in objSideBelt)
        {
            obj.GetComponent<GMSortBelt>().SetAction(true);
        }
        context.PlayStart();
    }

    private void stepPlay()
    {
        // The stage ends once the context reports a clear or the remaining time hits 0.
        if (context.isClear || context.timeLeft == 0)
        {
            step = STEP.FINISH;
        }
        // During fever the front bottle is thrown automatically in the last swipe direction for as
        // long as numFeverSort stays non-zero.
        if (context.isFever && context.numFeverSort > 0)
        {
            SortTopBottle(true, isLeftLastSwipe);
        }
    }

    private void stepAction()
    {
        int now = System.Environment.TickCount;
        int gamedelay = timeDelay;
        // TickCount is in milliseconds, so the next bottle arrives timeDelay ms (100 by default)
        // after SortTopBottle started the throw.
        if ((now - timeActionBegin) < gamedelay)
        {
            return;
        }

        // The back belt and the spacing go to the context's list progression before the
        // replacement bottle is added.
        context.unitListProgress(mainBeltInstance, columnSpacing, context);
        
        GameObject obj = unitInstantiate();

        // Places the new bottle at the back of the row, using the parent's x and y, e.g. z = -6
        // with 7 opening bottles and a spacing of 1.
        obj.transform.position = new Vector3(unitParentInstance.transform.position.x, unitParentInstance.transform.position.y, ((startUnitCount * (- columnSpacing)) + columnSpacing));
        
        GMSortUnit unit = obj.GetComponent<GMSortUnit>();
        context.BottleAddFirst(unit);
        // The thrown bottle was already removed in GMSortUnit.SetAction, so the tail is now the
        // next one to sort; bottleList must not be empty here.
        context.bottleList.Last.Value.isFirst = true;

        step = STEP.PLAY;
    }

    private void stepFinish()
    {
        context.PlayEnd();

        // After the last stage the results dialog opens; otherwise REPORT moves on to the next
        // stage.
        step = context.isLastStage ? STEP.RESULT : STEP.REPORT;
    }

    private void stepReport()
    {
        context.NextStage();

        // NextStage runs first; after it, a non-positive timeGamePlay on the context skips to the
        // results dialog.
        step = context.timeGamePlay <= 0 ? STEP.RESULT : STEP.COUNTDOWN;
    }

    private void stepResult()
    {
        GameObject instance = prefabInstantiate(resultCreatePosition, resultMenuPrefab);
        GMSortResult report = instance.GetComponent<GMSortResult>();
        report.SetContext(context);
        report.SetListener(OnFinishResult);
        step = STEP.WAIT;
    }

    private void stepRestart()
    {
        // Uses the same exit as GiveUp, passing the context's score.
        GoResult(null, null, context.Score);
    }

    private void OnFinishResult()
    {
        step = STEP.RESTART;
    }
    #endregion

    /// <summary>
    /// 試験管スタートを用意する
    /// </summary>
    private void startUp()
    {
        // Each bottle is appended with BottleAddLast, so the last one built (marked isFirst in
        // prefabSetUp) ends at the tail of bottleList, the slot SortTopBottle takes.
        for (int i = 0; i < startUnitCount; i++)
        {
            GameObject instance = prefabSetUp(unitParentInstance, i);
            context.BottleAddLast(instance.GetComponent<GMSortUnit>());
        }
    }

    private int getUnitId()
    {
        // Picks from the first min(unitPrefab.Length, numOfTypes) prefabs, e.g. 4 prefabs and 2
        // types give id 0 or 1, since the int Random.Range excludes its upper bound; the roll is
        // kept as nowFeverId.
        int unit_length = unitPrefab.Length > context.numOfTypes ? context.numOfTypes : unitPrefab.Length;
        
        context.nowFeverId = UnityEngine.Random.Range(0, unit_length);

        return context.nowFeverId;
    }

    /// <summary>
    /// 試験管を生成する
    /// </summary>
    /// <returns></returns>
    private GameObject unitInstantiate()
    {
        // In fever, a non-zero numFeverBuild repeats nowFeverId. With numFeverBlock 4, the counter
        // cycles 0, 1, 2, 3, so one random roll is followed by three copies of it.
        int id = context.isFever && context.numFeverBuild > 0 ? context.nowFeverId : getUnitId();

        GameObject instance = prefabInstantiate(unitParentInstance, unitPrefab[id]);
        // Set after prefabInstantiate has reset the scale to 1.
        instance.transform.localScale = Vector3.one * 8;
        GMSortUnit child = instance.GetComponent<GMSortUnit>();
        child.SetContext(context);
        // The prefab index also serves as the index into context.Count when the bottle is sorted
        // correctly.
        child.attrib = id;

        context.numFeverBuild = (context.numFeverBuild + 1) % numFeverBlock;

        return instance;
    }

    private GameObject prefabSetUp(GameObject parent, int count)
    {
        GameObject instance = unitInstantiate();

        // Only the last opening bottle, the one with the largest z offset, is flagged as the first
        // to sort.
        if (count == startUnitCount - 1)
        {
            GMSortUnit child = instance.GetComponent<GMSortUnit>();
            child.isFirst = true;
        }

        float space = count * columnSpacing;

        // Offsets each opening bottle by count * columnSpacing along z and fixes y at 2, e.g.
        // index 3 with spacing 1.5 sits 4.5 beyond the parent.
        instance.transform.position = new Vector3(instance.transform.position.x, 2f, instance.transform.position.z + space);

        return instance;
    }

    private void SortTopBottle(bool is_auto, bool is_left) {
        // Always acts on the tail of bottleList.
        GMSortUnit bottle = context.bottleList.Last.Value;

        // 正解ポジション
        GameObject success = rightPoss;

        // 間違ったポジション
        GameObject failed = is_left? misstakeParabolaPossLeft : misstakeParabolaPossRight;

        if(context.isFever) {
            if(is_auto) {
                // An auto-sort stops the fever chain, and resets the count, when the last swipe
                // direction is wrong for this bottle, so automatic throws never go to the miss
                // side.
                if(!bottle.IsSuccess(is_left) || context.numFeverSort == 0) {
                    context.numFeverSort = 0;
                    return;
                }
            }
            // A swipe leaves 1 here; auto-sorts then take it to 2, 3 and back to 0 with
            // numFeverBlock 4, so one swipe throws up to four bottles. Outside fever the count is
            // untouched.
            context.numFeverSort = (context.numFeverSort + 1) % numFeverBlock;
        }
        bottle.SetAction(is_left, time, success, failed);
        // Starts the ACTION delay; OnSwipe ignores input until stepAction returns to PLAY.
        timeActionBegin = System.Environment.TickCount;
        step = STEP.ACTION;
    }

    void OnSwipe(bool is_left)
    {
        // Swipes during the ACTION delay or while a menu is shown do nothing.
        if(step != STEP.PLAY) {
            return;
        }
        isLeftLastSwipe = is_left;

        // A manual swipe restarts the fever chain count from zero before the throw.
        context.numFeverSort = 0;
        SortTopBottle(false, is_left);
   }

    private GameObject prefabInstantiate(GameObject parent, GameObject prefab) {
        GameObject instance = Instantiate(prefab) as GameObject;
        // Assigning parent keeps the world position, so the local transform is reset below to put
        // the clone at the parent's origin.
        instance.transform.parent = parent.transform;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        instance.transform.localRotation = Quaternion.identity;

        return instance;
    }

    public override void OnDestroy()
    {
        unitPrefab = null;
        unitParentInstance = null;
        rightPoss = null;
        misstakeParabolaPossRight = null;
        misstakeParabolaPossLeft = null;
        mainBeltInstance = null;
    }

    #region MiniGameStorage.IMiniGameStorage implements

    DEFINE_APP.PANEL_ID MiniGameStorage.IMiniGameStorage.GetMainPanelId()
    {
        return DEFINE_APP.PANEL_ID.MINIGAME_GM_SORT_MAIN;
    }

    AppData MiniGameStorage.IMiniGameStorage.GetSaveData() {
        // The step is saved as an int so that SetTemporaryData can cast it back.
        return context.CreateSaveData((int)step);
    }

    bool MiniGameStorage.IMiniGameStorage.SetTemporaryData(AppData loadData) {
        // A negative baseStatus means there is no step to restore and false is returned; otherwise
        // that value becomes the current step.
        if((int)baseStatus < 0) {
            return false;
        }
        step = (STEP)baseStatus;
        return true;
    }

    #endregion
}
