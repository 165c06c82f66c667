/*
 * Shows a stage label and a countdown, runs a callback when the count ends, then hides itself
 * after a short delay. Update drives three steps in order: counting, firing the callback once, and
 * waiting before it deactivates. The timer is paused whenever the controller reports a pause.
 * SetListener must be called before the object updates, because it creates the timer and stores
 * the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMPzTouchCountdown : MonoBehaviour
{
    /// <summary>
    /// Both values are in milliseconds: the length of the count and the time "START!!" stays on
    /// screen.
    /// </summary>
    [SerializeField] int maxTime = 3000;
    [SerializeField] int waitStart = 1000;

    [SerializeField] GameObject  objLevel;
    [SerializeField] GameObject  objCount;

    TimeCount  timeCount;
    STEP step;

    FinishCountdown callback;

    GMPzTouchMain controller;

    public delegate void FinishCountdown();

    public void SetLevel(int level)
    {
        string text = string.Format("STAGE {0}", level);
        objLevel.GetComponent<Text>().text = text;
    }

    /// <summary>
    /// Starts a fresh count from zero and activates the object, so the same instance can be reused
    /// for each stage.
    /// </summary>
    public void SetListener(GMPzTouchContext context, GMPzTouchMain controller, FinishCountdown callback)
    {
        timeCount = new TimeCount ();
        timeCount.Reset ();
        step = STEP.COUNT;
        this.controller = controller;
        this.callback = callback;
        gameObject.SetActive (true);
    }

    void Update()
    {
        if (controller.isInPause)
        {
            timeCount.Pause ();
        }
        else
        {
            timeCount.Resume ();
        }
        switch (step)
        {
        case STEP.COUNT:
            stepCount ();
            break;
        case STEP.START:
            stepStart ();
            break;
        case STEP.FINISH:
            stepFinish ();
            break;
        }
    }

    private void stepCount()
    {
        int remaingTime = maxTime - timeCount.Now;
        // Adding 1 to the whole seconds makes the display count 3, 2, 1. For example, 2500 ms left
        // shows 3 and 0 ms shows 1, and only a negative remainder switches to "START!!".
        int t = remaingTime / 1000 + 1;
        objCount.GetComponent<Text>().text = (remaingTime < 0) ? "START!!" : t.ToString ();
        if (remaingTime < 0)
        {
            //表示終了
            step = STEP.START;
        }
    }

    /// <summary>
    /// Runs for one frame only: it fires the callback, then restarts the timer to measure how long
    /// "START!!" stays visible.
    /// </summary>
    private void stepStart()
    {
        if (callback != null)
        {
            callback ();
        }
        timeCount.Reset ();
        step = STEP.FINISH;
    }

    private void stepFinish()
    {
        if (timeCount.Now < waitStart)
            return;
        gameObject.SetActive (false);
    }

    private enum STEP
    {
        COUNT,
        START,
        FINISH,
    }
}
