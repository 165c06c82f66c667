/*
 * Runs one customer's visit as a per-frame step machine on a private TimeCount. STARTUP registers
 * an order with the shared GMOrderContext, DELAY waits timeDelay, and VISIT waits timeFadeIn and
 * then calls the visit listener. The customer then idles in ORDER_WAIT until ShowOrder moves it
 * on. The order step shows a balloon under objPoint that is created once and reused, and tells the
 * context the order is showing. OrderSuccess, SetAnger and Leave are outside entry points that
 * show answer balloons or schedule removal. Removal takes the customer out of the context's list,
 * deactivates it and resets it to STARTUP.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMOrderCustomer : GMOrderUsePrefab {
	public delegate void OnFinishVisit();

	private enum STEP {
		STARTUP,
		DELAY,
		VISIT,
		ORDER_WAIT,
		ORDER,
		WAIT,
		SATISFACTION,// 満足.
		ANGER,// 怒る.
		LEAVE,// 席を立つ.
	}

	[SerializeField]
	private GameObject objFrame;
	[SerializeField]
	private GameObject objPoint;
	[SerializeField]
	private GameObject prefabBalloon;

	/// <summary>
	/// Milliseconds to wait before the visit starts; Reset sets it back to 0.
	/// </summary>
	private int timeDelay;
	private GMOrderBalloon balloon;
	private OnFinishVisit callback;

	private STEP step;
	private GMOrderContext context;
	/// <summary>
	/// Id returned by context.createOrder during startup; it is handed to the balloon so the
	/// balloon shows this order.
	/// </summary>
	private int orderId;

	[SerializeField]
	private int timeFadeIn	= 500;
	[SerializeField]
	private int timeWaitMax	= 10000;

	private TimeCount tCount = new TimeCount();

	public void SetContext( GMOrderContext context ){
		this.step	= STEP.STARTUP;
		this.objPoint.SetActive( false );
		this.context= context;
	}

	public void SetDelay( int tDelay ){
		this.timeDelay	= tDelay;
	}

	public void SetListener( OnFinishVisit callback ){
		this.callback	= callback;
	}

	public void ShowOrder() {
		this.step		= STEP.ORDER;
	}

	public void OrderSuccess() {
		showBalloon( true, true );
		this.step		= STEP.SATISFACTION;
		this.tCount.Reset();
	}


	void Start () {
		this.step = STEP.STARTUP;
		this.tCount.Reset();
	}

	void Update () {

		// The context must be set before the first Update. Pause only skips stepping here; the
		// timers are held through Pause and Resume.
		if( context.controller.isInPause ) {
			return;
		}

		switch( this.step ) {
		case STEP.STARTUP:
			this.stepStartup();
			break;

		case STEP.DELAY:
			this.stepDelay();
			break;

		case STEP.VISIT:
			this.stepVisit();
			break;

		// Nothing runs here; only ShowOrder, OrderSuccess, SetAnger or Leave move the customer on.
		case STEP.ORDER_WAIT:
			break;
		case STEP.ORDER:
			this.stepOrder();
			break;
		case STEP.WAIT:
			this.stepWait();
			break;
		case STEP.SATISFACTION:
			this.stepSatisfaction();
			break;
		case STEP.ANGER:
			this.stepAnger();
			break;
		case STEP.LEAVE:
			this.stepLeave();
			break;
		}

	}

	private void stepStartup() {
		this.step			= STEP.DELAY;
		this.orderId		= context.createOrder( this );
		this.tCount.Reset();
	}

	private void stepDelay() {
		int time	= this.tCount.Now;
		if( time >= this.timeDelay ) {
			this.step		= STEP.VISIT;
			this.tCount.Reset();
		}
	}
	private void stepVisit() {
		int time	= this.tCount.Now;
		// No timer reset here, because ORDER_WAIT does not read the timer and stepOrder resets it.
		if( time >= this.timeFadeIn ) {

			this.step		= STEP.ORDER_WAIT;
			if( callback != null ) {
				this.callback();
			}
		}
	}

	private void stepOrder() {
		// Runs for a single frame: it shows the balloon, restarts the timer and moves to WAIT.
		showBalloon();

		// キャラクターが出て来てるときはボタン有効
		context.SetShowOrder();

		this.tCount.Reset();
		this.step		= STEP.WAIT;
	}

	private void showBalloon(bool is_answer=false, bool is_success=false ) {

        // The frame stays hidden while a balloon is up; OnFinishBalloon shows it again.
        this.objFrame.SetActive(false);

		if( this.objPoint == null || this.prefabBalloon == null ) {
			return;
		}

		// 吹き出し用ポイントの子を非表示
		foreach( Transform obj in this.objPoint.transform ) {
			obj.gameObject.SetActive( false );
		}
		
		// The balloon is created on the first call and reused afterwards; its context and listener
		// are rebound on every call.
		if( this.balloon == null ) {
			// 吹き出しオブジェクトを生成
			GameObject originBlalloon	= this.prefabInstantiate( this.objPoint, this.prefabBalloon );
			this.balloon	= originBlalloon.GetComponent<GMOrderBalloon>();
		}
		this.balloon.gameObject.SetActive( true );
		// 表示
		this.objPoint.SetActive( true );
		// 吹き出し初期化
		this.balloon.SetContext( context, orderId );
		// 完了通知リスナー登録
		this.balloon.SetListener( this.OnFinishBalloon );
		// 回答表示モード
		if( is_answer ) {
			// 成功時は吹出し固定
			if( is_success ) {
				// 一定時間で消えないよう吹出し固定
				this.balloon.SetParmanent( true );
				// コンボ
				if( context.Combo > 0 ) {
					// Combo shows Combo+1, and the score bonus is cfComboAdd × Combo cast to int:
					// with Combo 2 and cfComboAdd 50 it shows combo 3 and 100 points.
					this.balloon.SetCombo( true, context.Combo+1 );
					this.balloon.SetScore( true, (int)(context.cfComboAdd * context.Combo) );
				}
				
			}
			// 失敗時
			else {
				
				this.balloon.SetAnger( true );
			}
		}
	}

	// 吹き出し動作完了
	public void OnFinishBalloon() {

        objFrame.SetActive(true);
        
		// 抜けにしているところに戻る
		context.SetStandBy();
    }

	private void stepWait() {
		int time	= this.tCount.Now;
		if( time >= this.timeWaitMax ) {
			// 制限時間オーバー
		}
	}

	private void stepSatisfaction() {


	}

	private void stepAnger() {
		int time	= this.tCount.Now;
		// The angry balloon stays for 1000 ms of tCount before the customer is removed.
		if( time >= 1000 ) {
			this.ToDie();
		}
	}

	private void stepLeave() {
		ToDie();
	}

	// お客の状態を変える事ができるのはバルーン終了時かドリンク完成時が理想
	public void SetAnger() {
		showBalloon( true );
		this.tCount.Reset();
		this.step	= STEP.ANGER;
	}
	public void Leave() {
		this.tCount.Reset();
		this.step	= STEP.LEAVE;
	}
	public void Reset() {
		// Destroys every child under objPoint, which includes a spawned balloon.
		foreach( Transform child in this.objPoint.transform ) {
			Destroy( child.gameObject );
		}
		this.timeDelay	= 0;

		this.step	= STEP.STARTUP;
		this.tCount.Reset();
	}

	// 消滅
	private void ToDie() {
		// The customer leaves the context list first, is then hidden, and finally returns to
		// STARTUP so it can be reused.
		context.listCustomer.Remove( this );
		gameObject.SetActive( false );
		Reset();
	}

	public void Pause() {
		// The balloon exists only after the first showBalloon, which is why it is null-checked.
		if( this.tCount != null )this.tCount.Pause();
		if( this.balloon != null )this.balloon.Pause();
	}

	public void Resume() {
		if( this.tCount != null )this.tCount.Resume();
		if( this.balloon != null )this.balloon.Resume();
	}
}
