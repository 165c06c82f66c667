/*
 * Shows a timed order balloon that is reused rather than destroyed. SetContext activates it with
 * the order's drink image and takes its display time from the context's cfMemoryTime. Each
 * unpaused frame, Update counts the time in DISPLAY and switches to DIE once it reaches
 * timeDisplay. On the following frame it reports to the callback set by SetListener and
 * deactivates itself. PARMANENT, set by SetParmanent(true) or SetAnger, holds the balloon on
 * screen with no timing, and Pause and Resume hide the image and stop its clock.
 */
using UnityEngine;

public class GMOrderBalloon : MonoBehaviour {
	public delegate void OnFinishBalloon();
	[SerializeField] GameObject objBase;
	[SerializeField] GameObject objImage;
	[SerializeField] GameObject objCombo;
	[SerializeField] GameObject objCover;
	private enum STEP {
		DISPLAY,
		DIE,
		PARMANENT
	}
	private TimeCount tCount = new TimeCount();
	[SerializeField] string[] nameBalloon;
	private float timeDisplay;	// 表示時間
	private GMOrderContext context = null;

	public void SetContext(GMOrderContext context, int orderId)
	{
		gameObject.SetActive(true);
		objCombo.SetActive(false);
		objImage.SetActive(true);
		this.step = STEP.DISPLAY;
		tCount = new TimeCount();
		objCover.SetActive(false);
		this.context = context;
		// The value is copied at setup, so a later ExtendMemoryTime on the context does not
		// lengthen a balloon that is already showing.
		this.timeDisplay = context.cfMemoryTime;
		objImage.GetComponent<SpriteAtlasUV>().spriteName = context.GetOrderImageName(orderId);
	}

	OnFinishBalloon callback = null;
	public void SetListener(OnFinishBalloon cb)
	{
		callback = cb;
		step = STEP.DISPLAY;
		objCover.SetActive(false);
	}

    public void SetParmanent(bool is_parmanent)
    {
        step = is_parmanent ? STEP.PARMANENT : STEP.DISPLAY;
    }

	public void SetAnger(bool is_disp)
	{
		objCover.SetActive(true);
		// Anger keeps the cover shown and, by leaving DISPLAY, stops the timer from ever reaching
		// DIE.
		this.step = STEP.PARMANENT;
	}

	private STEP step = STEP.DISPLAY;
	public void SetCombo(bool is_disp, int combo)
	{
		objCombo.SetActive(is_disp);
		if (is_disp == false) {
			return;
		}
		objCombo.GetComponent<GMOrderImgNumber>().SetNumber(combo);
	}

	public void SetScore(bool is_disp, int score)
	{
	}

	private void setAttribute(int attr)
	{
		objBase.GetComponent<SpriteAtlasUV>().spriteName = nameBalloon[attr];
	}

	// Use this for initialization
	void Start () {
		tCount.Reset();
	}

	// Update is called once per frame
	void Update () {

		// Until a context with a controller is set, Update skips the timer steps entirely.
		if (context == null || context.controller == null) return;
		if (context.controller.isInPause) return;
	
		switch(step) {
		case STEP.DISPLAY:	stepDisplay();	break;
		case STEP.DIE:		stepDie();		break;
        case STEP.PARMANENT:                break;
		}
	}

	private void stepDisplay()
	{
		if ( context != null && context.orderController != null && context.orderController.GameTutorialMgr != null ) {
			if ( context.orderController.GameTutorialMgr.isTutorialPause )	return;
		}

		int span = tCount.Now;
		if (span >= timeDisplay) {
			step = STEP.DIE;
		}
	}

	private void stepDie()
	{
		// The listener is told before the object is deactivated. Once inactive, Unity stops
		// calling Update until SetContext activates it again.
		if(callback != null)	callback();	// 終了を通知
		step = STEP.DISPLAY;
		tCount = new TimeCount();
		objCover.SetActive(false);
		gameObject.SetActive(false);
	}

	public void Pause()
	{
		objImage.SetActive(false);
		tCount.Pause();
	}
	public void Resume()
	{
		objImage.SetActive(true);
		tCount.Resume();
	}
}
