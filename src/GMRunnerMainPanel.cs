/*
 * Runs the lane-runner minigame. Start builds a shared GMRunnerContext, an idle crossing object
 * with a passer-by avatar, and the player character. After the UI countdown, StartCallBack
 * switches the step to START, and from then on Update calls GameStart every frame. GameStart
 * spawns obstacles and items when the context raises their flags, sends a crossing past every 100
 * units of distance and keeps fever objects coming. GameEnd sets the step to END; Update then
 * reports the score once and parks in RESULT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// GMRunner メインパネル
/// </summary>
public class GMRunnerMainPanel : MiniGameBasePanelController
{
	private enum STEP
	{
		START_COUNT,
		START,
		WAIT,
		END,
		RESULT,
	}

    private GMRunnerCharacter chara;
    [SerializeField]
    private List<Transform> charaPos;
    [SerializeField]
    private List<GameObject> itemPrefabArray;
    [SerializeField]
    private List<GameObject> obstaclePrefabArray;
    [SerializeField]
    private GameObject charaPrefabInstance;
    [SerializeField]
    private GameObject crossingPrefabInstance;
    [SerializeField]
    private GMRunnerRoad roadAction;
    /** 障害物出現位置 **/
    [SerializeField]
    private Transform[] obstaclePositionArray;
    /* 横断物出現ポジション */
    [SerializeField]
    private Transform[] crossingPositionArray;
    [SerializeField]
    private Transform[] feverPositionArray;
    [SerializeField]
    private Transform[] twoObstaclePositionArray;
    [SerializeField]
    private GameObject[] feverPrefabList;
    [SerializeField]
    private GMRunnerUIMgr uiMgr;
    private STEP mainStepStatus;

    /// <summary>
    /// True while a fever object waits out its cooldown, so feverCreate spawns at most one per
    /// cooldown.
    /// </summary>
    private bool isfever;

    /// <summary>
    /// Coins spawned so far in the current coin column; ItemCreate resets it to 0 when the column
    /// or any other item is finished.
    /// </summary>
    private int createCount;
    
    private GMRunnerCrossing crossing;
    private AvatarModelRoot crossingAvatar;
    private int crossingCount;

    private GMRunnerContext runnerContext;


    /// <summary>
    /// Weights pair with itemArray by index: 60, 30 and 10 out of 100 for coin, speed-up and
    /// INVINSIBLE. The obstacle weights pair the same way, 90 for barrel and 10 for hurdle.
    /// </summary>
    private int[] itemProbabilityArray = { 60,30,10};
    private int[] obstacleProbabilityArray = { 90, 10 };

    private GMRunnerConstant.ITEM[] itemArray = { GMRunnerConstant.ITEM.COIN, GMRunnerConstant.ITEM.SPEED_UP, GMRunnerConstant.ITEM.INVINSIBLE };
    private GMRunnerConstant.OBSTACLE[] obstacleArray = { GMRunnerConstant.OBSTACLE.BARREL, GMRunnerConstant.OBSTACLE.HURDLE };

    protected override void PauseStart()
    {
        // The road, obstacles and UI manager all check isStop each frame, so setting it freezes
        // them together.
        runnerContext.gameStatus.isStop = true;
    }

    protected override void PauseRelease()
    {
        runnerContext.gameStatus.isStop = false;
    }

    protected override void GiveUp()
    {
        GoResult(null, null, runnerContext.gameStatus.score);
    }
    // Use this for initialization
    public override void Start()
    {
        runnerContext = new GMRunnerContext();

        // One crossing object is reused for every crossing. It starts at the first crossing
        // position at a tiny scale, and isPlay false keeps it idle until CrossingCreate.
        crossing = ObjectSetup(this.crossingPositionArray[0], this.crossingPrefabInstance, new Vector3(0.003f,0.003f,0.003f)).GetComponent<GMRunnerCrossing>();
        crossing.isPlay = false;
        crossing.Play(runnerContext);
        CreateAvatar(crossing.gameObject.transform,DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT);

        Setup();
    }

    void Update()
    {
        switch(this.mainStepStatus)
        {
        case STEP.START_COUNT:
            break;
        case STEP.START:
            GameStart();
            break;
        case STEP.WAIT:
            break;
        case STEP.END:
            GoResult(null, null, runnerContext.gameStatus.score);
            // Moving to RESULT at once makes GoResult run only one time.
            this.mainStepStatus = STEP.RESULT;
            break;
        default:
            break;
        }
    }

    private void Setup()
    {
        runnerContext.item.itemProbability = new ArrayList();
        runnerContext.item.itemArray = new ArrayList();
        runnerContext.obstacle.obstacleProbability = new ArrayList();
        runnerContext.obstacle.obstacleArray = new ArrayList();

        for (int i = 0; i < this.itemProbabilityArray.Length; i++)
        {
            runnerContext.item.itemProbability.Add(this.itemProbabilityArray[i]);
        }
        for (int i = 0; i < this.itemArray.Length; i++)
        {
            runnerContext.item.itemArray.Add(this.itemArray[i]);
        }
        for (int i = 0; i < this.obstacleProbabilityArray.Length; i++)
        {
            runnerContext.obstacle.obstacleProbability.Add(this.obstacleProbabilityArray[i]);
        }
        for (int i = 0; i < this.obstacleArray.Length; i++)
        {
            runnerContext.obstacle.obstacleArray.Add(this.obstacleArray[i]);
        }

        // The UI manager reaches this panel through context.main; that is how the countdown calls
        // StartCallBack and the time bar calls GameEnd.
        this.uiMgr.context = runnerContext;
        runnerContext.main = this;

        this.chara = ObjectSetup(this.charaPos[1], this.charaPrefabInstance, new Vector3(0.18f, 0.18f, 0.18f)).GetComponent<GMRunnerCharacter>();
        this.chara.init(runnerContext, charaPos);

        CustomInvoke(() =>
        {
            runnerContext.ChoiceItem();
        }, 4);

    }

    private void GameStart()
    {
        // Each flag is cleared when its spawn begins, so one raise gives one spawn even though
        // this runs every frame. isObstacleCreate is cleared inside CreateObstacle, and
        // isItemCreate just below.
        if (runnerContext.obstacle.isObstacleCreate)
        {
            CreateObstacle();
        }
        if(runnerContext.item.isItemCreate)
        {
            runnerContext.item.isItemCreate = false;
            ItemCreate();
        }
        // A crossing comes once each time the distance reaches a further multiple of 100.
        if((int)runnerContext.gameStatus.distance / 100 > crossingCount)
        {
            // Only one crossing is sent per frame. If distance jumps from 95 to 205, crossing 1
            // goes now and crossing 2 goes on the next frame.
            crossingCount++;
            CrossingCreate();
        }
        this.feverCreate();
        runnerContext.gameStatus.ChangeFieldAction(feverPrefabList);
        runnerContext.gameStatus.CalculationDistance();
    }
    private void feverCreate()
    {
        if (this.isfever)
        {
            return;
        }

        this.isfever = true;
        // Random.Range with ints excludes the upper bound, so any fever position can be picked and
        // the cooldown below is 1, 2 or 3 seconds.
        int no = UnityEngine.Random.Range(0, this.feverPositionArray.Length);
        GMRunnerFever fever = ObjectSetup(this.feverPositionArray[no], this.feverPrefabList[runnerContext.gameStatus.FeaverLevel], Vector3.one).GetComponent<GMRunnerFever>();
        fever.Play(runnerContext);
        CustomInvoke(() =>
        {
            this.isfever = false;
        }, UnityEngine.Random.Range(1, 4));
    }

    /*　横断を出す処理　*/
    private void CrossingCreate()
    {
        runnerContext.gameStatus.isMoveCrossingObject = true;

        // A value of 0 or 1 picks one of the first two crossing positions. The avatar faces
        // RIGHT_FRONT from position 0 and LEFT_FRONT from position 1.
        int no = UnityEngine.Random.Range(0, 2);
        crossing.transform.parent = crossingPositionArray[no];
        crossing.transform.localPosition = Vector3.zero;
        crossingAvatar.SetDirectionNaturally(no == 0 ? DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT : DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT);
        // Scale is set again because assigning transform.parent keeps the world scale, which would
        // change under a differently scaled parent.
        crossing.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
        crossing.isPlay = true;
    }

    /* アイテムを出し分けるため */
    public void ItemCreate()
    {
		// No item is made while isItemRegulation is set and the chosen lane is among the obstacle
		// lanes in lineList. A new choice is scheduled after ItemCreateTime instead.
		if (runnerContext.item.isItemRegulation && runnerContext.lineList.Contains (runnerContext.item.itemLineCount)) {
            this.CustomInvoke(() =>
                  {
					runnerContext.ChoiceItem();
					createCount += 1;
                  }, runnerContext.ItemCreateTime());
			return;
		}
		

        GMRunnerItem item = ObjectSetup(this.obstaclePositionArray[runnerContext.item.itemLineCount], this.itemPrefabArray[(int)runnerContext.item.createItem],Vector3.one).GetComponent<GMRunnerItem>();
        item.Play(runnerContext,runnerContext.item.createItem);

        // Coins come in columns. With itemColumnCount 3, calls with createCount 0 and 1 schedule
        // another coin 0.3 s later. The third call, where 3 equals 2 + 1, ends the column, resets
        // the count and schedules the next choice. Any other item ends at once.
        if ((int)runnerContext.item.createItem == (int)GMRunnerConstant.ITEM.COIN
           && runnerContext.item.itemColumnCount != (createCount + 1))
        {
            this.CustomInvoke(this.ItemCreate, 0.3f);
            createCount++;
        }
        else
        {
            createCount = 0;
			this.CustomInvoke(() =>
			{
				runnerContext.ChoiceItem();
			}, runnerContext.ItemCreateTime());
		}
    }

    /* 障害物と弾き先を出し分けるため */
    private void CreateObstacle()
    {

		this.CustomInvoke (() => {
			runnerContext.item.isItemRegulation = false;
		},0.5f);
		
        runnerContext.obstacle.isObstacleCreate = false;

        if (runnerContext.obstacle.obstacleObject == GMRunnerConstant.OBSTACLE.BARREL)
        {
            for (int i = 0; i < runnerContext.lineList.Count; i++)
            {
				
                // One barrel is placed per lane in lineList. Only the first keeps isReport false,
                // so only it raises item regulation and asks for the next obstacle as it passes.
                GMRunnerObstacleItem Item = ObjectSetup(this.obstaclePositionArray[runnerContext.lineList [i]], this.obstaclePrefabArray[(int)runnerContext.obstacle.obstacleObject], new Vector3(0.18f, 0.18f, 0.18f)).GetComponent<GMRunnerObstacleItem>();
				if (i != 0) {
					Item.isReport = true;
				}
                Item.Play(runnerContext);
            }
            
        }
        else
        {
            GMRunnerObstacleItem Item = ObjectSetup(this.twoObstaclePositionArray[UnityEngine.Random.Range(0, 2)], this.obstaclePrefabArray[1], new Vector3(1, 0.6f, 1)).GetComponent<GMRunnerObstacleItem>();
            Item.Play(runnerContext);
        }

    }

    public void SwipeCallback(bool isLeft)
    {
        if (runnerContext.character.isMove) return;
        this.chara.CharaSwipe(isLeft);
    }
    /* 汎用化生成アクション */
    public GameObject ObjectSetup(Transform parent,GameObject prefab,Vector3 scale)
    {
        // The instance is parented, scaled, then set to local zero; the zero applies after
        // parenting, so it lands on the parent's origin.
        GameObject instans = GameObject.Instantiate(prefab);
        instans.transform.parent = parent;
        instans.transform.localScale = scale;
        instans.transform.localPosition = Vector3.zero;
        return instans;
    }

    /* アバターの作成 */
    private void CreateAvatar(Transform parent,DEFINE_APP.AVATAR.DIRECTION direction)
    {
        // The passer-by at the crossing: a character of the master in its first costume.
        var charaIds = new List<int>(Cache.mst.chara.Keys);
        int charaId = charaIds[UnityEngine.Random.Range(0, charaIds.Count)];
        crossingAvatar = AvatarSimpleGenerator.Get(DEFINE_APP.AVATAR.GetCostumeId(charaId, 1), parent,
            new AvatarModelRoot.Option(direction, 3u), DEFINE_APP.LAYERS.DEFAULT, DEFINE_APP.SORTING_LAYERS.Default.ToString(), 0);
    }

    //ゲームスタート
    public void StartCallBack()
    {
        roadAction.Play(runnerContext);
        runnerContext.ChoiceObstacle();

        this.mainStepStatus = STEP.START;
    }

    /* ゲームの終了処理 */
    public void GameEnd()
    {
        this.mainStepStatus = STEP.END;
        runnerContext.gameStatus.isStop = true;
        // iTween.Stop with no arguments halts every iTween animation in the scene, not only this
        // panel's.
        iTween.Stop();
    }

    public void CustomInvoke(Action callback, float time)
    {
        // The delay goes through MonoBehaviour.Invoke, which looks up the given method name on
        // this component and calls it after time seconds.
        this.Invoke(callback.Method.Name, time);
    }

    #region DESTROY
    public override void OnDestroy()
    {
        this.charaPos.Clear();
        this.charaPos = null;
        this.itemPrefabArray.Clear();
        this.itemPrefabArray = null;
        this.obstaclePrefabArray.Clear();
        this.obstaclePrefabArray = null;
        this.charaPrefabInstance = null;
        this.crossingPrefabInstance = null;
        runnerContext.Reset();
    }
    #endregion
}
