/*
 * Keeps the score and turn texts in step with the shared context and runs the time bar and the
 * bonus-game start sequence. The bar drains by mainTime once a second through a self-rescheduling
 * Invoke until it empties and ends the game. While IsRestoreTime is set, it refills by 0.01 per
 * frame. The bonus start shows 3, 2, 1 and "Start!!" one second apart, then sets the drain rate
 * from mainTimeList and starts the bonus controller, which must be assigned through setGameBonus
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GMSolitaireUIMgr : GMSolitaireMonoBehaviourBase
{
    [SerializeField]
    Text score;     // スコア
    [SerializeField]
    Text run;       // 走破盤数
    [SerializeField]
    GameObject bonusGameStartTextPrefab;
    [SerializeField]
    GameObject bonusGameStartTextPrefabPos;
    [SerializeField]
    GameObject ChargeTextPrefab;
    [SerializeField]
    Image mainTimeBar;

    private GameObject bonusGameStarttext;
    private GameObject chargeTextInstance;

    private GMSolitaireMainContext context;
    private bool isTimeStart = false;
    private bool isRestoreTime = false;
    private GMSolitaireBonus gameBonus;
    [SerializeField]
    private float[] mainTimeList = new float[]{ 0.025f, 0.05f, 0.033f, 0.025f };
    /// <summary>
    /// Default drain per second until BonusGameTimeSetup replaces it: about 182 seconds from full
    /// (1 / 0.0055).
    /// </summary>
    private float mainTime = 0.0055f;
    private float startTime = 3;

    public bool IsRestoreTime
    {
        set { isRestoreTime = value; }
    }
    public GMSolitaireBonus setGameBonus { set { gameBonus = value; } }
    public GMSolitaireMainContext MainContext
    {
        set { context = value; }
    }
    public bool IsTimeStart { get { return isTimeStart; } set { isTimeStart = value; } }

    private void Start()
    {
    }

    private void Update()
    {
        if (isRestoreTime == true)
        {
            // Refilling at 0.01 per frame takes 100 frames from empty, and runs even before a
            // context is assigned; finishing also stops the drain.
            mainTimeBar.fillAmount += 0.01f;
            if (mainTimeBar.fillAmount >= 1)
            {
                isRestoreTime = false;
                isTimeStart = false;
            }
        }
        if (context == null)
        {
            return;
        }

        // スコアの表示
        score.text = (int.Parse(score.text) != context.Score) ? context.Score.ToString() : context.Score.ToString();
        // 走破盤数
        run.text = (int.Parse(run.text) != context.NumberOfTurns) ? context.NumberOfTurns.ToString() : run.text;
    }
    public void Reset()
    {
        iTween.Stop();
        SceneManager.LoadScene("BattleScene");
    }
    public void Bouns()
    {
        context.IsTreasureChestOpen = true;
        context.Main.GameEnd();
    }
    public void MainGameTime()
    {
        if (isTimeStart == true)
        {
            float time = mainTimeBar.fillAmount;
            // Image clamps fillAmount to 0 to 1, so the game ends on the tick after the bar
            // reaches 0.
            if (time <= 0)
            {
                mainTimeBar.fillAmount = 0;
                context.Main.GameEnd();
            }
            else
            {
                mainTimeBar.fillAmount -= mainTime;
                // The once-a-second chain goes on while isTimeStart stays true; clearing the flag
                // stops it at the next tick.
                Invoke("MainGameTime", 1);
            }
        }
    }
    public void BonusGameTimeSetup()
    {
        mainTime = mainTimeList[context.TreasureChestOpenNum];
        isTimeStart = true;
        MainGameTime();
    }
    public void BonusGameStart()
    {
        if (bonusGameStarttext == null)
        {
            bonusGameStarttext = Instantiate(bonusGameStartTextPrefab);
            bonusGameStarttext.transform.parent = bonusGameStartTextPrefabPos.transform;
            bonusGameStarttext.transform.localScale = new Vector3(1, 1, 1);
            bonusGameStarttext.transform.localPosition = Vector3.zero;
        }
        // startTime shows 3, 2 and 1, then 0 shows "Start!!" and -1 starts the bonus, about five
        // seconds after this call.
        Invoke("BonusGameStartCall", 1);
    }
    public void BonusGameStartCall()
    {
        if (startTime == 0)
        {
            bonusGameStarttext.GetComponent<Text>().text = "Start!!";
            Invoke("BonusGameStartCall", 1);
        }
        else if (startTime == -1)
        {
            Destroy(bonusGameStarttext);
            BonusGameTimeSetup();
            gameBonus.BonusGameStart();
        }
        else
        {
            bonusGameStarttext.GetComponent<Text>().text = startTime.ToString();
            Invoke("BonusGameStartCall", 1);
        }
        startTime--;
    }
    /// <summary>
    /// Pauses the bar, shows the charge text, changes it after 0.8 seconds and destroys it 0.5
    /// seconds later before starting the bonus controller.
    /// </summary>
    public void ChargeTextStart()
    {
        isTimeStart = false;
        chargeTextInstance = Instantiate(ChargeTextPrefab);
        chargeTextInstance.transform.parent = bonusGameStartTextPrefabPos.transform;
        chargeTextInstance.transform.localScale = new Vector3(1, 1, 1);
        chargeTextInstance.transform.localPosition = Vector3.zero;
        Invoke("ChargeTextCall", 0.8f);
    }

    private void ChargeTextCall()
    {
        chargeTextInstance.GetComponent<Text>().text = "I charge a card";
        Invoke("TextDestroy", 0.5f);
    }

    private void TextDestroy()
    {
        Destroy(chargeTextInstance);
        gameBonus.BonusGameStart();
    }
}
