/*
 * Shows the stage title and a countdown in whole seconds, then "START!", then removes its own
 * GameObject. Each frame, Update copies the context's pause flag to a private timer and runs a
 * three-step state machine: COUNT until timeMax has passed, START for 1000 more timer units, then
 * DIE. SetContext must be called before Start runs, because Start reads the stage number from the
 * context.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// カウントダウンオブジェクト
/// </summary>
public class GMMatchPuzzleCountdown : MonoBehaviour
{
    /// <summary>
    /// 終了コールバック
    /// </summary>
    public delegate void OnFinishCountdown();

    /// <summary>
    /// ステップ
    /// </summary>
    enum STEP
    {
        COUNT = 0,
        START,
        DIE,
    }

    [SerializeField] GameObject objCount;
    [SerializeField] GameObject objStage;
    OnFinishCountdown callback;
    [SerializeField] int timeMax = 3000;
    TimeCount timeCount = new TimeCount();
    STEP step;
    GMMatchPuzzleContext context;

    void Start()
    {
        objStage.GetComponent<Text>().text = string.Format("STAGE {0}", context.Stage);
        step = STEP.COUNT;
        timeCount.Reset();
    }

    void Update()
    {
        if (context.isPause)
        {
            timeCount.Pause();
        }
        else
        {
            timeCount.Resume();
        }
        switch (step)
        {
            case STEP.COUNT: stepCount(); break;
            case STEP.START: stepStart(); break;
            case STEP.DIE: stepDie(); break;
        }
    }
    void stepCount()
    {
        int now = timeCount.Now;
        // Rounds the remaining time up to whole seconds: with timeMax 3000, now 1200 gives
        // (1800+999)/1000 = 2, and now 3000 gives 0, which ends the count.
        int count = (timeMax - now + 999) / 1000;
        Text text = objCount.GetComponent<Text>();
        if (count > 0)
        {
            text.text = count.ToString();
        }
        else
        {
            text.text = "START!";
            // The timer restarts so the START step measures its 1000 from this point; the listener
            // runs only on this one transition.
            timeCount.Reset();
            if (callback != null)
            {
                callback();
            }
            step = STEP.START;
        }
    }

    void stepStart()
    {
        int now = timeCount.Now;
        if (now >= 1000)
        {
            step = STEP.DIE;
        }
    }

    void stepDie()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// コンテキストを設定
    /// </summary>
    /// <param name="context"></param>
    public void SetContext(GMMatchPuzzleContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// 終了時のリスナーを設定
    /// </summary>
    /// <param name="callback"></param>
    public void SetListener(OnFinishCountdown callback)
    {
        this.callback = callback;
    }
}
