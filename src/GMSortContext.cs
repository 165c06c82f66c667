/*
 * Holds the state of a multi-stage sorting game: per-type sorted counts against each stage's
 * quota, failures, score, combo and fever, the play timer and a linked list of units. InitGame
 * sizes the count arrays to the largest numOfTypes among the stages and calls NextStage. NextStage
 * folds the counts into totals, loads the next stage's time and quota, and leaves the stopwatch
 * paused until PlayStart. Time is kept in milliseconds. Time a stage leaves unused is banked by
 * PlayEnd and becomes the limit of any later stage whose limitTime is not positive.
 */
using UnityEngine;

using System.Collections.Generic;

public class GMSortStageInfo
{
    public int limitTime { get; private set; }
    public int numOfTypes { get; private set; }
    public int[] quota { get; private set; }

    /// <summary>
    /// is_bonus is accepted but not stored.
    /// </summary>
    public GMSortStageInfo(bool is_bonus, int limitTime, int numOfTypes, int[] quota)
    {
        this.quota = quota;
        this.limitTime = limitTime;
        this.numOfTypes = numOfTypes;
    }

}

public class GMSortContext {

    public int numFeverBuild;   // 積んだフィーバー用仕分けカード
    public int numFeverSort;    // 仕分けられたフィーバー用仕分けカード
    public int nowFeverId;      // 最後に積んだ、もしくは最後に仕分けられたフィーバー用仕分けカード

    private GMSortStageInfo[] infoStages;
    private bool is_pause;
    
    public int[] Count;
    public int[] TotalCount;
    public int Failed;
    public int TotalFailed;
    private int cnt_combo;
    public int Score;
    private int lossTime;
    private int timeLast;

    /// <summary>
    /// Each unit keeps its own LinkedListNode, so RemoveBottle can unlink it without a search.
    /// </summary>
    public LinkedList<GMSortUnit> bottleList = new LinkedList<GMSortUnit>();

    private TimeCount timeCount = new TimeCount();

    public GMSortContext(int timeGamePlay) {
        this.timeGamePlay = timeGamePlay;
        isPlaying = false;
    }

    public bool isPause {
        get { return is_pause; }
        set { is_pause = value; }
    }

    public int Stage { get; private set; }
    public int[] Quota { get; private set; }

    public bool isFever { get; private set; }

    public int Combo
    {
        get { return cnt_combo; }
        // Setting the value ends fever when it drops to 0, and starts fever from 10 upward only
        // when Stage is 3, the third stage loaded.
        set {
            cnt_combo = value;
            if (isFever && (cnt_combo == 0))
            {
                EndFever();
            }
            if ((!isFever) && (cnt_combo >= 10) && (Stage == 3))
            {
                StartFever();
            }
        }
    }

    public bool isClear { get; private set; }

    public int timeGamePlay { get; private set; }

    public int timeLeft { get {
        // Reading this also records elapsed time in timeLast, e.g. a 60000 ms limit with 45500
        // elapsed gives 14500; it never goes below 0.
        timeLast = timeCount.Now;
        int r = timeGamePlay - timeLast;
        return r < 0 ? 0 : r;
    } }
    public int numOfTypes { get; private set; }

    public bool isPlaying { get; private set; }
    public bool isLastStage { get; private set; }

    public void InitGame(GMSortStageInfo[] stageInfo) {
        infoStages = stageInfo;
        Stage = 0;
        lossTime = 0;

        // 配列の再割り当て
        int m = 0;
        isLastStage = false;
        // m ends as the largest numOfTypes over all stages, so Count can serve every stage.
        foreach (GMSortStageInfo info in infoStages)
        {
            if (m < info.numOfTypes)
            {
                m = info.numOfTypes;
            }
        }
        Count = new int[m];
        TotalCount = new int[m];
        Failed = 0;
        TotalFailed = 0;
        for (int j = 0; j < m; j++)
        {
            Count[j] = 0;
            TotalCount[j] = 0;
        }

        NextStage();
    }

	public bool CheckQuota()
	{
		for (int i = 0;i < Quota.Length;i++)
		{
			// A stage clears only when every quota entry is nonzero and met, so a 0 entry blocks
			// the clear; Quota must not be longer than Count.
			if (Quota[i] == 0 || Count[i] < Quota[i])
			{
				return false;
			}
		}
		isClear = true;
		return true;
	}

    /// <summary>
    /// Moves the current counts and failures into the running totals and zeroes them; NextStage
    /// calls this first, so the stage just played is kept.
    /// </summary>
    public void Aggregate() {
        for (int i = 0; i < Count.Length; i++) {
            TotalCount[i] += Count[i];
            Count[i] = 0;
        }
        TotalFailed += Failed;
        Failed = 0;
    }

    public bool NextStage() {
        Aggregate();

        // ラスト以降ならダメよ
        if (Stage >= infoStages.Length)
        {
            return false;
        }
        
        GMSortStageInfo info = infoStages[Stage];
        
        // 制限時間取得
        int time = (info.limitTime > 0) ? info.limitTime * 1000 : this.lossTime;
        this.timeGamePlay = time;
        
        this.Quota = info.quota;
        this.numOfTypes = info.numOfTypes;
        isClear = false;

        // Stage becomes the 1-based number of the stage just loaded.
        Stage++;
        isLastStage = (Stage >= infoStages.Length);

        // 時間リセット
        timeCount.Reset();
        // ストップウォッチ一時停止
        timeCount.Pause();

        return true;
    }

    public void PlayStart()
    {
        timeCount.Reset();
        timeCount.Resume();
        this.timeLast = 0;
        isPlaying = true;
        // Going through the Combo setter also ends any fever still on.
        Combo = 0;
    }

	public void StartFever()
	{
		isFever = true;
		numFeverBuild = 0;
		numFeverSort = 0;
		nowFeverId = -1;
	}
	
	public void EndFever()
	{
		isFever = false;
	}

    public void PlayEnd()
    {
        timeCount.Pause();
        // Pausing first fixes the elapsed time, so the leftover added to lossTime matches the time
        // left at the end.
        this.lossTime += timeLeft;
        isPlaying = false;
    }

    public void TimeReset()
    {
        timeCount.Reset();
        this.timeLast = 0;
        isPlaying = false;
    }


    public LinkedListNode<GMSortUnit> BottleAddFirst(GMSortUnit unit)
    {
        LinkedListNode<GMSortUnit> node = bottleList.AddFirst(unit);
        unit.node = node;
        return node;
    }
    
    public LinkedListNode<GMSortUnit> BottleAddLast(GMSortUnit unit)
    {
        LinkedListNode<GMSortUnit> node = bottleList.AddLast(unit);
        unit.node = node;
        return node;
    }
    
    public void RemoveBottle(GMSortUnit unit)
    {
        // Unlinks through the unit's own node, so the unit must have been added with
        // BottleAddFirst or BottleAddLast.
        unit.node.List.Remove(unit.node);
    }

    /// <summary>
    /// Starts the belt on target and moves every unit by columnSpacing; the context parameter is
    /// not used.
    /// </summary>
    public void unitListProgress(GameObject target, float columnSpacing,GMSortContext context)
    {
        target.GetComponent<GMSortMainBelt>().ActionStart(columnSpacing);
        // 台からモノリストに置き換え
        foreach (GMSortUnit unit in bottleList)
        {
            unit.UnitMove(columnSpacing);
        }
    }

    /// <summary>
    /// step is not used; the same TreeData.Map is returned.
    /// </summary>
    public AppData CreateSaveData(int step)
    {
        TreeData data = TreeData.Map;
        return data;
    }
}
