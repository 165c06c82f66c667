/*
 * Drives one boss-order balloon through a per-frame state machine. SetOrder fills in the drink and
 * its position number and puts it in SHOW, which drops to WAIT after one frame with the drink
 * visible. Hide swaps the drink for a question image and reports the balloon's number to the
 * callback. ShowAnswer compares a guess, plays the animation on a hit, and shows the drink again
 * for lenShowTime before idling. Kill removes the GameObject on the next Update, and SetContext
 * must come before SetOrder, which reads the image name through the context.
 */
using UnityEngine;

public class GMOrderBossBalloon : MonoBehaviour {
	public delegate void OnFinishShow(int num);

	[SerializeField] Animator animator;
	[SerializeField] GameObject objDrink;
	[SerializeField] SpriteAtlasUV imgNumber;
    [SerializeField] GameObject objBase;
	[SerializeField] GameObject objCombo;
	[SerializeField] GameObject objImgQuestion;
	private enum STEP {
		WAIT,
		SHOW,
		QUESTION,
		SUCCESS,
		SUCCESS_WAIT,
		FAILED,
		FAILED_WAIT,
		DIE
	}

    [SerializeField] int lenShowTime = 3000;	// 表示時間
	private TimeCount timeShow = new TimeCount();
	/// <summary>
	/// Index num picks the label, so position 0 shows "order_1", and num must lie between 0 and 8.
	/// </summary>
	private string[] imgNumNameArray = new string [] { "order_1", "order_2", "order_3", "order_4", "order_5", "order_6", "order_7", "order_8", "order_9" };
	private GMOrderContext context;
	private int orderId;
	private int num;
	private STEP step = STEP.SHOW;
	private OnFinishShow callback;

	public void SetContext(GMOrderContext context)
	{
		this.context = context;
	}

	public void SetPosition( bool is_right )
	{
		Vector3 scale = Vector3.one;
		// An x scale of -1 mirrors the base for the right side without needing a separate sprite.
		scale.x = is_right ? -1 : 1;
		objBase.transform.localScale = scale;
	}

    public void SetCenter( bool is_center )
    {
        updateBase();
    }
    public void SetAttribute( int attr )
    {
        updateBase();
    }
    private void updateBase()
    {
    }

	public void SetOrder(int orderId, int num, OnFinishShow callback)
	{
		this.orderId = orderId;
		this.num = num;
		this.callback = callback;
		objDrink.GetComponent<SpriteAtlasUV>().spriteName = context.GetOrderImageName(orderId);
		imgNumber.spriteName = GetImgNumName(num);
		step = STEP.SHOW;
	}

	private string GetImgNumName(int num)
	{
		return imgNumNameArray[num];
	}

	public void Hide()
	{
		step = STEP.QUESTION;
	}

	public void SetCombo(int combo)
	{
		objCombo.SetActive(true);
		objCombo.GetComponent<GMOrderImgNumber>().SetNumber(combo);
	}

	public bool ShowAnswer(int orderId)
	{
		bool is_hit = orderId == this.orderId;
		if (is_hit) {
			animator.Play("OrderMemoryCocktailAnimator");
			step = STEP.SUCCESS;
		} else {
			step = STEP.FAILED;
		}
		return is_hit;
	}

	public void Kill()
	{
		step = STEP.DIE;
	}

	// Use this for initialization
	void Start () {
		timeShow.Reset();
		step = STEP.SHOW;
	}
	
	// Update is called once per frame
	void Update () {
		switch(step) {
		case STEP.WAIT:										break;
		case STEP.SHOW:			stepShow();					break;
		case STEP.QUESTION:		stepQuestion();				break;
		case STEP.SUCCESS:		stepSuccess();	break;
		case STEP.SUCCESS_WAIT: stepSuccessWait();			break;
		case STEP.FAILED:		stepFailed();	break;
		case STEP.FAILED_WAIT: 	stepFailedWait();			break;
		case STEP.DIE:			stepDie();					break;
		}
	}

	private void stepShow()
	{
		step = STEP.WAIT;
	}

	private void stepQuestion()
	{
		objImgQuestion.SetActive(true);
		objDrink.SetActive(false);
		// This is sent once, after the images are swapped. The context uses the number to tell
		// when the last balloon has been hidden.
		if (callback != null) callback(num);
		step = STEP.WAIT;
	}

	private void stepSuccess()
	{
		objImgQuestion.SetActive(false);
		objDrink.SetActive(true);
		// A hit restores the correct drink sprite, while stepFailed shows the drink without
		// setting the sprite again.
		objDrink.GetComponent<SpriteAtlasUV>().spriteName = context.GetOrderImageName(orderId);
		timeShow.Reset();
		step = STEP.SUCCESS_WAIT;
	}
	private void stepSuccessWait()
	{
		int span = timeShow.Now;
		// Waits until lenShowTime has passed since the Reset in stepSuccess, which is 3000 by
		// default.
		if (span < lenShowTime)	return;
		step = STEP.WAIT;
	}

	private void stepFailed()
	{
		objImgQuestion.SetActive(false);
		objDrink.SetActive(true);
		timeShow.Reset();
		step = STEP.FAILED_WAIT;
	}
	private void stepFailedWait()
	{
		int span = timeShow.Now;
		if (span < lenShowTime)	return;
		step = STEP.WAIT;
	}

	private void stepDie()
	{
		Destroy(this.gameObject);
	}
}
