/*
 * Holds the shared state of one runner game: a timer, speed limits, and nested records for the
 * character, obstacle and item spawning, and game status. ChoiceObstacle and ChoiceItem draw a
 * kind from weighted tables that start null until assigned from outside, then raise a create flag
 * for a spawner. Reset drops the lane list and the obstacle record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GMRunnerContext
{

    private const int LANE_COUNT = 3;
    /// <summary>
    /// The distance needed for each fever level.
    /// </summary>
    private const int DISTANCE_COUNT = 300;

    public TimeCount time;
    private GMRunnerProbabilityCalculation probabilityCalculation;

    /// <summary>
    /// The lanes chosen by the last ChoiceObstacle.
    /// </summary>
    public List<int> lineList = new List<int>();

    public float baseSpeed { get; private set; }
    public float maxSpeed { get; private set; }

    public Item item { get; private set; }
    public Character character { get; private set; }
    public GameStatus gameStatus { get; private set; }
    public Obstacle obstacle { get; private set; }

    public GMRunnerMainPanel main { get; set; }

    public GMRunnerContext()
    {
        time = new TimeCount();
        time.Reset();

        item = new Item();
        character = new Character();
        obstacle = new Obstacle();
        DifficultySetup(GMRunnerConstant.DIFFICULTY.MEDIUM);
        probabilityCalculation = new GMRunnerProbabilityCalculation();
        // This overrides the 0.03 that DifficultySetup just stored, so GetBaseSpeed returns 0.025
        // while gameStatus.speed still starts at 0.03.
        baseSpeed = 0.025f;
        maxSpeed = 0.1f;
    }

    public float GetBaseSpeed()
    {
        return baseSpeed;
    }

    public float GetMaxSpeed()
    {
        return maxSpeed;
    }

    private void DifficultySetup(GMRunnerConstant.DIFFICULTY difficulty)
    {
        float obstacleDistance = 0;
        float speed = 0;

        switch (difficulty)
        {
            case GMRunnerConstant.DIFFICULTY.EASY:
                obstacleDistance = 7;
                speed = 0.025f;
                break;
            case GMRunnerConstant.DIFFICULTY.MEDIUM:
                obstacleDistance = 6.0f;
                speed = 0.03f;
                break;
            case GMRunnerConstant.DIFFICULTY.HARD:
                obstacleDistance = 5.0f;
                speed = 0.035f;
                break;
        }
        baseSpeed = speed;
        // Creates a new GameStatus, so score, distance and fever level restart.
        gameStatus = new GameStatus(obstacleDistance, speed);
    }


    public void ChoiceObstacle()
    {
        int randomLine = 0;

        lineList.Clear();

        // determine obstacle object
        obstacle.obstacleObject = (GMRunnerConstant.OBSTACLE)obstacle.obstacleArray[probabilityCalculation.DetermineFromDict(obstacle.obstacleProbability)];
        // create obstacle
        if (obstacle.obstacleObject == GMRunnerConstant.OBSTACLE.BARREL || gameStatus.isMoveCrossingObject)
        {
            // An active crossing forces a single lane; otherwise a barrel takes 1 or 2 lanes,
            // since the int Range excludes its upper bound. Other kinds get no lanes.
            obstacle.obstacleCreateLineCount = gameStatus.isMoveCrossingObject ? 1 : UnityEngine.Random.Range(1, 3);

            for (int i = 0; i < obstacle.obstacleCreateLineCount; i++)
            {
                randomLine = UnityEngine.Random.Range(0, LANE_COUNT);

                if (lineList.Contains(randomLine))
                {
                    // A repeated lane shifts to a neighbour (2 to 1, 0 to 1, 1 to 0), so the two
                    // lanes always differ.
                    lineList.Add(randomLine == 2 ? randomLine - 1 : randomLine == 0 ? randomLine + 1 : randomLine - 1);
                }
                else
                {
                    lineList.Add(randomLine);
                }
            }
        }

        // Set even when no lane was chosen.
        obstacle.isObstacleCreate = true;
    }


    public void ChoiceItem()
    {
        item.createItem = (GMRunnerConstant.ITEM)item.itemArray[probabilityCalculation.DetermineFromDict(item.itemProbability)];
        // Lane 0 to 2. Coins span 2 or 3 columns; other items span 0.
        item.itemLineCount = UnityEngine.Random.Range(0, LANE_COUNT);
        item.itemColumnCount = item.createItem == GMRunnerConstant.ITEM.COIN ? item.itemColumnCount = UnityEngine.Random.Range(2, 4) : 0;
        item.isItemCreate = true;
    }

    public int ItemCreateTime()
    {
        // Returns 2, 3 or 4.
        return Random.Range(2, 5);
    }

    public void Reset()
    {

        lineList.Clear();
        // After this call, ChoiceObstacle can no longer be used, because lineList and obstacle are
        // null.
        lineList = null;
        obstacle.obstacleProbability.Clear();
        obstacle = null;
    }



    public class Obstacle
    {
        public int obstacleCreateLineCount;
        public bool isObstacleCreate;

        public System.Collections.ArrayList obstacleProbability;
        public System.Collections.ArrayList obstacleArray;
        public GMRunnerConstant.OBSTACLE obstacleObject;

        public Obstacle()
        {
            obstacleCreateLineCount = 0;
            isObstacleCreate = false;

            obstacleProbability = null;
            obstacleObject = GMRunnerConstant.OBSTACLE.NONE;
        }
    }

    public class Item
    {
        public int itemColumnCount;
        public int itemLineCount;
        public bool isItemCreate;
        public bool isItemRegulation;

        public System.Collections.ArrayList itemProbability;
        public System.Collections.ArrayList itemArray;
        public GMRunnerConstant.ITEM createItem;

        public Item()
        {
            itemColumnCount = 0;
            itemLineCount = 0;
            isItemCreate = false;

            itemProbability = null;
            createItem = GMRunnerConstant.ITEM.NONE;
        }
    }

    public class Character
    {
        public int position;
        public bool isItem;
        public bool isInvincible;
        public bool isMove;

        public Character()
        {
            // Position 1 is the middle of lanes 0 to 2.
            position = 1;
            isItem = false;
            isInvincible = false;
            isMove = false;
        }
    }

    public class GameStatus
    {
        public Dictionary<GMRunnerConstant.OBSTACLE, float> obstacleProbability;

        public bool isMoveCrossingObject;
        public int FeaverLevel;
        public readonly float distanceObstacle;

        public bool isStop;
        public float distance;
        public float speed;
        public int score;
        public int collisionFrequency;
        public int time;

        public GameStatus(float distanceObstacle, float speed)
        {
            this.distanceObstacle = distanceObstacle;
            this.speed = speed;
            this.distance = 1;
            this.FeaverLevel = 0;
            this.time = 0;
            this.obstacleProbability = null;
        }

        public void CalculationScore(int score, bool isPlus)
        {
            // Adds or subtracts the score with no lower bound, so the total can go negative.
            this.score = isPlus ? this.score += score : this.score -= score;
        }

        /// <summary>
        /// FeaverLevel stops at the last prefab index. It rises by one each time the integer
        /// distance reaches a further multiple of 300.
        /// </summary>
        public void ChangeFieldAction(GameObject[] enlivenPrefabList)
        {
            if (FeaverLevel == enlivenPrefabList.Length - 1)
            {
                return;
            }
            
            // Rises at most one level per call. At distance 650, 650 / 300 = 2, which is above
            // level 1, so the level becomes 2.
            if((int)distance / DISTANCE_COUNT > FeaverLevel)
                FeaverLevel++;
        }

        public void CalculationDistance()
        {
            // Distance grows by speed * 100 per second; at 0.03 that is 3 per second, or one fever
            // level every 100 s.
            distance += speed * (100 * Time.deltaTime);
        }

    }
}
