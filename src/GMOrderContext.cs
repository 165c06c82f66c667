/*
 * Holds the shared state of the order memory game. This covers settings filled by the constructor
 * or by RestoreGame from master data, the orders waiting per customer, and the boss orders still
 * pending or already answered. It also keeps score, combo, miss counts, a turn timer and an order
 * lock. Callers register orders with createOrder or createHDOrder, and GMOrderButton taps reach
 * BuildDrink, which serves the normal list in NORMAL_GAME and the first pending boss order in any
 * other mode. Success, Failed and BossFailed pause the timer and lock further orders, while
 * SetOrderLock(false) unlocks them and resets the timer. Score grows through AddScorePerTap,
 * AddBonus and AddBonusStageSuccessScore.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMOrderContext : GameCommonContext {	// ゲーム共通データ
    public delegate bool OnBuild(int orderId);
	public static readonly int MAX_ORDER_COUNT = 8;

	public GMOrderMain orderController
	{
		get; private set;
	}
    public int numMaxMiss
    {
        // This is fixed at 1 regardless of settings.
        get { return 1; }
    }	// 最大でミスしていい数
	private LinkedList<GMOrderItem> listOrder = new LinkedList<GMOrderItem>();
	public LinkedList<GMOrderHDItem> listHDOrder = new LinkedList<GMOrderHDItem>();
	private LinkedList<GMOrderHDItem> listHDFinish = new LinkedList<GMOrderHDItem>();

	public LinkedList<GMOrderCustomer> listCustomer = new LinkedList<GMOrderCustomer>();

    public int score { get; private set; }  // 現在のスコア
    public int totalScore                   // 総合得点
    {
        // Adds the selected customer's remaining HP to the score, so the total needs the reception
        // context's selected customer to be set.
        get { return score + receptionContext.selectedCustomer.customerCurrentHp; }
    }
    private int comboCount = 0;
    public int Combo { get { return comboCount; } }

	public float openingTimer = 0f;
	public float customerAppearTimer = 0f;
	private TimeCount playTime = new TimeCount();	// 1ターンの時間
    public float addMemoryTime = 0;
    public float _memoryTime = 0;
    public float memoryTime {
        // The extra addMemoryTime is added on read, so assigning memoryTime keeps that extra
        // amount.
        get { return _memoryTime + addMemoryTime; }
        set { _memoryTime = value; }
    }
	private int miss = 0;
	private int total_miss = 0; 
	private int standBy = 0;
	private int showOrder = 0;
	private int numSuccess = 0;
	private int nowGroup = 0;

	public bool isHDAnswer = false;	// HV専用。最終解答中にtrueへ

	public bool isClearHeavyDranker {
		get {
			// True once every pending boss order has been answered correctly or removed.
			return listHDOrder.Count == 0;
		}
	}	// HV専用

	private string[] orderList = new string[]
    { "order_cocktail01", "order_cocktail02", "order_cocktail03",
        "order_cocktail04", "order_cocktail05", "order_cocktail06",
        "order_cocktail07", "order_cocktail08", "order_cocktail09" };

	// ParameterData
	public enum MODE {
		NORMAL_GAME,
		BONUS_GAME
	}
	public MODE nowMode { get; private set; }
	public int NumStage { get; private set; }
	public int cfLevel { get; private set; }
	public int[] cfSelectCocktailIds { get; private set; }
	public int cfMinVisit { get; private set; }
	public int cfMaxVisit { get; private set; }
	public float cfMemoryTime { get; private set; }
	public int cfAnswerTime { get; private set; }
	public int cfStageCount { get; private set; }
	public int[] cfStageGroups { get; private set; }
	public int cfTotalMaxTime { get; private set; }
	public float cfBasePoint { get; private set; }
	public int cfBossCombo { get; private set; }
	public float cfComboAdd { get; private set; }
	public int cfTurnBonsuPoint { get; private set; }
	public int cfBonusStageCount { get; private set; }
	public int cfBonusStageMemoryTime { get; private set; }
	public int cfBonusStageAnswerTime { get; private set; }
	public float cfBonusStageAddPoint { get; private set; }
    public int cfTimeBonusBasePoint { get; private set; }

    public void PausePlayTime()
    {
        playTime.Pause();
    }
    public void ResumePlayTime()
    {
        playTime.Resume();
    }

	public void SetNowMode(MODE mode)
	{
		nowMode = mode;
	}

    // メソッド

	public void SetCustomerNum(int num)
	{
		numSuccess = 0;
	}

	public int selectOrder()
	{
		// 注文の選定
		int rnd = UnityEngine.Random.Range(0, cfSelectCocktailIds.Length);
		int orderId = cfSelectCocktailIds[rnd];
		if( AppMgrs.tutorial.isTutorial )
		{
			// In the tutorial, the random pick is replaced by the tutorial manager's order.
			orderId = orderController.GameTutorialMgr.GetOrderId();
		}
		return orderId;
	}

	public int createOrder(GMOrderCustomer customer)
	{
		int orderId = selectOrder();

		// 注文番号をリストに登録
		GMOrderItem item = new GMOrderItem(customer, orderId);
		listOrder.AddLast(item);
		return orderId;
	}

	// ヘビードランカー用メソッド

	public void clearHDOrder()
	{
		// 注文残りを削除
		if (listHDOrder.Count > 0) {
			// Kill only marks each balloon for destruction on its next Update; the lists are
			// emptied below either way.
			foreach (GMOrderHDItem item in listHDOrder) {
				item.balloon.Kill();
			}
		}
		if (listHDFinish.Count > 0) {
		foreach (GMOrderHDItem item in listHDFinish) {
				item.balloon.Kill();
			}
		}
		listHDOrder.Clear();
		listHDFinish.Clear();
		isHDAnswer = false;
	}

	public int createHDOrder(GMOrderBossBalloon bb)
	{
		// 注文の選定
		int orderId = selectOrder();

		// 注文状態の作成
		bb.SetContext(this);
		// The count before adding gives the balloon its 0-based position, so the third boss order
		// gets 2.
		int num = listHDOrder.Count;
		bb.SetOrder(orderId, num, OnFinishShow);

		// 注文番号をリストに登録
		GMOrderHDItem item = new GMOrderHDItem(bb, orderId);
		// The node is kept so that heavyDrankerBuild can move the item between lists without
		// searching.
		item.node = listHDOrder.AddLast(item);

		return orderId;
	}

	private void OnFinishShow(int num)
	{
		// Only the balloon created last sets the flag. With three orders, num 2 reporting matches
		// Count - 1 = 2, and answering starts.
		if (num == listHDOrder.Count - 1) {
			isHDAnswer = true;
		}
	}

    public int OrderMax { get { return orderList.Length; } }
	public string GetOrderImageName(int orderId)
	{
		// 不正な場合はランダムに返しておく
		orderId = Mathf.Max(0, orderId-1);	// orderIdは1-9だが、配列は0-8なので合わせる
		if (orderId >= orderList.Length) {
			int rnd = UnityEngine.Random.Range(0, orderList.Length);
			return orderList[rnd];
		}
		return orderList[orderId];
	}

	public void NewGame()
	{
		score = 0;
		comboCount = 0;
		total_miss = 0;
		// Stages count from 1, while groups reach 1 only after the first NewGroup.
		NumStage = 1;
	}

	public void NextStage()
	{
		NumStage++;
		nowGroup = 0;
	}
	
	public void NewStage()
	{
		nowGroup = 0;
	}
	
	public void NewGroup()
	{
		playTime.Reset();
		miss = 0;
		standBy = 0;
		showOrder = 0;
		// This is incremented after the reset, so the first group after NewStage or NextStage is
		// 1.
		nowGroup++;
	}
	
	public void BossGameStart()
	{
		playTime.Reset();
		// The timer is held at zero until NewBossStage resumes it.
		playTime.Pause();
	}

	public void NewBossStage()
	{
		playTime.Reset();
		playTime.Resume();
		miss = 0;
	}

	public void BossSuccess()
	{
		// A boss success only pauses and locks, because the combo was already updated in
		// heavyDrankerBuild.
		Success();
	}

	public void BossFailed()
	{
		playTime.Pause();
		SetOrderLock(true);
		foreach (GMOrderHDItem item in listHDOrder) {
			item.balloon.Kill();
		}
		// Only pending boss orders are dropped. Answered ones stay in listHDFinish until
		// clearHDOrder runs.
		listHDOrder.Clear();
	}

	public void BossFinish()
	{
		BossFailed();
	}

	public int StandBy
	{
		get {
			return standBy;
		}
	}

	public int ShowOrder
	{
		get {
			return showOrder;
		}
	}

	public int Miss {
		get {
			return miss;
		}
	}

	public int TotalMiss
	{
		get {
			return total_miss;
		}
	}

	public int PlayTime {
		get {
			if (playTime == null)	return 0;
			return playTime.Now;
		}
	}

	public int LeftCustomer
	{
		get{
			// Counts orders still waiting to be served, not customers on screen.
			if( listOrder == null )	return 0;
			return listOrder.Count;
		}
	}

	public int NowGroup
	{
		get {
			return nowGroup;
		}
	}
	
	public void SetShowOrder()
	{
		showOrder ++;
	}
	
	public void SetStandBy()
	{
		standBy++;
	}

	private bool isOrderLock = false;
	
	public bool OrderLock {
		get {
			return isOrderLock;
		}
	}

	public void SetOrderLock(bool is_lock)
	{
		isOrderLock = is_lock;
		if (is_lock == false) {
			// Unlocking restarts the turn clock, so answer time is measured from the unlock.
			playTime.Reset();
		}
	}

	public void Success()
	{
		playTime.Pause();
		SetOrderLock(true);
	}

	public void Failed()
	{
		// A turn failure adds to total_miss and clears the combo, but leaves the per-group miss
		// count unchanged.
		total_miss++;
		comboCount = 0;
		playTime.Pause();
		SetOrderLock(true);
		foreach (GMOrderItem item in listOrder) {
			GMOrderCustomer customer = item.customer;
			// Every customer still waiting turns angry and the list is emptied, so none can be
			// served afterwards.
			customer.SetAnger();
		}
		listOrder.Clear();
	}

	public void Leave()
	{
		// Unlike Failed, waiting customers leave here without a miss or a combo reset.
		foreach (GMOrderItem item in listOrder) {
			GMOrderCustomer customer = item.customer;
			customer.Leave();
		}
		listOrder.Clear();
	}

    private bool normalBuild(int orderId) {
        bool is_hit = false;

        // 入力された注文番号に該当する客を注文リストから消す
        for (LinkedListNode<GMOrderItem> link = listOrder.First; link != null; link = link.Next)
        {
            GMOrderItem item = link.Value;
            // Scans from the oldest order, so with duplicate ids only the earliest customer is
            // served.
            if (item.orderId != orderId) continue;

            // 注文リストから削除
            listOrder.Remove(link);

            // 客の注文を成功させる
            numSuccess++;
            item.customer.OrderSuccess();

            comboCount++;   // コンボ加算

            is_hit = true;
            break;
        }

        // 該当する客がいない場合はmiss
        if (is_hit == false)
        {
			miss++;
			total_miss++;
            comboCount = 0; // コンボリセット
        }
		return is_hit;
	}

	private bool heavyDrankerBuild(int orderId)
	{
		bool is_hit;

		// ヘビードランカー用
		GMOrderHDItem item = listHDOrder.First.Value;
		is_hit = item.balloon.ShowAnswer(orderId);
		if (is_hit) {
			// Unlinks the item from listHDOrder through its stored node, then rebinds node to its
			// new place in listHDFinish.
			item.node.List.Remove(item.node);
			item.node = listHDFinish.AddLast(item);

			comboCount++;   // コンボ加算

            // The combo badge appears from the second consecutive hit onward.
            if (comboCount > 1)
            {
                item.balloon.SetCombo(comboCount);
            }
        } else {
			// On a miss the item stays first, so the next tap is judged against the same order.
			miss++;
            total_miss++;
            comboCount = 0; // コンボリセット
        }
		return is_hit;
	}

	public bool BuildDrink(int orderId)
	{
		// While locked, a tap is rejected without counting a miss or touching the combo.
		if (isOrderLock) {
			return false;
		}
		return nowMode == MODE.NORMAL_GAME ? normalBuild(orderId) : heavyDrankerBuild(orderId);
	}

	public int GetBonus()
	{
		// This is the remaining answer time in seconds: cfAnswerTime 10000 and PlayTime 4000 give
		// 6.0. A late answer gives a negative value, and a negative bonus is clamped below.
		float secTime = (float)(cfAnswerTime - this.PlayTime) / 1000f;
		float timeBonusPoint = GameCalculationFormula.OrderMemory.GetLeftTimeBonus( secTime , cfTimeBonusBasePoint );
		if (timeBonusPoint < 0f) timeBonusPoint = 0f;

		// The sum is truncated toward zero when cast to int.
		return (int)(cfTurnBonsuPoint + timeBonusPoint);
	}

	public int AddBonus()
	{
		int bonus = GetBonus();

		if( AppMgrs.tutorial.isTutorial )
		{
			// In the tutorial, the computed bonus is replaced by a tutorial score derived from the
			// customer's max HP and the combo.
			bonus = GameCalculationFormula.OrderMemory.GetTutorialScore( GameCalculationFormula.OrderMemory.ORDERMEMORY_SCORE_CATEGORY.BONUS , receptionContext.selectedCustomer.customerMaxHp , comboCount );
		}

		score += bonus;
		return bonus;
	}

    // メモリ時間の延長
    public void ExtendMemoryTime( float value )
    {
        // Adds the scaled part: 2000 with value 0.5 becomes 3000.
        cfMemoryTime += cfMemoryTime * value;
    }

    // カード能力値に基づくスコア加算
    public void AddScorePerTap(List<UserCardGameData> userCardGameDataList, System.Action<int> callback)
    {
		float score = 0f;
		if( AppMgrs.tutorial.isTutorial )
		{
			score = GameCalculationFormula.OrderMemory.GetTutorialScore( GameCalculationFormula.OrderMemory.ORDERMEMORY_SCORE_CATEGORY.NORMAL , receptionContext.selectedCustomer.customerMaxHp , comboCount );
		}
		else
		{
			// カード能力値に基づくスコア
			float cardValue = GetCardStatusScoreWithBasePoint( userCardGameDataList );
			// コンボボーナス
			float combo_bonus = GameCalculationFormula.OrderMemory.GetComboBonusScore( cardValue , comboCount , cfComboAdd ); 
			// This is the card total with cfBasePoint applied, plus a combo bonus computed from
			// that total, comboCount and cfComboAdd.
			score = cardValue + combo_bonus;
		}
		// The local float shadows the score property. It is truncated to int before being added,
		// and the callback receives the running total.
		this.score += (int)score;
		callback(this.score);
    }

    // ボーナスステージ成功・カード能力値に基づくスコア加算
    public int AddBonusStageSuccessScore(List<UserCardGameData> userCardGameDataList, System.Action<int> callbackSetGaugeValue)
    {
        // カード能力値に基づくスコア
        float force = GetCardStatusScore(userCardGameDataList);
        // ボーナスステージ全クリアボーナス
        int clearBonus = GameCalculationFormula.OrderMemory.GetBonusStageAllClearScore( force , cfBonusStageAddPoint );
        this.score += clearBonus;
        callbackSetGaugeValue(this.score);
        return clearBonus;
    }
    private float GetCardStatusScoreWithBasePoint(List<UserCardGameData> userCardGameDataList)
    {
        float score = 0;
        for (int i = 0; i < userCardGameDataList.Count; i++)
        {
            UserCardGameData card_data = userCardGameDataList[i];
            float card_score = card_data.GetScore( cfBasePoint );
            score += card_score;
        }
        return score;
    }

    private float GetCardStatusScore(List<UserCardGameData> userCardGameDataList)
    {
        float score = 0;
        for (int i = 0; i < userCardGameDataList.Count; i++)
        {
            UserCardGameData card_data = userCardGameDataList[i];
            float card_score = card_data.GetScore( 1f );
            score += card_score;
        }
        return score;
    }

	public void SetParametersForBonusStage()
    {
		// Equal min and max make the bonus stage's visitor count fixed. These values overwrite the
		// normal settings for the rest of this context.
		cfMinVisit = cfBonusStageCount;
		cfMaxVisit = cfBonusStageCount;
		cfMemoryTime = cfBonusStageMemoryTime;
		cfAnswerTime = cfBonusStageAnswerTime;
    }

    public bool RestoreGame( AppData loadData )
    {
        try
        {
            RestoreReceptionContextData(loadData, DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL);
            MstBattleCustomerParamSpecialData mst = Cache.mst.battleCustomerParamSpecial[receptionContext.selectedCustomer.mstCustomerParamSpecial.customerParamId];
            MstOrderMemoryData mstParam = Cache.mst.gm.orderMemory[mst.customerLevel];
            cfMinVisit = mstParam.minCustomer;
            cfMaxVisit = mstParam.maxCustomer;
            // Master data times are scaled by 1000, the same factor GetBonus divides by, so a
            // memoryTime of 2 becomes 2000.
            cfMemoryTime =mstParam.memoryTime * 1000f;
            cfAnswerTime = mstParam.answerTime * 1000;
            cfSelectCocktailIds = mstParam.selectCocktailIds;
            cfStageCount = mstParam.stageCount;
            cfStageGroups = mstParam.stageGroup;
            cfBasePoint = mstParam.basePoint;
            cfComboAdd = mstParam.comboAddPoint;
            cfTurnBonsuPoint = mstParam.turnBonusPoint;
            cfBonusStageCount = mstParam.bonusStageCount;
            cfBonusStageMemoryTime = mstParam.bonusStageMemoryTime * 1000;
            cfBonusStageAnswerTime = mstParam.bonusStageAnswerTime * 1000;
            cfTimeBonusBasePoint = mstParam.timeBonusBasePoint;
            return true;
        }
        catch (AppException e)
        {
            // Only AppException is caught and reported as false; other exceptions pass to the
            // caller.
            AppDebug.LogError(e, "Develop");
            return false;
        }
    }

	public void PauseCustomer(){
		for (LinkedListNode<GMOrderCustomer> link = listCustomer.First; link != null; link = link.Next)
        {
			link.Value.Pause();
		}
	}

	public void ResumeCustomer(){
		for (LinkedListNode<GMOrderCustomer> link = listCustomer.First; link != null; link = link.Next)
        {
			link.Value.Resume();
		}
	}

	// コンストラクタ
	public GMOrderContext(int level,
                            int[] select_cocktail_ids,
                            int min_visitor,
                            int max_visitor,
		                    float memory_time,
                            int answer_time,
                            int stage_count,
                            int[] stage_groups,
                            float base_score,
                            float add_combo,
                            int turn_bonus_point,
                            int bonus_stage_count,
		                    int bonus_stage_memory_time,
                            int bonus_stage_answer_time,
                            float bonus_stage_add_point,
						 	int time_bonus_base_point,
						 	ReceptionContext receptionContext,
						 	GMOrderMain ctrl,
						 	ReceptionGameBasePanelController controller){
		// Every game built this way starts in normal mode until SetNowMode switches it.
		this.nowMode = MODE.NORMAL_GAME;
		this.cfLevel = level;
		this.cfSelectCocktailIds = select_cocktail_ids;
		this.cfMinVisit = min_visitor;
		this.cfMaxVisit = max_visitor;
		this.cfMemoryTime = memory_time;
		this.cfAnswerTime = answer_time;
		this.cfStageCount = stage_count;
		this.cfStageGroups = stage_groups;
		this.cfBasePoint = base_score;
		this.cfComboAdd = add_combo;
		this.cfTurnBonsuPoint = turn_bonus_point;
		this.cfBonusStageCount = bonus_stage_count;
        this.cfBonusStageMemoryTime = bonus_stage_memory_time;
        this.cfBonusStageAnswerTime = bonus_stage_answer_time;
        this.cfBonusStageAddPoint = bonus_stage_add_point;
        this.cfTimeBonusBasePoint = time_bonus_base_point;
        this.receptionContext = receptionContext;
		this.controller = controller;
        this.orderController = ctrl;

		listOrder.Clear();
	}
	/// <summary>
	/// Sets only the controllers; all settings stay at their defaults until
	/// RestoreGame fills them.
	/// </summary>
	public GMOrderContext(GMOrderMain ctrl, ReceptionGameBasePanelController controller)
	{
		this.controller = controller;
		this.orderController = ctrl;
	}
}
