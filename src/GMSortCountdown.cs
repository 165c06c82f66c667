/*
 * Shows the stage number, waits one second, then counts down timeCountdown milliseconds in whole
 * seconds. It then shows "START!!", calls the listener and destroys itself timeWait milliseconds
 * later. Update runs one step per frame in the order STAGE, WAIT, COUNT, FINISH, DIE. SetContext
 * must be called before the first Update, since the stage text reads context.Stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMSortCountdown : MonoBehaviour {
    
    [SerializeField]
    private GameObject objNum;
    [SerializeField]
    private GameObject objStage;
    
    [SerializeField]
    private int timeCountdown = 3000;
    [SerializeField]
    private int timeWait = 1000;
    
    public delegate void OnFinishCountdown();
    private GMSortContext context;
    private OnFinishCountdown callback;
    
    enum STEP
    {
        STAGE, WAIT, COUNT, FINISH, DIE
    }

    private STEP step = STEP.COUNT;

    private TimeCount tCount = new TimeCount();

    public void SetContext(GMSortContext context) {
        this.context = context;
    }

    public void SetListener(OnFinishCountdown callback) {
        this.callback = callback;
    }

	// Use this for initialization
	void Start () {
        tCount.Reset();
        objNum.SetActive(false);
        step = STEP.STAGE;
	}
	
	// Update is called once per frame
	void Update () {
        switch (step)
        {
            case STEP.STAGE: stepStage(); break;
            case STEP.WAIT: stepWait(); break;
            case STEP.COUNT: stepCount(); break;
            case STEP.FINISH: stepFinish(); break;
            case STEP.DIE: stepDie(); break;
        }
    }

    public void stepStage()
    {
		objStage.GetComponent<Text>().text = context.Stage.ToString();
        step = STEP.WAIT;
    } 

    public void stepWait()
    {
        // This wait is fixed at 1000 ms and does not use timeWait.
        if (tCount.Now >= 1000)
        {
            tCount.Reset();
            step = STEP.COUNT;
        }
    }

    public void stepCount()
    {
        int dif = timeCountdown - tCount.Now;
        // Seconds are rounded up: 2999 ms left shows 3, 1000 shows 2, 999 shows 1, and 0 or less
        // shows "START!!".
        int num = dif / 1000 + 1;
        string numStr = (dif <= 0) ? "START!!" : num.ToString();
        objNum.SetActive(true);
        objNum.GetComponent<Text>().text = numStr;

        if (dif <= 0)
        {
            // The listener fires once, because the step moves on in the same frame.
            if (callback != null)
            {
                callback();
            }
            tCount.Reset();
            step = STEP.FINISH;
        }
    }

    public void stepFinish()
    {
        if (tCount.Now >= timeWait)
        {
            step = STEP.DIE;
        }
    }

    public void stepDie()
    {
        Destroy(this.gameObject);
    }

}
