/*
 * Handles one drink button in the order game. A tap passes the button's orderId to the context's
 * BuildDrink and shows sign 0 on a hit or sign 1 on a miss. The sign is held for timeSign and then
 * faded out over timeFade. A miss also blocks taps until the hold ends, while a hit runs the
 * skill-check callback and advances the tutorial. On each unpaused frame, the button is shrunk and
 * darkened while the context's order lock is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderButton : MonoBehaviour {
	private enum STEP {
		WAIT,
		SIGN,
		FADEOUT
	}
	[SerializeField] GameObject objImage;
	[SerializeField] Image imgCocktail;
	[SerializeField] GameObject[] objSign;
	[SerializeField] int timeSign = 1000;
	[SerializeField] int timeFade = 500;
	private GMOrderContext context = null;
	private bool is_lock = false;
	private TimeCount timeDisp = new TimeCount();
	private int dispSign;

	public int orderId
	{
		get; private set;
	}
	public bool isTapEnable_Tutorial;
	
	public void SetContext(GMOrderContext context, int orderId, GameObject obj_main, System.Action callbackSkillCheck ) {
		this.context = context;
		this.orderId = orderId;

		string img_name = context.GetOrderImageName(orderId);
		objImage.GetComponent<SpriteAtlasUV>().spriteName = img_name;
		this.callbackSkillCheck = callbackSkillCheck;
	}

	// Use this for initialization
	void Start () {
		// All signs start fully transparent, so none shows before the first tap.
		for (int i=0; i<objSign.Length; i++) {
			objSign[i].GetComponent<Image>().color = new Color(1f,1f,1f,0f);
		}
		step = STEP.WAIT;
		is_lock = false;
	}

	private STEP step = STEP.WAIT;
	// Update is called once per frame
	void Update () {
		if (context == null)	return;
		if (context.controller.isInPause)
		{
			// Pausing the timer keeps a game pause from eating into the sign hold or the fade.
			timeDisp.Pause();
			return;
		}
		timeDisp.Resume();
		switch(step) {
		case STEP.WAIT:		break;
		case STEP.SIGN:		stepSign();		break;
		case STEP.FADEOUT:	stepFadeout();	break;
		}

		SetImgCocktailColorSize();
	}

	void SetImgCocktailColorSize()
	{
		if( imgCocktail == null )	return;
		if( context.OrderLock )
		{
			gameObject.transform.localScale = new Vector3( 0.9f, 0.9f, 0.9f );
			float rate = 0.4f;
			// 255 * 0.4 gives 102, so the cocktail is drawn at about 40 percent brightness while
			// orders are locked.
			int rgb = (int)( 255 * rate );
			imgCocktail.color = Util.ConvertColor( rgb, rgb, rgb, 255 );
		}
		else
		{
			gameObject.transform.localScale = Vector3.one;
			imgCocktail.color = Color.white;
		}
	}

	private void stepSign()
	{
		int span = timeDisp.Now;
        if ( span >= timeSign ) {
			timeDisp.Reset();
			step = STEP.FADEOUT;
			is_lock = false;
		}
	}

	private void stepFadeout()
	{
		int span = timeDisp.Now;
		// Alpha falls linearly: with timeFade 500, a span of 250 gives rate 0.5 and alpha 0.5.
		// Past 500 the alpha clamps to 0 and the button returns to WAIT.
		float rate = (float)span / (float)timeFade;
		if (rate > 1f) {
			rate = 1f;
			step = STEP.WAIT;
		}
		rate = 1f - rate;
		objSign[dispSign].GetComponent<Image>().color = new Color(1f, 1f, 1f, rate);
	}

	private System.Action callbackSkillCheck = null;
	public void onClickButton()
	{
		if(AppMgrs.tutorial.isTutorial && !isTapEnable_Tutorial)	return;

		if(is_lock) return;	// 結果判定中はクリックできない
		if(context.OrderLock) return;	// ロック中はクリックできない
		bool is_hit = context.BuildDrink(orderId);
		int index = is_hit ? 0 : 1;
		int notIndex = 1 - index;
		// This is remembered so that stepFadeout fades the sign that was actually shown.
		dispSign = index;
		objSign[index].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		objSign[notIndex].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

		// 失敗の場合はロック
		if (!is_hit) {
			is_lock = true;
		}
		step = STEP.SIGN;
		timeDisp.Reset();

		if (is_hit) {
			callbackSkillCheck();
			if(AppMgrs.tutorial.isTutorial){
				AppMgrs.tutorial.NextAction();
			}
		} else
			AppMgrs.audio.PlaySe("se_gm_om_tap3", null, Cache.CACHE_TYPE.PANEL);
	}
}
