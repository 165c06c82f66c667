/*
 * Shows a set of boss question balloons one at a time, then hides them, driven by a per-frame step
 * machine. Order clears the context's HD order list and then alternates two steps. SHOW spawns one
 * balloon under a parent chosen by question count and registers it with the context; SHOW_WAIT
 * waits timeStep ms. Once orderNum balloons are out, finishOrder is called. Hide walks
 * context.listHDOrder, calling Hide on one balloon every other frame, and then waits in
 * ANSWER_WAIT until the context reports a clear or a miss, which ends in finishTurn(true) or
 * finishTurn(false). SetContext must come first, since Order uses the context and stepShow reads
 * the dictionaries it builds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 問題だけ表示するやつ
/// </summary>
public class GMOrderHeavyDranker : MonoBehaviour {
	// 完了リスナー
	public delegate void OnFinishEntry();
	public delegate void OnFinishOrder();
	public delegate void OnFinishTurn(bool is_success);

	// 遷移
	private enum STEP {
		WAIT,

		ENTRY,		// 入場
		ENTRY_FINISH,

		SHOW,		// 問題だけを表示
		SHOW_WAIT,
		SHOW_FINISH,

		HIDE, // 問題を非表示
		HIDE_FINISH,

		ANSWER,// 回答
		ANSWER_WAIT,// 回答待ち

		TURN_CLEAR,// ターン完了
		TURN_FAILED,// ターン失敗

		DIE,
	}

	[SerializeField]
	private GameObject		prefabBossBalloon;

	[SerializeField]
	private GameObject		obTrBalloonsFor4;
	[SerializeField]
	private GameObject		obTrBalloonsFor5;
	[SerializeField]
	private GameObject		obTrBalloonsFor6_1;	// 6問時の左側
	[SerializeField]
	private GameObject		obTrBalloonsFor6_2;	// 6問時の右側
	[SerializeField]
	private GameObject		obTrBalloonsFor7_1;	// 7問時の左側
	[SerializeField]
	private GameObject		obTrBalloonsFor7_2;	// 7問時の右側


	private GMOrderContext	context;
	private OnFinishEntry	finishEntry;
	private OnFinishOrder	finishOrder;
	private OnFinishTurn	finishTurn;

	/// <summary>
	/// Maps a question count to its first parent; only counts 6 and 7 also have a second-group
	/// parent.
	/// </summary>
	private Dictionary<int, GameObject> obBalloonParent1Dic	= new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> obBalloonParent2Dic	= new Dictionary<int, GameObject>();

	// 現在の状態
	private STEP step;
	// 設定する問題の数
	private int orderNum;
	// 表示した問題の数
	private int showNum;

	/// <summary>
	/// Chosen on the first stepShow and kept while non-null, so they follow the orderNum in effect
	/// at that time.
	/// </summary>
	private GameObject orderCocktailParent1;
	private GameObject orderCocktailParent2;

	/// <summary>
	/// Cursor into context.listHDOrder that the hide steps advance one node at a time.
	/// </summary>
	private LinkedListNode<GMOrderHDItem> it_balloon;

	[SerializeField]
	private int timeStep                    = 1000;

	// 表示タイマー
	private TimeCount timeShow              = new TimeCount();

	// コンテキスト設定
	public void SetContext( GMOrderContext context ) {
		this.context = context;
		// 問題の数だけ生成した時の親情報
		this.obBalloonParent1Dic	= new Dictionary<int, GameObject>(){
			{4, obTrBalloonsFor4},
			{5, obTrBalloonsFor5},
			{6, obTrBalloonsFor6_1},
			{7, obTrBalloonsFor7_1},
		};
		// 問題の数だけ生成した時(2グループ目)の親情報
		this.obBalloonParent2Dic	= new Dictionary<int, GameObject>(){
			{6, obTrBalloonsFor6_2},
			{7, obTrBalloonsFor7_2},
		};
	}

	// 全問題生成スタート
	public void Entry( OnFinishEntry finishEntry ) {
		this.finishEntry = finishEntry;
		this.step	= STEP.ENTRY;
	}

	// 問題を出す
	public void Order( int num, OnFinishOrder finishOrder ) {
		this.step	= STEP.SHOW;
		this.finishOrder = finishOrder;
		// 問題数
		orderNum	= num;
		// 実際に出した数
		showNum		= 0;

		// 保持している問題情報をクリア
		context.clearHDOrder();
	}

	// 問題を引っ込める
	public void Hide( OnFinishTurn finishTurn ) {
		this.step			= STEP.HIDE;
		this.it_balloon		= context.listHDOrder.First;
		this.finishTurn		= finishTurn;
	}

	public void AbortGame() {
		this.step	= STEP.DIE;
		context.clearHDOrder();
	}

	void Start () {
		
	}
	
	void Update () {

		switch( step ) {

		case STEP.WAIT:
			break;
		// 未使用
		case STEP.ENTRY:
			stepEntry();
			break;
		// 未使用
		case STEP.ENTRY_FINISH:
			stepEntryFinish();
			break;
		case STEP.SHOW:
			stepShow();
			break;
		case STEP.SHOW_WAIT:
			stepShowWait();
			break;
		case STEP.SHOW_FINISH:
			stepShowFinish();
			break;
		case STEP.HIDE:
			stepHide();
			break;
		case STEP.HIDE_FINISH:
			stepHideFinish();
			break;
		case STEP.ANSWER_WAIT:
			stepAnswerWait();
			break;
		// 未使用
		case STEP.TURN_CLEAR:
			stepTurnClear();
			break;
		// 未使用
		case STEP.TURN_FAILED:
			stepTurnFailed();
			break;
		case STEP.DIE:
			stepDie();
			break;
		}
	}

	// 指定した数分の問題生成(未使用)
	private void stepEntry() {
		step = STEP.ENTRY_FINISH;
	}
	// 指定した数分の問題生成完了(未使用)
	private void stepEntryFinish() {

		// 待機状態に遷移
		step	= STEP.WAIT;

		// 完了通知
		if( this.finishEntry != null ) {
			this.finishEntry();
		}
	}

	// 問題を１つ出す
	private void stepShow() {

		// 親情報を設定
		if( this.orderCocktailParent1 == null ) {
			// Counts 4 to 7 have their own parent; any other count uses the left parent for 6.
			if( this.obBalloonParent1Dic.ContainsKey( this.orderNum ) ) {
				this.orderCocktailParent1	= this.obBalloonParent1Dic[ this.orderNum ];
			}
			else {
				// 指定した数がない時は 6 とみなす
				this.orderCocktailParent1	= this.obTrBalloonsFor6_1;
			}
		}
		if( this.orderCocktailParent2 == null ) {
			if( this.orderNum >= 6 ) {
				if( this.obBalloonParent2Dic.ContainsKey( this.orderNum ) ) {
					this.orderCocktailParent2	= this.obBalloonParent2Dic[ this.orderNum ];
				}
			}
		}

		// 生成する親情報を取得
		GameObject obParent = null	;
		// Under 6 questions everything goes in one group. Otherwise even showNum values go left
		// and odd ones right, so 7 questions put four on the left and three on the right.
		if( this.orderNum < 6 ) {
			obParent = orderCocktailParent1;
		}
		else {
			// ２グループの場合
			if( this.showNum % 2 == 0 ) {
				obParent = orderCocktailParent1;
            }
			else {
				obParent = orderCocktailParent2;
            }
		}

		// 問題の生成
		var balloToOrder	= this.prefabInstantiate( obParent, prefabBossBalloon );

		// 問題オブジェクト取得
		var currentOrder = balloToOrder.GetComponent<GMOrderBossBalloon>();

		// 問題情報をコンテキストへ格納
		context.createHDOrder( currentOrder );

		// 1つだけ問題を出す
		timeShow = new TimeCount();
		// SHOW and SHOW_WAIT alternate: with orderNum 3, showNum goes 0→1→2→3 across three waits,
		// so the last balloon also gets its full timeStep before SHOW_FINISH.
		step = STEP.SHOW_WAIT;
	}

	// 問題を出してから待つ時間
	private void stepShowWait() {
		// timeShow is restarted each time a balloon is shown, so balloons are spaced by timeStep.
		if( timeShow.Now < timeStep ) {
			return;
		}

		// 規定数表示したら完了、未満なら繰り返し
		step = ++showNum >= orderNum ? STEP.SHOW_FINISH : STEP.SHOW;
	}

	// 問題を出し終えた
	private void stepShowFinish() {

		// 待機状態に戻る
		this.step = STEP.WAIT;

		// 完了通知
		if( this.finishOrder != null ) {
			this.finishOrder();
		}
	}

	// 問題を引っ込める
	private void stepHide() {
		// 引っ込めていない問題がなければ何もしない
		if( this.it_balloon == null ) {
			return;
		}
		// The cursor moves forward before Hide is called, so stepHideFinish can tell whether
		// balloons remain.
		GMOrderBossBalloon balloToAnswer	= this.it_balloon.Value.balloon;
		this.it_balloon			= this.it_balloon.Next;
		balloToAnswer.Hide();
		this.step				= STEP.HIDE_FINISH;
	}

	private void stepHideFinish() {
		// HIDE and HIDE_FINISH alternate, so one balloon is hidden every other frame until the
		// list runs out.
		this.step = this.it_balloon != null ? STEP.HIDE : STEP.ANSWER_WAIT;
	}

	private void stepAnswerWait() {
		// クリア検知
		if (context.isClearHeavyDranker) {

			this.step		= STEP.TURN_CLEAR;
		}
        // Checked after the clear test, so a miss in the same frame overrides a clear.
        if (context.Miss >= 1)
        {
            this.step = STEP.TURN_FAILED;
        }
	}
	public void OnTimeUp()
    {
		// Forces the failure step from whatever step is current.
		step			= STEP.TURN_FAILED;
    }

	public void OnFinish()
    {
		this.step = STEP.DIE;
	}

	private void stepTurnClear() {
		this.step	= STEP.WAIT;

		// 完了通知
		if( this.finishTurn != null ) {
			this.finishTurn( true );
		}
	}

	private void stepTurnFailed() {
		this.step	= STEP.WAIT;

		// 完了通知
		if( this.finishTurn != null ) {
			this.finishTurn( false );
		}
	}

	private void stepDie() {
		// Destroys the whole object, including the balloons parented under it.
		Destroy( gameObject );
    }

	// プレハブをアタッチして初期化
	private GameObject prefabInstantiate( GameObject parent, GameObject prefab ) {
		// The new object is parented under the given object and has its local position, scale and
		// rotation reset, so it sits at the parent's origin.
		var self = Instantiate( prefab ) as GameObject;
		self.transform.SetParent( parent.transform );
		self.transform.localPosition	= Vector3.zero;
		self.transform.localScale		= Vector3.one;
		self.transform.localRotation	= Quaternion.identity;
		return self;
	}

}
