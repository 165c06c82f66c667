/*
 * Mirrors the shared context onto whichever UI elements are assigned: score, distance, level, a
 * level-up banner and the remaining-time slider, all refreshed every frame. The context comes from
 * mainGame's controller in Start, or from Init when the controller spawns this object as the
 * level-up label. A level-select button handler stores the serialized stage index and starts the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMFlappyDataView : MonoBehaviour {

	/// <summary>
	/// アクセスしやすいところに
	/// </summary>
	[SerializeField]
	private GameObject mainGame;
	
	/// <summary>
	/// コンテキスト
	/// </summary>
	private GMFlappyContext context;

    /// <summary>
    /// スコアラベル
    /// </summary>
    [SerializeField]
    private Text scoreLabel;
	
    /// <summary>
    /// マイルラベル
    /// </summary>
    [SerializeField]
    private Text mileLabel;
	
    /// <summary>
    /// レベルラベル
    /// </summary>
    [SerializeField]
    private Text levelLabel;

    /// <summary>
    /// レベルアップラベル
    /// </summary>
    [SerializeField]
    private Text levelUpLabel;

    /// <summary>
    /// タイムのスライダー
    /// </summary>
    [SerializeField]
    private Slider slider;

    /// <summary>
    /// タイマー
    /// </summary>
    private float timer;

    [SerializeField]
    private int StageLevel;

    public void Init(GMFlappyContext context, GMFlappyGameController controller) {
      this.context = context;
    }
    
    private void Start ()
    {
        if(mainGame != null){
            context = mainGame.GetComponent<GMFlappyGameController>().gmContext;
        }
    }
	private void Update ()
    {
        if (scoreLabel != null)
        {
            scoreLabel.text = context.score.ToString();
	    }
	    if (mileLabel != null)
	    {
	        mileLabel.text = context.totalMile.ToString();
	    }
        if (levelLabel != null)
        {
            levelLabel.text = "Lv: " + context.level.ToString();
        }
        // The level-up banner removes its own object once it has been shown for more than two
        // seconds.
        if (levelUpLabel!=null)
        {
            levelUpLabel.text = "LV UP\nLv: " + context.level.ToString();

            timer += Time.deltaTime;
            if (timer > 2.0f)
            {
                Destroy(this.gameObject);
            }
        }
        if(slider != null){
        	// Shows the remaining seconds, counting down from the game timer.
        	slider.value = context.timer;
        }
	}
    public void TapLevelSelectButton()
    {
        // The stage is set first because StepStart applies stageLevel on its first START frame.
        context.SetStageLevel( StageLevel );//自分で判定
        GMFlappyGameController gmController = mainGame.GetComponent<GMFlappyGameController>();
        gmController.SetGameStatus( GMFlappyGameController.GAME_STATUS.START );
    }
}
