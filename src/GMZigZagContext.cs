/*
 * Holds the shared state of one run: the sound manager, tap panel, course builder and play log;
 * the timer, score and distance; the list of course blocks; and the player's speed. Speed is a
 * stage base plus a per-level step plus a map effect, so SetStageParameters has to run before
 * totalSpeed means anything. The shuttle-loop methods turn hits during a loop into a counter, and
 * that counter rewrites lvSpeed and mapSpeedEffect. A six-entry history of the cubes the player
 * entered, with the rotation on each, lets RepositionPlayer put the player back.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMZigZagContext
{
    public GMZigZagContext( GMZigZagSoundMgr soundMgr, GMZigZagTapPanel tapPanel, GMZigZagCourseBuilder builder, GMZigZagPlayLog playLog)
    {
        this.sndMgr = soundMgr;
        this.courseBuilder = builder;
        this.playLog = playLog;
        this.tapPanel = tapPanel;

        lastCube = null;
        BlocksList = new LinkedList<GMZigZagBlockItem>();
        // Runs last, so the builder gets a context whose BlocksList already exists.
        courseBuilder.SetContext(this);
    }

    // variables --------

    public GMZigZagSoundMgr sndMgr {get; private set;}
    public GMZigZagCourseBuilder courseBuilder {get; private set;}
    public GMZigZagPlayLog playLog {get; private set;}
    public GMZigZagTapPanel tapPanel {get; private set;}

	public bool isReplay {get; private set;}
	public void SetReplayFlg(bool flg){isReplay = flg;}
	
	public GMZigZagReplayInfo replayInfo {get; private set;}
	public void SetReplayInfo(GMZigZagReplayInfo replayInfo){this.replayInfo = replayInfo;}

    public GMZigZagGameInfo gameInfo {get; private set;}
    public void SetGameInfo(GMZigZagGameInfo info){gameInfo = info;}

    public float timer = GMZigZagDefine.timeLimit;

    // timeLimit respite
    public float invinsibleTimer = 0;
    public const float CONST_INVINSIBLE_TIME_LIMIT = 10;

    public float timeCount = 0;

    /// <summary>
    /// Index 0 is the newest cube the player entered, and older ones move toward index 5.
    /// </summary>
    public GameObject[] lastCubesList = new GameObject[6];
    public Vector3[] playerlastVectorList = new Vector3[6];

    // statistic
    public int createdCubesCount = 0;
    public int createdBlockCount = 0;

    public int stageLevel {get; private set;}
    public void SetStageLevel(int value){stageLevel = value;}

    // speed
    private float baseSpeed;
    private float plusSpeed;
    public int lvSpeed {get; private set;}
    private int mapSpeedEffect = 0;

    private float maxSpeed;

    /// <summary>
    /// The level bonus is capped at maxSpeed, but the map effect is added after the cap. For
    /// example, at stage 2 (base 0.7, step 0.1, max 1.0) with lvSpeed 3 and an effect of 1, the
    /// speed is 0.7+0.3=1.0, capped at 1.0, plus 0.1, giving 1.1.
    /// </summary>
    public float totalSpeed{ get{ 
            float totalSpeed = baseSpeed + plusSpeed * lvSpeed;
            totalSpeed = (totalSpeed < maxSpeed) ? totalSpeed : maxSpeed;
            return totalSpeed + plusSpeed * mapSpeedEffect;
        }
    }

    public void SetSpeedLevel( int level )
    {
        // Clamps the level to 0..3, which matches the three steps built into maxSpeed.
        if(level<0)level=0;
        if(level>3)level=3;
        lvSpeed = level;
    }

    public void SetStageParameters( int stageLevel )
    {
        // Stage 0 returns early and keeps whatever speed values were set before. Stages 1 to 3
        // index the bases array.
        if(stageLevel==0) return;

        float[] bases = {0.6f, 0.7f, 0.9f};
        baseSpeed = bases[stageLevel-1];

        // One seventh of the base per level. Stage 1 gives a base of 0.6, a step of about 0.0857
        // and a max of about 0.857.
        plusSpeed = baseSpeed / 7;

        maxSpeed = baseSpeed + plusSpeed * 3;

        mapSpeedEffect = 0;
    }

    public void SetMapSpeedEffect( int effect )
    {
        mapSpeedEffect = effect;
    }

    public bool isInvinsibleMode {get; private set;}
    public void SetInvinsibleMode(bool value){isInvinsibleMode = value;}

    public int score {get;private set;}
    public void AddScore(int value){score += value;}

    public int mile {get; private set;}
    public void AddMile(int value){mile += value;}

    // for raycast
    public GameObject lastCube {get; private set;}

    // for statistic
    public GameObject lastPlayerPassedCube {get; private set;}
    public int playerPassedCubesCount {get; private set;}
    /// <summary>
    /// The first cube only becomes the reference and is not counted. After that, each switch to a
    /// different cube adds one, so staying on the same cube across frames counts once.
    /// </summary>
    public void SetPlayerPassedCubesCount(GameObject cube)
    {
        if(lastPlayerPassedCube == null) lastPlayerPassedCube = cube;
        if(lastPlayerPassedCube != cube)
        {
            lastPlayerPassedCube = cube;
            playerPassedCubesCount += 1;
        }
    }

    public GameObject lastCreatedBlock {get; private set;}
    public void SetNewestCreatedBlock(GameObject obj)
    {
        lastCreatedBlock = obj;
    }

    public bool isBlockCreated(GameObject blockParent)
    {
        // Only the Transform is checked, not whether the object has children.
        return (blockParent.transform != null);
    }

    public LinkedList<GMZigZagBlockItem> BlocksList {get; private set;}

    public int GetCreateBlocksCount()
    {
        // How many more blocks can be shown before displayBlocksMaxNumber is reached.
        return GMZigZagDefine.displayBlocksMaxNumber - createdBlockCount;
    }

    public void SetBlocksPosition(Vector3 movement)
    {
        courseBuilder.MoveBlocks(movement);
    }

    public void RepositionPlayer(GameObject player)
    {
        // Puts the player on the second-newest entered cube with local y forced to 0, and restores
        // the rotation recorded with that cube.
        if (lastCubesList.Length >= 2)
        {
            GameObject cubeObj = lastCubesList[1];
            Vector3 cubePos = cubeObj.transform.position;
            player.transform.position = cubePos;
            player.transform.localPosition = new Vector3(player.transform.localPosition.x, 0, player.transform.localPosition.z);

            player.GetComponent<GMZigZagLocomotionPlayer>().SetPlayerLocalRotation(playerlastVectorList[1]);
        }
    }

    public void SetLastCubesAndPlayerRotationList(GameObject cubeObj, Vector3 playerRotation)
    {
        // Calling again with the newest cube does nothing. A new cube shifts every entry back one
        // slot, dropping the oldest, and goes into slot 0 with its rotation.
        if (cubeObj != lastCubesList[0])
        {
            for (int i = (lastCubesList.Length - 1); i >= 0; i--)
            {
                if (i == 0)
                {
                    lastCubesList[i] = cubeObj;
                    playerlastVectorList[i] = playerRotation;
                }
                else
                {
                    lastCubesList[i] = lastCubesList[i - 1];
                    playerlastVectorList[i] = playerlastVectorList[i - 1];
                }
            }
        }
    }

    // shuttle loop variables
    public float loopRate {get; private set;}
    public int loopCnt {get; private set;}
    private int loopMax, loopBorder;
    private int loopStep;

    // functions ---------

    public bool isPause{
        get{return is_pause;}
        set{
            if(value && !is_pause)
            {

            }
            else if(!value && is_pause)
            {

            }
            is_pause = value;
        }
    }
    bool is_pause = false;

    public void ChangeLastCube(GameObject obj)
    {
        lastCube = obj;
    }

    /// <summary>
    /// Appends the block to BlocksList and gives the item its node before gameInfo assigns
    /// properties, so SetGameInfo must have been called first. replayInfo is passed as it is, even
    /// when it was never set.
    /// </summary>
    public GMZigZagBlockItem CreateBlocksInfomation(GameObject objBlock,int numCubes)
    {
        GMZigZagBlockItem item = new GMZigZagBlockItem(objBlock);
        LinkedListNode<GMZigZagBlockItem> node = BlocksList.AddLast(item);
        item.SetNode(node);
        item.SetCreateCubesCount(numCubes);
        gameInfo.SetProperty(item, replayInfo);
        return item;
    }

    public void InitLoopSpeed(int max)
    {
        // The starting loop fill comes from the current speed. For example, lvSpeed 2 with no map
        // effect gives a rate of 0.4, so a max of 100 starts loopCnt at 40, and 75 becomes the
        // border for "fast enough".
        loopRate = (lvSpeed+mapSpeedEffect) / 5f;
        loopMax = max;
        loopCnt = (int)(loopRate*max);
        loopBorder = (int)(0.75f*max); // cnt for initiate acceleration

        // by LV, player's speed
        mapSpeedEffect = 0;
    }

    public void AddLoopSpeed(int hitCnt)
    {
        int tmpSpdLv = (lvSpeed+mapSpeedEffect);
        // Each hit adds (7 - level) counts, with a minimum of 2. At level 2, three hits add 15. At
        // a combined level of 5 or more, a hit adds only 2.
        int part = 7 - tmpSpdLv; // bigger is hard to turn
        if(part < 2) part = 2;
        loopCnt += hitCnt * part;
        // Every tenth call takes one count away, so a run of zero hits slowly drains the counter.
        if( ++loopStep >= 10 )
        {
            loopStep -= 10;
            loopCnt -= 1;
        }
        if(loopCnt > loopMax) { loopCnt = loopMax; }
        if(loopCnt < 0) { loopCnt = 0; }

        loopRate = (float)loopCnt/loopMax;

        // Maps the fill back to speed. A rate of 0.9 gives tmp 4, which is lvSpeed 3 with an
        // effect of 1. A rate of 1.0 gives 5, which is lvSpeed 3 with an effect of 2. A rate of
        // 0.5 gives 2, which is lvSpeed 2 with no effect.
        int tmp = (int)(loopRate * 5);
        lvSpeed = (tmp <= 3) ? tmp : 3;
        mapSpeedEffect = (tmp <= 3) ? 0 : tmp - 3; // if speed > 3 LV, accelerate

    }

    public void ForceLoopCount(int loopCnt)
    {
    }

    public bool IsSufficientLoopSpeed()
    {
        // True once the counter reaches three quarters of loopMax, as set in InitLoopSpeed.
        return (loopCnt >= loopBorder);
    }
}
