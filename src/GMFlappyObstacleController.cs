/*
 * Spawns everything the player meets, driven by a three-state machine. In NORMAL during play it
 * spawns one thing every waitingTime seconds: a random item, or a hazard limited by the current
 * stage. It switches to THUNDER once thunderTimer has run past its limit and the stage level is
 * above 0. MANY_COINS, set from outside by the bonus coin, spawns coins quickly for a fixed time.
 * Every spawned object is parented under obstacleParent and wired to this game object and the
 * shared context through SetInitialObjSetting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GMFlappyObstacleController : MonoBehaviour
{
    /// <summary>
    /// Items are picked from the whole array, while hazards are picked only from the first objCount
    /// entries of obstaclePrefabList. That array must therefore be ordered from easiest to hardest
    /// and be at least as long as the largest objCount.
    /// </summary>
    [SerializeField] GameObject[] itemPrefabList;
    [SerializeField] GameObject[] obstaclePrefabList;
    [SerializeField] GameObject frameBorderObj;
    [SerializeField] GameObject obstacleUnderBasePosObj;
    [SerializeField] GameObject obstacleUpperBasePosObj;
    [SerializeField] GameObject itemCoinPref;
    [SerializeField] GameObject thunderPref;
    [SerializeField] GameObject invinsibleItemPref;

    [SerializeField] GameObject obstacleParent;

    float timer = 0.0f;
    float waitingTime = 2.0f;
    private float RandomItemTimer;

    private float coinTimer;
    private float manyCoinsEventTimeLimit = 5.0f;
    private float coinEventTimer;

    private float thunderTimer;
    private float thunderWaitingTime = 20.0f;
    

    public OBSTACLE_STATUS obstacleStatus = OBSTACLE_STATUS.NORMAL;
    

    GMFlappyContext gmContext;
    GMFlappyGameController.GAME_STATUS gamestatus;
    GMFlappyGameController controller;

    

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start ()
    {
        // The game controller sits on the same game object. Its gmContext must already exist here,
        // or the pause guard in Update stays off until it is set.
        controller = GetComponent<GMFlappyGameController>();
        gamestatus = controller.gameStatus;
        gmContext = GetComponent<GMFlappyGameController>().gmContext;
	}

	// Update is called once per frame
	void Update ()
    {
        // When the game is paused, all timers stop, including the coin burst and the thunder
        // countdown.
        if (gmContext != null && gmContext.isPause)   //  Pauseしている間は処理を行わない
        {
            return;
        }

        gamestatus = controller.gameStatus;
        switch (obstacleStatus)
        {
            case OBSTACLE_STATUS.NORMAL:
                if (gamestatus == GMFlappyGameController.GAME_STATUS.PLAY)
                {
                    timer += Time.deltaTime;
                    if (timer > waitingTime)
                    {
                        GMFlappyContext context = GetComponent<GMFlappyGameController>().gmContext;

                        // An even coin flip: Random.Range with int bounds excludes the upper
                        // value, so it returns 0 or 1.
                        bool randomItem = Random.Range(0, 2) == 0 ? true : false;
                        bool isThunder = thunderTimer > thunderWaitingTime ? true : false;
                        // At stage level 0 thunderTimer keeps counting past its limit. The first
                        // spawn after the level rises above 0 therefore triggers thunder at once.
                        // Until then an overdue timer simply falls through to the item or hazard
                        // branch.
                        if (isThunder && context.stageLevel > 0)
                        {
                            obstacleStatus = OBSTACLE_STATUS.THUNDER;
                            thunderTimer = 0.0f;
                        }
                        else if (randomItem)
                        {
                            int rndNum = Random.Range(0, itemPrefabList.Length);
                            CreateObstacleInstance(itemPrefabList[rndNum]);
                        }
                        else
                        {
                            // objCount comes from the stage table indexed by stageLevel. For
                            // example, an objCount of 2 limits the pick to prefab 0 or 1.
                            int objCount = context.stageInfo[context.stageLevel].objCount;
                            int rndNum = Random.Range(0, objCount );
                            CreateObstacleInstance(obstaclePrefabList[rndNum]);
                        }
                        timer = 0.0f;
                    }

                    // thunderTimer advances only in NORMAL during play, so coin bursts and
                    // non-play states do not count toward the 20-second wait.
                    thunderTimer += Time.deltaTime;
                }
                break;
            case OBSTACLE_STATUS.MANY_COINS:
                // MANY_COINS runs whatever the game status is, because the PLAY check exists only
                // in the NORMAL branch.
                CreateManyCoins(0.2f);
                break;
            case OBSTACLE_STATUS.THUNDER:
                CreateThunderField();
                break;
            default:
                break;
        }
        
	}

    private void CreateObstacleInstance(GameObject prefab)
    {
        GameObject obstacle = Instantiate(prefab);
        GMFlappyObstacle obstacleBase = obstacle.GetComponent<GMFlappyObstacle>();
        obstacle.transform.parent = obstacleParent.transform;
        // Position and scale are reset after parenting so that InitObstacle works from a known
        // local origin. Subclass offsets such as SetRandomPosition or the bin's ±1 shift are
        // applied on top of this.
        obstacle.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        obstacle.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        SetInitialObjSetting(obstacleBase);

        // Only direct children are visited. A child without a GMFlappyObstacle is skipped by the
        // null check in SetInitialObjSetting.
        foreach( Transform child in obstacle.transform)
        {
            GMFlappyObstacle childObj = child.gameObject.GetComponent<GMFlappyObstacle>();
            SetInitialObjSetting(childObj);
        }
    }

    private void SetInitialObjSetting( GMFlappyObstacle obstacle)
    {
        if (obstacle == null)
        {
            return;
        }

        // All references and the context must be assigned before InitObstacle, because some
        // subclasses read obstacleUnderBasePosObj, obstacleUpperBasePosObj or context.baseSpeed
        // inside it.
        obstacle.mainGame = this.gameObject;
        obstacle.frameBorderObj = frameBorderObj;
        obstacle.obstacleUnderBasePosObj = obstacleUnderBasePosObj;
        obstacle.obstacleUpperBasePosObj = obstacleUpperBasePosObj;
        obstacle.context = this.gameObject.GetComponent<GMFlappyGameController>().gmContext;
        obstacle.InitObstacle();
    }

    private void CreateManyCoins( float coinWatingTime )
    {
        // coinTimer resets after each coin and coinEventTimer ends the burst after 5 s. With a 0.2
        // s gap that gives a little under 25 coins. coinTimer is not cleared when the burst ends,
        // so leftover time carries into the next burst.
        coinEventTimer += Time.deltaTime;
        coinTimer += Time.deltaTime;
        if (coinTimer > coinWatingTime)
        {
            GameObject coin = Instantiate(itemCoinPref);

            coin.transform.parent = obstacleParent.transform;
            // Coins in a burst spread over y from -10 to 10, twice the range used by
            // SetRandomPosition.
            float yPos = Random.Range(-10.0f, 10.0f);
            coin.transform.localPosition = new Vector3(0.0f, yPos, 0.0f);
            
            coin.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            GMFlappyObstacle obstacleCoin = coin.GetComponent<GMFlappyObstacle>();
            SetInitialObjSetting(obstacleCoin);

            coinTimer = 0.0f;

        }


        if(coinEventTimer > manyCoinsEventTimeLimit)
        {
            obstacleStatus = OBSTACLE_STATUS.NORMAL;
            coinEventTimer = 0.0f;
        }

    }

    private void CreateThunderField()
    {
        // The state goes back to NORMAL first, so this method runs for only one frame. The thunder
        // itself arrives later through the coroutine.
        obstacleStatus = OBSTACLE_STATUS.NORMAL;

        GameObject invItem = Instantiate( invinsibleItemPref );
        invItem.transform.parent = obstacleParent.transform;
        float yPos = Random.Range(-5.0f, 5.0f);
        invItem.transform.localPosition = new Vector3(0.0f, yPos, 0.0f);

        invItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        GMFlappyObstacle obstacleInvincible = invItem.GetComponent<GMFlappyObstacle>();
        SetInitialObjSetting(obstacleInvincible);

        // The coroutine is started by name, so the string must match the method name ShowThunder
        // exactly.
        StartCoroutine("ShowThunder");

    }

    private IEnumerator ShowThunder()
    {
        // This 2-second delay leaves the player time to reach the invincibility item spawned just
        // before.
        yield return new WaitForSeconds( 2.0f );
        GameObject thunder = Instantiate(thunderPref);
        thunder.transform.parent = obstacleParent.transform;
        // This copies the upper base object's local position. InitObstacle on the thunder then
        // overwrites it with that object's world position.
        thunder.transform.localPosition = obstacleUpperBasePosObj.transform.localPosition;

        thunder.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        GMFlappyObstacle obstacle = thunder.GetComponent<GMFlappyObstacle>();
        SetInitialObjSetting(obstacle);
    }

    public enum OBSTACLE_STATUS
    {
        NORMAL,
        MANY_COINS,
        THUNDER
    }
}
