/*
 * Drives one solitaire game through a state machine in Update. In TUTORIAL the start window
 * appears, and its buttons call GameStart to store the difficulty, spawn that layout and switch to
 * SETTING. In SETTING the card manager lays all cards and calls EndSetup, which switches to PLAY.
 * In PLAY each frame checks for a cleared field, counts down the idle hint, starts the UI timer
 * once and checks whether any move is left. Either ending leads once to the bonus stage if a
 * treasure chest was opened, and otherwise to the score result. Four flags pause the state
 * machine, and mainContext is shared with the UI manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMSolitaireMainPanel : MiniGameBasePanelController {
	[SerializeField]
	private List<GameObject> difficultyPositionList = new List<GameObject>{};
	[SerializeField]
	private List<GameObject> treasureChestParentList;
	/// <summary>
	/// Seconds left before the hint; Start calls TouchTimeCheck, which overwrites the inspector
	/// value with 10.
	/// </summary>
	[SerializeField]
	private float touchTime = 10.0f;
	[SerializeField]
	private GameObject trampPrefabInstance;
	[SerializeField]
	private GameObject WaitDeckPos;		//山
	[SerializeField]
	private GameObject OpneDeckPos;	//捲れたデック位置
	[SerializeField]
	private GameObject startWindowPrefab;
	[SerializeField]
	private GameObject windowCreatePosition;
	[SerializeField]
	private GameObject trumpParentPos;
	[SerializeField]
	private GameObject bonusStagePrefab;
	[SerializeField]
	private GMSolitaireAudio gameAudio;
	[SerializeField]
	private GMSolitaireUIMgr uiMgr;		//UI管理

	private GameObject startWindow;			//スタートウィンドウ用変数	
	private GameObject difficultyPosition;	//難易度に依存するオブジェクト座標
	private GMSolitaireCardMgr cardMgr = new GMSolitaireCardMgr();

	private bool isGameEnd;			//ゲームの終了フラグ(勝敗問わず
	private bool isTouchTime;		//trueの間は無操作時間を計測し、10秒経ったら今置けるカードを点滅してユーザーに教える
	private bool isSetting;			//カード配置を始めたらtrue、終わったらfalseになる
	private bool isPlayStartModal;	//ゲーム開始時のモーダルを出してる間はUpdateを動かさないフラグ
	private bool isTreasureAnimation;
	private const float RAY_RADIUS = 0.5f;	//場の探索域
	private MainStatus mainStatus;
	private GMSolitaireConstant.GameDifficulty difficulty;
	GMSolitaireMainContext mainContext = new GMSolitaireMainContext();
	/// <summary>
	/// Not assigned in this class, so Awake passes its default, MAIN, into the context.
	/// </summary>
	private GMSolitaireConstant.Game gameStatus;

	private enum MainStatus
	{
		TUTORIAL,
		SETTING,
		PLAY,
		GAME_END,
	}

	public bool SetIsTreasureAnimation{
		set { isTreasureAnimation = value;}
	}

	/// <summary>
	///  カードコントローラーを返す
	/// </summary>
	/// <value>The get card mgr.</value>
	public GMSolitaireCardMgr GetCardMgr{
		get { return cardMgr;}
	}

	/// <summary>
	///  closeのカードデッキ置き場を返す
	/// </summary>
	/// <value>The get closed deck cade position.</value>
	public GameObject GetClosedDeckCadePosition{
		get { return WaitDeckPos;}
	}

	/// <summary>
	///  openのカードデッキ置き場を返す
	/// </summary>
	/// <value>The get open deck card position.</value>
	public GameObject GetOpenDeckCardPosition{
		get { return OpneDeckPos;}
	}

	/// <summary>
	///　ゲームが終了しているかを返す
	/// </summary>
	/// <value><c>true</c> if is game end; otherwise, <c>false</c>.</value>
	public bool IsGameEnd{
		get { return isGameEnd;}
	}

	/// <summary>
	/// Gets the main context.　このContextが外部から操作出来ないように
	/// コンテキストクラスの中で処理を記載する
	/// </summary>
	/// <value>The context.</value>
	public GMSolitaireMainContext getMainContext{
		get {return mainContext;}
	}

	/// <summary>
	/// 一時停止開始.
	/// </summary>
	protected override void PauseStart(){
		mainContext.SetPauseFlg( true );
	}

	/// <summary>
	/// 一時停止解除.
	/// </summary>
	protected override void PauseRelease(){
		mainContext.SetPauseFlg( false );
	}
	
	/// <summary>
	/// ギブアップ.
	/// </summary>
	protected override void GiveUp(){
		// Stops all iTween animations before leaving for the result with the current score.
		iTween.Stop();
		base.GoResult(null, null, mainContext.Score);
	}

	public override void Awake(){
		base.Awake();
		//宝箱がどのゲームスタイルから行くのか判定してる
		foreach(GameObject obj in treasureChestParentList){
			mainContext.SetTreasureChestParentObject = obj;
		}

		//BGMを流す
		mainContext.GameAudio = gameAudio;
		gameAudio.BGMPlay(GMSolitaireConstant.Game.MAIN);
		mainContext.GameStatus = gameStatus;

		// The context and the UI manager are linked before any phase runs.
		mainContext.Main = gameObject.GetComponent<GMSolitaireMainPanel>();
		uiMgr.MainContext = mainContext;
	}

	public override void Start(){
		TouchTimeCheck();
	}

	void Update () {
		// Any of these flags stops the state machine for this frame, so StartPhase and SetupPhase
		// do not repeat while their flag is raised.
		if (isGameEnd || isSetting || isPlayStartModal || isTreasureAnimation) {
			return;
		}

		switch (mainStatus) {
			case MainStatus.TUTORIAL://初期処理
				// Runs once, since isPlayStartModal stays true until a start button calls
				// GameStart.
				StartPhase();
				break;
			case MainStatus.SETTING://初期反映処理
				// isSetting is raised for this call, and AllCardSetUp lowers it again through
				// EndSetup before returning.
				SetupPhase();
				break;
			case MainStatus.PLAY://プレイ中
				//場のカードが無くなったらゲーム終了
				if(cardMgr.GetSTFieldInstance.FiieldCardCheck(OpneDeckPos)){
					GameEnd();
				}

				//何も処理しない状態で10秒経ったらタッチガイド発生
				if(isTouchTime){
					TouchTime();
				}

				//タイムスタートフラグがスタートだったらゲームスタート
				if(!uiMgr.IsTimeStart){
					uiMgr.IsTimeStart = true;
					uiMgr.MainGameTime();
				}

				//山とめくられてる所に無かったらゲーム終了
				GameEndCheck();
				break;
		}
	}

	/// <summary>
	/// スタートモーダルを開始する
	/// </summary>
	private void StartPhase(){
		isPlayStartModal = true;

		startWindow = Object.Instantiate( startWindowPrefab ) as GameObject;
		foreach(Transform child in  startWindow.transform){
			// Every child of the start window needs both components; identifier is declared inside
			// the loop, so each button's callback keeps its own.
			ButtonComponent btn = child.GetComponent<ButtonComponent>();
			GMIdentifier identifier = child.GetComponent<GMIdentifier>();
			
			btn.BtnInit(identifier, (object a) =>{ GameStart(identifier); }, ButtonComponent.Trigger.OnClick);
		}
		// Parented under windowCreatePosition with scale and position reset, so the prefab's own
		// transform values do not apply.
		startWindow.transform.parent = windowCreatePosition.transform;
		startWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		startWindow.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	///  配置カードを使用して初期にカードを並べる処理
	/// </summary>
	private void SetupPhase() {
		isSetting = true;
		// Refers to this same object and is passed so the manager can call back EndSetup.
		GMSolitaireMainPanel pointer = gameObject.GetComponent<GMSolitaireMainPanel>();
		cardMgr.AllCardSetUp(pointer, trampPrefabInstance, mainContext, difficultyPosition.GetComponent<GMSolitaireCardPositionData>().GetPosList);
	}

	/// <summary>
	///  初期配置終了後
	/// </summary>
	public void EndSetup() {
		isSetting = false;
		mainStatus = MainStatus.PLAY;
	}

	public void GameEndCheck(){
		if(isTreasureAnimation || isGameEnd){
			return;
		}
		// No move is left when the closed pile is empty and no face-up field card fits the open
		// pile's top card. Example: with the closed pile empty, a top card of 7 and shown cards 3
		// and Q, the list is empty and the game ends.
		if (WaitDeckPos.transform.childCount == 0 &&
				    cardMgr.ChoiceOnACard(GetOpenDeckCardPosition, cardMgr.GetSTFieldInstance.GetShownCards()).Count == 0) {
			isGameEnd = true;
			uiMgr.IsTimeStart = false;
			cardMgr.GetSTFieldInstance.AllOpen();
			// The bonus stage runs at most once, since IsBonusStagePlay is set before it starts.
			if(mainContext.IsTreasureChestOpen && !mainContext.IsBonusStagePlay){
				uiMgr.IsRestoreTime = true;
				mainContext.IsBonusStagePlay = true;
				// The main layout is removed first; BinusStargeSetup replaces difficultyPosition
				// with the bonus prefab.
				Destroy(difficultyPosition);
				BinusStargeSetup();
			}else{
				AppMgrs.scene.Next(new MiniGameScoreResultPanelDisplayOption(mainContext.Score));
			}
		}
	}

	/// <summary>
	///  タッチしていない状態が何秒続いたかを感知
	/// </summary>
	public void TouchTimeCheck(){
		isTouchTime = true;
		// Re-arms the 10-second countdown and stops the blinking on every card that is playable
		// now.
		touchTime = 10.0f;
		foreach ( GameObject i in cardMgr.ChoiceOnACard(GetOpenDeckCardPosition,cardMgr.GetSTFieldInstance.GetShownCards(), null)) {
			i.GetComponent<GMSolitaireTrump>().GetTargetObject.GetComponent<GMSolitaireTargetAction>().StopAction();
		}
	}

	/// <summary>
	///  タッチしてない状態が10秒続いたかどうかの処理がここに書かれてます
	/// </summary>
	public void TouchTime(){
		// Counts down each frame. At 0 it stops counting and starts the blink on every playable
		// card, and it stays stopped until TouchTimeCheck re-arms it.
		touchTime -= Time.deltaTime;

		if(touchTime <= 0){
			isTouchTime = false;
			touchTime = 10.0f;
			foreach ( GameObject i in cardMgr.ChoiceOnACard(GetOpenDeckCardPosition,cardMgr.GetSTFieldInstance.GetShownCards(), null)) {
				i.GetComponent<GMSolitaireTrump>().GetTargetObject.GetComponent<GMSolitaireTargetAction>().StartAction();
			}
		}
	}


	/// <summary>
	/// Ends the same way as GameEndCheck but first stops the hint blink on playable cards; it does
	/// nothing while the treasure animation runs.
	/// </summary>
	public void GameEnd(){
		if(isTreasureAnimation){
			return;
		}
		isGameEnd = true;
		uiMgr.IsTimeStart = false;
		foreach ( GameObject i in cardMgr.ChoiceOnACard(GetOpenDeckCardPosition,cardMgr.GetSTFieldInstance.GetShownCards(), null)) {
			i.GetComponent<GMSolitaireTrump>().GetTargetObject.GetComponent<GMSolitaireTargetAction>().StopAction();
		}
		cardMgr.GetSTFieldInstance.AllOpen();
		// An opened chest leads to one bonus stage; otherwise the game goes to the result screen.
		if(mainContext.IsTreasureChestOpen){
			if(!mainContext.IsBonusStagePlay){
				uiMgr.IsRestoreTime = true;
				mainContext.IsBonusStagePlay = true;
				Destroy(difficultyPosition);
				BinusStargeSetup();
			}else{
				AppMgrs.scene.Next(new MiniGameScoreResultPanelDisplayOption(mainContext.Score));
			}
		}else{
			AppMgrs.scene.Next(new MiniGameScoreResultPanelDisplayOption(mainContext.Score));
		}
	}

	/// <summary>
	/// Switches to the bonus stage: the bonus prefab replaces the layout, and the closed pile is
	/// destroyed. The top open card carries over face up, and GMSolitaireBonus takes over with it.
	/// </summary>
	private void BinusStargeSetup(){
		//ステータスをボーナスステージに変更する
		mainContext.GameStatus = GMSolitaireConstant.Game.BONUS;

		//ボーナスステージに持ち越すオープンデッキのカード
		GameObject currentObj = null;

		//ボーナスステージの難易度とレイアウト生成座標オブジェクトプレハブ生成してステージ生成
		difficultyPosition = Object.Instantiate(bonusStagePrefab) as GameObject;
		difficultyPosition.transform.parent = trumpParentPos.transform;
		difficultyPosition.transform.localPosition = Vector3.zero;
		difficultyPosition.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// オープンデッキの最後のカードを取得する
		if(OpneDeckPos.transform.childCount > 0 ){
			// Leaves currentObj on the last child, the top of the open pile; the face-up step
			// below needs that card to exist.
			foreach (Transform t in OpneDeckPos.transform)
			{
				currentObj = t.gameObject;
			}
		}

		// Destroy takes effect at the end of the frame, so the children can still be iterated
		// while marked.
		foreach (Transform t in WaitDeckPos.transform) {
			Destroy(t.gameObject);
		}

		// オープンデッキにおかれていたカードを表にする
		if(!currentObj.GetComponent<GMSolitaireTrump>().GetCard.GetGMSTPlayingCardsInstance.isBothSides){
			currentObj.GetComponent<GMSolitaireTrump>().GetCard.GetGMSTPlayingCardsInstance.isBothSides = true;
			// setUp refreshes the card after its face changes.
			currentObj.GetComponent<GMSolitaireTrump>().setUp();
		}

		// ボーナスステージ生成スクリプトにメインスクリプトを格納
		uiMgr.setGameBonus = difficultyPosition.GetComponent<GMSolitaireBonus>();
		difficultyPosition.GetComponent<GMSolitaireBonus>().BonusStageStart(currentObj, gameObject.GetComponent<GMSolitaireMainPanel>(), trampPrefabInstance, uiMgr);
		gameAudio.BGMPlay(GMSolitaireConstant.Game.BONUS);
	}

	/// <summary>
	///  スタートボタン押下処理
	///  選んだ難易度によってゲ処理を分ける
	/// </summary>
	public void GameStart(GMIdentifier identifier) {
		//スタートモーダル死滅
		Destroy(startWindow);

		//選択された難易度と格納
		difficulty = (GMSolitaireConstant.GameDifficulty)identifier.ID;

		//必要な情報を格納したクラス
		mainContext.getDifficultyData.difficulty = difficulty;

		//選択されたプレハブと依存オブジェクト生成
		difficultyPosition = Object.Instantiate(difficultyPositionList[(int)difficulty]) as GameObject;
		difficultyPosition.transform.parent = trumpParentPos.transform;
		difficultyPosition.transform.localPosition = Vector3.zero;
		difficultyPosition.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		//ステータスをランダム設定に変更
		mainStatus = MainStatus.SETTING;

		//モーダルフラグfalseに変更
		isPlayStartModal = false;
	}

	/// <summary>
	///  なんかあるかもしれないから初期化でも書いておこう
	/// </summary>
	public override void OnDestroy(){
		// Teardown: empties the card lists, drops inspector references and stops iTween
		// animations.
		cardMgr.ClearAllCardsInfo();
		trampPrefabInstance = null;
		WaitDeckPos = null;
		OpneDeckPos = null;
		startWindowPrefab = null;
		windowCreatePosition = null;
		iTween.Stop() ;	
	}
}
