/*
 * Drives the countdown, score, distance and time bar from the shared context, and ends the game
 * when the bar runs out. stepCountdown runs every frame until the countdown finishes, then it
 * calls StartCallBack on the main panel once.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 画像やテキストの敷板処理。公開するような処理はここに宣言して入れる
 * */
public class GMRunnerUIMgr : MonoBehaviour
{
    [SerializeField]
    private Text score;
    [SerializeField]
    private Text distance;
    [SerializeField]
    private Text countText;
    [SerializeField]
    private Image time;
    [SerializeField]
    private MeshRenderer floorPanel;
    [SerializeField]
    private MeshRenderer wallPanel;

    public GMRunnerContext context { private get; set; }

    private bool isStart;

    private float timeleft = 1.0f;

    void Update()
    {
        if (context == null) return;
        if (context.gameStatus.isStop) return;

        if (!isStart) stepCountdown();

        // Texts are rewritten only when the value changed. int.Parse needs both texts to hold
        // whole numbers from the start.
        this.score.text = int.Parse(this.score.text) != context.gameStatus.score ? context.gameStatus.score.ToString() : this.score.text;
        this.distance.text = int.Parse(this.distance.text) != (int)context.gameStatus.distance ? ((int)context.gameStatus.distance).ToString() : this.distance.text;

        timeleft -= Time.deltaTime;
        if (timeleft <= 0.0f)
        {
            timeleft = 1.0f;
            // The bar loses 0.008 per second of unpaused play, so a full bar of 1 lasts about 125
            // seconds, countdown included.
            time.fillAmount -= 0.008f;
        }


        if(time.fillAmount <= 0.0005f)
        {
            context.main.GameEnd();

        }
    }

    private void stepCountdown()
    {
        int nowTime = context.time.Now;
        int timeText = nowTime / 1000;
        // When Now / 1000 gives 0, 1 or 2, the text reads 3, 2, 1, and at 3 it shows START!!. From
        // 4 on, the text hides, the timer resets and the game starts.
        string textString = (3 - timeText).ToString();

        if (timeText == 3)
        {
            textString = "START!!";
        }
        else if (timeText >= (3 + 1))
        {
            this.countText.gameObject.SetActive(false);
            context.time.Reset();
            context.main.StartCallBack();
            isStart = true;
        }

        this.countText.text = textString;
    }

    //============パネルイメージ系

    public void SetFloorImage(Texture image)
    {
        this.floorPanel.material.mainTexture = image;
    }
    public void SetWallImage(Texture image)
    {
        this.wallPanel.material.mainTexture = image;
    }

}
