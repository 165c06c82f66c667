/*
 * Runs the flappy game as a per-frame state machine. Update dispatches on gameStatus to one step
 * method, and each step moves the player, advances the shared context and chooses the next status.
 * The context is created in Awake from serialized settings and is shared with the background, the
 * data view and the result window. A run goes from SELECT_LEVEL to START after the level button,
 * then through a countdown to PLAY. SPEED_UP and DAMAGED are entered from outside through
 * SetGameStatus and return to PLAY, and a timer at or below zero forces FINISH.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


/// <summary>
/// GMFlappyを実行するプロジェクト
/// </summary>
public class GMFlappyGameController : ReceptionGameBasePanelController, MiniGameStorage.IMiniGameStorage {
    /// <summary>
    /// ゲーム状態
    /// </summary>
    public enum GAME_STATUS
    {
        /// <summary>ゲーム開始前の設定状態。</summary>
        SELECT_LEVEL,
        /// <summary>ゲーム開始状態</summary>
        START,
        /// <summary>ゲームプレイ状態</summary>
        PLAY,
        /// <summary>ダメージを受けた状態</summary>
        DAMAGED,
        /// <summary>スピードアップ状態</summary>
        SPEED_UP,
        /// <summary>ゲーム終了直前</summary>
        FINISH,
        /// <summary>ゲームレベルアップ中間地点表示 </summary>
        STAY
    }

    /// <summary>
    /// カウントダウン等を表示するキャンバス
    /// </summary>
    [SerializeField]
    private Canvas canvas;

    /// <summary>
    /// ゲーム開始直前カウントダウンラベルのプレハブ
    /// </summary>
    [SerializeField]
    private Text countDownTextPref;

    /// <summary>
    /// レベルアップ時に表示するラベルのプレハブ
    /// </summary>
    [SerializeField]
    private Text lvUpTextPref;

    /// <summary>
    /// 取得中を表示するテキスト
    /// </summary>
    [SerializeField]
    private Text temporaryText;

    /// <summary>
    /// 自機プレハブ
    /// </summary>
    [SerializeField]
    public GameObject player;

    /// <summary>
    /// 出現した障害物を格納する親Object
    /// </summary>
    [SerializeField]
    private GameObject obstacleParent;

    /// <summary>
    /// リザルト画面
    /// </summary>
    [SerializeField]
    private GameObject resultParent;

    /// <summary>
    /// 結果表示用ウィンドウのプレハブ
    /// </summary>
    [SerializeField]
    private GameObject resultWindowPref;

    /// <summary>
    /// Hidden on the first START frame so the game view replaces the level choice.
    /// </summary>
    [SerializeField]
    private GameObject levelSelectPanel;

    /// <summary>
    /// プレイヤーへの残像、無敵スキル取得の効果時間
    /// </summary>
    [SerializeField]
    private float invinsibleTimer;

    /// <summary>
    /// [SerializeField]指定してPrefabから初期値を入れるパラメータ
    /// </summary>
    [SerializeField]
    private float gameTimer = 60.0f;
    /// <summary>
    /// Passed to the context in Awake together with gameTimer and invinsiblePlusMile, so changing
    /// these fields after Awake does not reach the context.
    /// </summary>
    [SerializeField]
    private float invinsibleTimeLimit = 5.0f;
    [SerializeField]
    private float invinsiblePlusMile = 10.0f;
    
    /// <summary>
    /// カウントダウンラベル
    /// </summary>
    private Text countDownText;

    /// <summary>
    /// レベルアップラベル
    /// </summary>
    private Text lvUpText;

    /// <summary>
    /// 画面外の位置
    /// </summary>
    public float offScreenPositionX;

    /// <summary>
    /// カウントオブジェクトを動かすタイマー
    /// </summary>
    private float countDownTimer = 4f;

    /// <summary>
    /// プレイヤーが障害物とぶつかって画像が点滅するタイマー
    /// </summary>
    private float damagedTimer;

    /// <summary>
    /// ステージごとの中間地点表示タイマー
    /// </summary>
    private float stayTimer;

    /// <summary>
    /// ゲーム終了ウィンドウが出ているかどうかを表すフラグ
    /// </summary>
    private bool ifResultWindowShow;

    /// <summary>
    /// グラビティスケールの初期値を保存しておく用
    /// </summary>
    private float defaultGravityScale;

    /// <summary>
    /// 直前のゲーム状態
    /// </summary>
    private GAME_STATUS lastStatus;

    /// <summary>
    /// ゲーム状態を取得
    /// </summary>
    public GAME_STATUS gameStatus{get; private set;}

    /// <summary>
    /// 現在のコンテキスト記録用
    /// </summary>
    public GMFlappyContext gmContext;

    /// <summary>
    /// ゲーム状態を設定
    /// </summary>
    public void SetGameStatus(GAME_STATUS gameStatus){
        this.gameStatus = gameStatus;
    }

    protected override void InitGameBase()
    {
        //なんもないよ
    }

    /// <summary>
    /// ポーズ開始時処理
    /// </summary>
    protected override void PauseStart()
    {
        //ゲームをとめる
        gmContext.isPause = true;
        // lastStatus must be taken before the switch to STAY, so that PauseRelease can return to
        // the status that was running.
        lastStatus = gameStatus;
        gameStatus = GAME_STATUS.STAY;
        // Because saving happens after the switch, GetSaveData stores STAY's number as the step.
        MiniGameStorage.DataSave(this);
    }

    /// <summary>
    /// ポーズ終了時処理
    /// </summary>
    protected override void PauseRelease()
    {
        // Values are restored from the save when one exists; after that, the state before the pause resumes.
        if (MiniGameStorage.IsExistTemporarySaveData(this))
        {
            // If loading changes gameStatus, the lines below still put lastStatus back, so play
            // resumes in the status it had before the pause.
            MiniGameStorage.DataLoad(this);
        }
        //ゲーム再開
        gmContext.isPause = false;
        gameStatus = lastStatus;
    }

    /// <summary>
    /// ゲームを辞める押下時処理
    /// </summary>
    protected override void GiveUp() {
        GoResult(gmContext.score, true);
    }

    /// <summary>
    /// 時間延長したくなったら
    /// </summary>
    /// <param name="time"></param>
    protected override void ExtendTime(float time)
    {
        //なんもないよ
    }

    public override void Awake()
    {
        // The context must exist before CheckIfTemporaryDataExist runs, because loading writes
        // into it.
        gmContext = new GMFlappyContext(gameTimer, invinsibleTimer, invinsibleTimeLimit, invinsiblePlusMile);
        // Init keeps the player's gravity, which the end of a hit's recovery puts back.
        Init();
        // Runs after Init so that a found save can replace SELECT_LEVEL with START.
        CheckIfTemporaryDataExist();
    }

    /// <summary>
    /// スタート処理
    /// </summary>
    public override void Start()
    {
    }


    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update ()
    {
        //ゲームを停止中なら抜ける
        if (gmContext != null && gmContext.isPause)
        {
            // While paused no step runs, so the timers, the distance and the STAY wait all stand
            // still.
            return;
        }

        // This is checked before the switch, so any status becomes FINISH. Because the timer stays
        // at zero or below, FINISH is chosen again on every later unpaused frame.
        if (gmContext != null && gmContext.timer <= 0)
        {
            gameStatus = GAME_STATUS.FINISH;
        }

        switch(gameStatus)
        {
            case GAME_STATUS.SELECT_LEVEL:
                StepSelectLevel();
                break;

            case GAME_STATUS.START:
                StepStart();
                break;

            case GAME_STATUS.PLAY:
                StepPlay();
                break;

            case GAME_STATUS.SPEED_UP:
                StepSpeadUp();
                break;

            case GAME_STATUS.DAMAGED:
                StepDamaged();
                break;

            case GAME_STATUS.FINISH:
                StepFinish();
                break;

            case GAME_STATUS.STAY:
                StepStay();
                break;
        }
    }

    /// <summary>
    /// ゲーム開始前の設定状態のステップ
    /// </summary>
    private void StepSelectLevel()
    {
        
    }

    /// <summary>
    /// ゲーム開始状態のステップ
    /// </summary>
    private void StepStart()
    {
        // countDownTimer equals exactly 4 only on the first START frame, because it is reset to 4
        // when the countdown ends. The setup below therefore runs once per START.
        if (countDownTimer == 4)
        {
            //パネル切り替え
            levelSelectPanel.SetActive(false);
            //ステージ設定を調整
            gmContext.SetStageLevelInfo( gmContext.stageLevel );

			//プレイヤーの画像を適当に決める
			setPlayerImageRandom();
           
            //シーンのキャンバスを表示するようになる。同時に、他のシーンのリザルトウィンドウが残らいように表示設定
            canvas.gameObject.SetActive(true);

            ShowCountDownText();
        }

        countDownTimer -= Time.deltaTime;
        // Truncation shows 3, 2, 1 and 0 for about a second each as the timer runs from 4 down to
        // 0.
        countDownText.text = ((int)countDownTimer).ToString();
        if (countDownTimer <= 0f)
        {
            //取得中のテキストを非表示
            temporaryText.gameObject.SetActive(false);

            gameStatus = GAME_STATUS.PLAY;
            // Restoring 4 lets the next START run its setup again.
            countDownTimer = 4;

            // After the Text component is destroyed, countDownText compares equal to null under
            // Unity's equality. PlayDamagedMode relies on that null check to create a fresh label.
            Destroy(countDownText);
        }
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Init()
    {
        gameStatus = GAME_STATUS.SELECT_LEVEL;

        defaultGravityScale = player.GetComponent<Rigidbody2D>().gravityScale;
    }

    /// <summary>
    /// プレイ中状態のステップ
    /// </summary>
    private void StepPlay()
    {
        gmContext.UpdateTimer();
        // Passing frame time makes distance grow by seconds times baseSpeed.
        gmContext.UpdateTotalMile(Time.deltaTime);

        FloatPlayer();
    }

    /// <summary>
    /// スピードアップ
    /// </summary>
    private void StepSpeadUp()
    {
        // Switching back at once makes SPEED_UP last a single frame. That frame counts double
        // distance and raises speed by one step.
        gameStatus = GAME_STATUS.PLAY;

        gmContext.UpdateTimer();
        gmContext.UpdateTotalMile(Time.deltaTime*2f);

        FloatPlayer();

        gmContext.UpSpeed();
    }

    /// <summary>
    /// ダメージを受けた時のステップ
    /// </summary>
    private void StepDamaged()
    {
        // The game timer keeps running while the player recovers from a hit.
        gmContext.UpdateTimer();

        DestroyAppearedObstacles();
        PlayDamagedMode();
    }

    /// <summary>
    /// ゲーム終了直前処理
    /// </summary>
    private void StepFinish()
    {
        // Clears the temporary save so that a finished run is not resumed.
        MiniGameStorage.DataReset(this);

        GoResult(gmContext.score, false);
        
        DestroyAppearedObstacles();
    }

    /// <summary>
    /// 中間地点表示中のステップ
    /// </summary>
    private void StepStay()
    {
        //初回のみ
        if (stayTimer == 0)
        {
            // stayTimer is 0 only on the first STAY frame because it is reset when the wait ends,
            // so obstacles are cleared once per stay.
            DestroyAppearedObstacles();
        }

        stayTimer += Time.deltaTime;
        if (stayTimer > 2f)
        {
            // Only the reference is dropped here; the label removes itself through its data view's
            // two-second timer.
            lvUpText = null;
            gameStatus = GAME_STATUS.PLAY;
            stayTimer = 0f;
        }
    }

    /// <summary>
    /// プレイヤーが飛ぶ（上昇処理）
    /// </summary>
    private void FloatPlayer()
    {
        //PCでのAキー押下時、スマフォでのタッチ押下時
        if (Input.GetKey(KeyCode.A) || Input.touchCount == 1 )
        {
            // Force is added on every frame the key or a single touch is held, and two or more
            // touches do not lift the player. The direction is this object's up axis, not the
            // player's.
            const float FLOAT_POWER = 100f;
            player.GetComponent<Rigidbody2D>().AddForce(transform.up * FLOAT_POWER);
        }
    }

    /// <summary>
    /// 出現した障害物をすべて削除
    /// </summary>
    private void DestroyAppearedObstacles()
    {
        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // parent's transform does not disturb the loop.
        foreach (Transform child in obstacleParent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// ダメージを受けた時のステップ
    /// </summary>
    private void PlayDamagedMode()
    {
        // Zero gravity holds the player still for the whole recovery.
        if (player.GetComponent<Rigidbody2D>().gravityScale != 0)
        {
            player.GetComponent<Rigidbody2D>().gravityScale = 0;
        }

        damagedTimer += Time.deltaTime;

        if (damagedTimer > 2f)
        {
            // After two seconds the player is put back at local height 0.
            player.transform.localPosition = new Vector3(player.transform.localPosition.x, 0f, player.transform.localPosition.z);

            //カウントダウンラベルを表示
            if (countDownText == null)
            {
                ShowCountDownText();
            }

            // Example: at 2.5 seconds the count is 3, then it shows 2 and 1, and 0 from 5 seconds.
            // From 6 seconds it is negative and shows START, and after 7 seconds play resumes.
            int count = 5 - (int)damagedTimer;

            countDownText.text = count.ToString();

            if (count < 0)
            {
                countDownText.text = "START";
            }

            if (damagedTimer > 7)
            {
                gameStatus = GAME_STATUS.PLAY;
                // Restores the gravity that was saved in Init or when a save was loaded.
                player.GetComponent<Rigidbody2D>().gravityScale = defaultGravityScale;

                Destroy(countDownText);

                // Reset so that the next hit starts its recovery from zero.
                damagedTimer = 0f;
            }

        }
    }

    /// <summary>
    /// カウントダウンをインスタンス化して、表示サイズや親を指定
    /// </summary>
    private void ShowCountDownText()
    {
        countDownText = Instantiate(countDownTextPref) as Text;
        // Setting parent keeps the world transform, so the local position and scale are reset
        // right after to centre the label on the canvas at normal size.
        countDownText.transform.parent = canvas.transform;
        countDownText.transform.localPosition = new Vector3(0f, 0f, 0f);
        countDownText.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// レベルアップ時のテキスト表示
    /// </summary>
    public void ShowLvUpText()
    {
        lvUpText = Instantiate(lvUpTextPref) as Text;

        // The level-up prefab carries a GMFlappyDataView, and Init hands it the context directly.
        GMFlappyDataView parent = lvUpText.GetComponent<GMFlappyDataView>();//DataViewはContextとController両方使ってる。
        parent.Init(gmContext, this);

        lvUpText.transform.parent = resultParent.transform;
        lvUpText.transform.localPosition = Vector3.zero;
        lvUpText.transform.localScale = new Vector3(1f, 1f, 1f);

        DestroyAppearedObstacles();
    }

    /// <summary>
    /// 無敵化
    /// </summary>
    public void MakeGameStatusInvinsible()
    {
        //無敵SoundをPlayする
        GetComponent<GMFlappySoundMgr>().PlayInvinsibleSound();

        //Speedを上げる
        gmContext.UpSpeed();
    }

    /// <summary>
    /// ゲーム結果表示用ウィンドウ生成、表示
    /// </summary>
    public void showResultWindow()
    {
        // This flag is only ever set in this class, never cleared, so each controller creates one
        // window.
        if (!ifResultWindowShow)
        {
            GameObject obj = (GameObject)Instantiate(resultWindowPref);
            obj.GetComponent<GMFlappyResultWindow>().context = gmContext;
            obj.transform.parent = resultParent.transform;
            obj.transform.localPosition = new Vector3(0f, 0f, 0f);
            obj.transform.localScale = new Vector3(1f,1f,1f);

            //ウィンドウ表示演出
            iTween.ScaleFrom(obj, iTween.Hash("x", 0f, "y", 0f, "isLocal", true));

            ifResultWindowShow = true;
        }
    }


    /// <summary>
    /// プレイ開始時のrandomセット
    /// </summary>
    public void setPlayerImageRandom(){
        // The int overload of Random.Range excludes the maximum, so the index runs from 0 to 4 for
        // five names.
        int playerIndex = UnityEngine.Random.Range(0,gmContext.playerSpriteNameArray.Length);
        player.GetComponent<SpriteAtlasUV>().spriteName = gmContext.playerSpriteNameArray[playerIndex];
    }

    /// <summary>
    /// メインパネルID取得
    /// </summary>
    /// <returns></returns>
    DEFINE_APP.PANEL_ID MiniGameStorage.IMiniGameStorage.GetMainPanelId()
    {
        return DEFINE_APP.PANEL_ID.MINIGAME_GM_FLAPPY_MAIN;
    }

    /// <summary>
    /// 保存データ作成を通知する
    /// </summary>
    /// <returns></returns>
    AppData MiniGameStorage.IMiniGameStorage.GetSaveData()
    {
        return gmContext.CreateSaveData((int)gameStatus);
    }

    /// <summary>
    /// テンポラリデータの受け渡し通知
    /// </summary>
    /// <returns></returns>
    bool MiniGameStorage.IMiniGameStorage.SetTemporaryData(AppData loadData)
    {
        int ret = gmContext.RestoreGame(loadData);
        if (ret < 0)
        {
            return false;
        }

        // RestoreGame returns 1 on success, which casts to START, so a loaded game always goes
        // through the countdown.
        gameStatus = (GMFlappyGameController.GAME_STATUS)ret;

        return true;
    }

    /// <summary>
    /// データ取得とポップアップ表示
    /// </summary>
    /// <returns></returns>
    public override bool CheckIfTemporaryDataExist() {
        if (MiniGameStorage.IsExistTemporarySaveData(this)) {

            Debug.Log("データあるよ");

            //取得中のテキスト
            temporaryText.gameObject.SetActive(true);

            // START makes the following frames run StepStart, and the end of its countdown hides
            // temporaryText again.
            gameStatus = GAME_STATUS.START;
            defaultGravityScale = player.GetComponent<Rigidbody2D>().gravityScale;

            MiniGameStorage.DataLoad(this);

            return true;
        }
        Debug.Log("データないよ");
        return false;
    }
}
