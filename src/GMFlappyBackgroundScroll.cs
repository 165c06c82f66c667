/*
 * Scrolls two background images left each frame while the game controller reports PLAY or
 * SPEED_UP, and holds them still while the shared context is paused. Start takes the controller
 * and its context from mainGame, and Update then reads the status and speed from them. bgList
 * keeps the current leftmost image at index 0. Once that image passes the left limit, it jumps
 * behind the other one and the two entries swap.
 */
using UnityEngine;

/// <summary>
/// 背景をスクロールする部品
/// </summary>
public class GMFlappyBackgroundScroll : MonoBehaviour
{
    [SerializeField]
    private GameObject mainGame;

	[SerializeField]
	private GameObject bgChild1;
	
	[SerializeField]
	private GameObject bgChild2;
	
	private GameObject[] bgList;
	
	
    private GMFlappyGameController.GAME_STATUS gameStatus;
	
	private GMFlappyGameController controller;
	private GMFlappyContext context;

	private void Awake()
	{
		bgList = new GameObject[]{
		    bgChild1, bgChild2
		};		
	}
	
	private void Start()
	{
		setRandomBackgroundImage();
		controller = mainGame.GetComponent<GMFlappyGameController>();
		context = controller.gmContext;
	}

    private void Update()
    {
		//一時停止中なら抜ける
		if(context!=null && context.isPause){
			return;
		}
		
        gameStatus = controller.gameStatus;

        switch (gameStatus)
        {
            case GMFlappyGameController.GAME_STATUS.PLAY:
            case GMFlappyGameController.GAME_STATUS.SPEED_UP:
                MoveBGToLeft();
                RepositionBackGround();
                break;
        }
    }

    /// <summary>
    /// 背景を左方向へ動かす
    /// </summary>
    void MoveBGToLeft()
    {
        // The step is baseSpeed units per frame and is not scaled by frame time.
        bgChild1.transform.Translate((Vector2.left * context.baseSpeed));
        bgChild2.transform.Translate((Vector2.left * context.baseSpeed));
    }


    /// <summary>
    /// 背景の配置を再調整
    /// </summary>
    void RepositionBackGround()
    {
		float removePos = 960;
		
		GameObject leftBg = bgList[0];
		float imgWidth = leftBg.GetComponent<RectTransform>().sizeDelta.x;
		float leftBgPos = leftBg.transform.localPosition.x;
		// Example: with a width of 960, a left image at x -961 moves to 959, which is one width to
		// the right of its partner at -1.
		if(leftBgPos < -removePos){
		    GameObject rightBg = bgList[1];
		    leftBg.transform.localPosition = new Vector3(
					leftBg.transform.localPosition.x+imgWidth*2, leftBg.transform.localPosition.y, leftBg.transform.localPosition.z
		    );
		    bgList[1] = leftBg;
		    bgList[0] = rightBg;
		}	
		
    }

    void setRandomBackgroundImage()
    {
    }
}
