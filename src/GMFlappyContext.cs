/*
 * Holds the numbers of one flappy run: the pause flag, score, distance, level, speed, timers,
 * invincibility settings and a per-stage table of speed and obstacle count. The properties have
 * private setters, so values change only through the methods here or through RestoreGame. The
 * controller, the background and the data view all read one shared instance. SetStageLevel records
 * a stage index, and SetStageLevelInfo later copies that stage's entry into baseSpeed and
 * obstacleCount. CreateSaveData and RestoreGame write and read the same keys for pause and resume.
 */
using UnityEngine;

public class GMFlappyContext
{
    public delegate void CallBack();

    /// <summary>
    /// 中断したかどうかフラグ
    /// </summary>
    public bool isPause = false;

	/// <summary>
	/// レベルアップ回数
	/// </summary>
	public int speedLevel = 0;
	
	/// <summary>
	/// プレイヤーのＨＰ。
	/// </summary>
	public int playerHP = int.MaxValue;
	
	/// <summary>
	/// プレイヤーの見た目のアトラス名
	/// </summary>
	public string[] playerSpriteNameArray = new string[] {"chara1","chara2","chara3","chara4","chara5"};

	/// <summary>
	/// ステージレベルの数字がIndex
	/// </summary>
	public GMFlappyStage[] stageInfo = new GMFlappyStage[]{
		new GMFlappyStage(0.1f, 2),
		new GMFlappyStage(0.12f, 3),
		new GMFlappyStage(0.14f, 4),		
	};

    /// <summary>
    /// invinsiblePlusSpeed is not among the arguments and keeps its default of 0.
    /// </summary>
    public GMFlappyContext(float game_timer, float invinsible_timer, float invinsible_timeLimit, float invinsible_plusMile)
    {
        timer = game_timer;
        invinsibleTimer = invinsible_timer;
        invinsibleTimeLimit = invinsible_timeLimit;
        invinsiblePlusMile = invinsible_plusMile;
    }

    /// <summary>
    /// スコアを取得
    /// </summary>
	public int score{get; private set;}
	
	/// <summary>
	/// 総移動距離を取得
	/// </summary>
	public float totalMile{get; private set;}
	
	public float point{get; private set;}
	
	/// <summary>
	/// 現在のレベルを取得
	/// </summary>
	public int level{get; private set;}

    /// <summary>
    /// 基本スピードを取得
    /// </summary>
    public float baseSpeed { get; private set; }
	
    /// <summary>
    /// タイマーを取得
    /// </summary>
    public float timer{get; private set;}

    /// <summary>
    /// 障害物数を取得
    /// </summary>
    public int obstacleCount{get; private set;}

    /// <summary>
    /// 無敵タイマー
    /// </summary>
    public float invinsibleTimer { get; private set; }

    /// <summary>
    /// 無敵制限時間
    /// </summary>
    public float invinsibleTimeLimit { get; private set; }

    /// <summary>
    /// 無敵バフ スピード加速数
    /// </summary>
    public float invinsiblePlusSpeed { get; private set; }

    /// <summary>
    /// 無敵バフ 距離倍率
    /// </summary>
    public float invinsiblePlusMile { get; private set; }

    /// <summary>
    /// levelUPするための中間地点スコア
    /// </summary>
    public int lvUpScore { get; private set; }

    /// <summary>
    /// どのステージか
    /// </summary>
    public int stageLevel { get; private set; }

    public void SetStageLevel(int stageLevel)
    {
        this.stageLevel = stageLevel;
    }

    /// <summary>
    /// Indexes stageInfo directly, so only 0 to 2 are valid, and any other value throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SetStageLevelInfo(int stageLevel)
    {
        baseSpeed = stageInfo[stageLevel].speed;
        obstacleCount = stageInfo[stageLevel].objCount;
    }

	//スキル発動したらspeedUpの数だけ速くなる。
	public void UpSpeed()
	{
		//増分をコンテキストから取ってくる
		float plusSpeedAmount = stageInfo[stageLevel].speed;
		// Each call adds one stage speed step. With a stage speed of 0.1, baseSpeed goes 0.1, 0.2,
		// 0.3 and then stays capped at 0.3.
		this.baseSpeed += plusSpeedAmount;
		speedLevel++;
		// speedLevel is clamped on its own and does not feed into the speed cap.
		if(speedLevel>3){
			speedLevel = 3;//適当な制限
		}

		float limit = (plusSpeedAmount*3);
		
		if(this.baseSpeed >= limit){
			this.baseSpeed = limit;
		}
	}

	//スキル発動したらspeedUpの数だけ遅くなる。
	public void DownSpeed()
	{
		//減算値をコンテキストから取ってくる
		float minusSpeedAmount = stageInfo[stageLevel].speed;
		// The floor is one stage speed step. With 0.1, a speed of 0.3 goes to 0.2, then 0.1, and
		// then stays at 0.1.
		this.baseSpeed -= minusSpeedAmount;
		speedLevel--;
		if(speedLevel < 0){
			speedLevel = 0;
		}

		//最低値計算
		float limit = stageInfo[stageLevel].speed;
		if(this.baseSpeed <= limit){
			this.baseSpeed = limit;
		}
	}

	//スコア加算
	public void UpdateScore(int plusScore){
		this.score += plusScore;
	}

	//距離を増やす
	public void UpdateTotalMile(float plusMile){
		// Distance grows by the given amount times the current speed, so a 0.02 second frame at
		// speed 0.1 adds 0.002.
		this.totalMile += (plusMile * this.baseSpeed);
	}

	public void CaluculatePoint(){
	}

	//levelUp用の処理
	public void UpLevel(){
	    ++this.level;
	}

    //TimerをTime.deltaTimeで一つずつ減らす
    public void UpdateTimer()
    {
        // Counts down, and the controller switches to FINISH once this reaches zero or below.
        this.timer -= Time.deltaTime;
    }

    /// <summary>
    /// 無敵タイマーをUPさせる
    /// </summary>
    public void UpdateInvinsibleTimer()
    {
        this.invinsibleTimer += Time.deltaTime;
    }

    /// <summary>
    /// 無敵タイマーの終了
    /// </summary>
    public void MakeInvinsibleTimerZero()
    {
        this.invinsibleTimer = 0f;
    }

    public void UpdateStageStatus(CallBack callback)
    {
        int stage = level - 1;//レベルは１始まり

        // Overwrites any speed that UpSpeed or DownSpeed raised or lowered with the stage's base
        // values.
        baseSpeed = stageInfo[stage].speed;
        obstacleCount = stageInfo[stage].objCount;
    }
	
    /// <summary>
    /// 中断した時のセーブデータを作る
    /// </summary>
    /// <returns>セーブデータ</returns>
	public AppData CreateSaveData( int step ) {

		// Builds a TreeData map with one key per saved field plus step, and returns it as AppData.
		// RestoreGame reads the same key names.
		TreeData node = TreeData.Map;

		// ゲーム中のキャラのパラメータを保存する
		node[ "score" ] = (TreeData)score;
		node[ "totalMile" ] = (TreeData)totalMile;
		node[ "point" ] = (TreeData)point;
		node[ "level" ] = (TreeData)level;
		node[ "playerHP" ] = (TreeData)playerHP;

		node[ "baseSpeed" ] = (TreeData)baseSpeed;
		node[ "timer" ] = (TreeData)timer;
		node[ "obstacleCount" ] = (TreeData)obstacleCount;

		node[ "invinsibleTimer" ] = (TreeData)invinsibleTimer;
		node[ "invinsibleTimeLimit" ] = (TreeData)invinsibleTimeLimit;
		node[ "invinsiblePlusSpeed" ] = (TreeData)invinsiblePlusSpeed;
		node[ "invinsiblePlusMile" ] = (TreeData)invinsiblePlusMile;
		node[ "lvUpScore" ] = (TreeData)lvUpScore;
		
		// ゲームのステップを決めるときに必要
		node[ "step" ] = (TreeData)step;

		// ログ出す
		AppDataDump.DumpData( node, "GMFlappy", "Develop" );

		return node;
}
	
    /// <summary>
    /// 復帰用のデータでゲーム状態を修正
    /// </summary>
    /// <param name="loadData"></param>
	/// <returns></returns>
	public int RestoreGame( AppData loadData ) {

		// デバッグ表示
		AppDataDump.DumpData( loadData, "GMFlappy", "Develop" );

		// 取得したJsonデータからゲームパラメータを復元
		try { 
			// Fields are assigned in order, so an AppException partway through leaves the earlier
			// ones already overwritten. Fields without a key here, such as stageLevel, speedLevel
			// and isPause, keep their current values, and the stored step is not read.
			score = (int)loadData["score"];
			totalMile = (float)loadData["totalMile"];
			point = (float)loadData["point"];
			level = (int)loadData["level"];
			playerHP = (int)loadData["playerHP"];

			baseSpeed = (float)loadData["baseSpeed"];
			timer = (float)loadData["timer"];
			obstacleCount = (int)loadData["obstacleCount"];

			invinsibleTimer = (float)loadData["invinsibleTimer"];
			invinsibleTimeLimit = (float)loadData["invinsibleTimeLimit"];
			invinsiblePlusSpeed = (float)loadData["invinsiblePlusSpeed"];
			invinsiblePlusMile = (float)loadData["invinsiblePlusMile"];
			lvUpScore = (int)loadData["lvUpScore"];

		} catch( AppException ex ) {
			AppDebug.LogError( ex, "Develop" );
			// The controller's SetTemporaryData treats a negative result as failure.
			return -1;
		}

		// The controller casts this 1 into GAME_STATUS, which gives START.
		var res = 1;
		return res;
	}
}
