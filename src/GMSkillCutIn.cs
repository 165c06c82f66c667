/*
 * Plays a skill cut-in whose slash line sweeps across the left and/or right panels. SetListener
 * must run before Start, because Start reads skill to fill the name and description texts. Update
 * then drives a step machine: fade targets in, wait, sweep the left panel, the right panel or both
 * depending on mode, fade out, then invoke the callback and destroy the object. tCount is reset
 * when each timed step begins, and the step compares its Now against timeWait, timeShadow or
 * timeFade.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMSkillCutIn : PrefabBehaviour
{  
	//カットイン進行フラグ
	private enum STEP {
		WAIT,
		SKILL_BONUS,
		SKILL_BONUS_WAIT,
		SHADOW_LEFT,
		SHADOW_RIGHT,
		FINISH,
		DIE
	}
	
	public enum MODE {
		DUAL,
		PLAYER,
		PARTNER,
	}

	public Color[] txtColorArray;

	[SerializeField] private float triggerLeft        = 0.3f;
	[SerializeField] private float triggerRight       = 0.3f;
	[SerializeField] private int timeShadow           = 2000;
	[SerializeField] private int timeFade             = 1000;
	[SerializeField] private int timeWait             = 2000;
	[SerializeField] private float a_                 = 5f;
	[SerializeField] private GMCuttingLine cutLine    = null;
	[SerializeField] private GameObject objLeft       = null;
	[SerializeField] private GameObject objRight      = null;
	[SerializeField] private GameObject objTextLeft   = null;
	[SerializeField] private GameObject objTextRight  = null;
	
	[SerializeField] private GameObject[] objFadeTarget = null;
	[SerializeField] private GameObject[] objLeftPole   = null;
	[SerializeField] private GameObject[] objRightPole  = null;
	[SerializeField] private Text txtSkillNameRight        = null;
	[SerializeField] private Text txtSkillNameLeft         = null;
	[SerializeField] private Text txtSkillDescriptionRight = null;
	[SerializeField] private Text txtSkillDescriptionLeft  = null;

	private MstCardSkillData    skill   = null;
	public  GameImageView       imgCharaLeft   = null;
	public  GameImageView       imgCharaRight  = null;

	public void SetCharaImg(UserCardData userCardData)
	{
		imgCharaLeft.LoadCardImage( DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, userCardData);
		imgCharaRight.LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, userCardData);
	}

	/// <summary>
	/// Read through Now as the time elapsed since the last Reset.
	/// </summary>
	[SerializeField] private TimeCount tCount = new TimeCount();
	/// <summary>
	/// nowPole, nowPos, nextVec and is_nextPole track which pole the slash line is anchored to
	/// during a sweep.
	/// </summary>
	private int              nowPole    = 0;
	private Vector2          nowPos     = new Vector2();
	private Vector2          nextVec    = new Vector2();
	private bool             is_nextPole = true;
	private bool             is_text     = false;
	private STEP             step        = STEP.WAIT;
	[SerializeField] private MODE           mode      = MODE.DUAL;
	//コールバック用
	private System.Action    callback   = null;

	//callback関数を使いたい時に使う
	public void SetListener(MstCardSkillData skill, MODE mode, System.Action callback) {
		this.skill    = skill;
		this.callback = callback;
		this.mode     = mode;
	}

	public override void Start() {
		step = STEP.SKILL_BONUS;
		// Initial slash at (0, 400) pointing up, shown until a sweep begins.
		cutLine.SetSlash( new Vector2(0f, 400f), Vector2.up );
		SetSkillInfo();
	}

	private void Update() {
		switch( step ) {
			case STEP.WAIT: {
				break;
			}

			case STEP.SKILL_BONUS: {
				stepSkillBonus();
				break;
			}
			
			case STEP.SKILL_BONUS_WAIT: {
				stepSkillBonusWait();
				break;
			}

			case STEP.SHADOW_LEFT: {
				stepShadowLeft();
				break;
			}

			case STEP.SHADOW_RIGHT: {
				stepShadowRight();
				break;
			}

			case STEP.FINISH: {
				stepFinish();
				break;
			}

			case STEP.DIE: {
				stepDie();
				break;
			}
		}
	}

	private void SetSkillInfo() {
		string cardSkillName        = skill.skillName;
		string cardSkillDescription = skill.skillDescription;

		txtSkillNameLeft.text  = cardSkillName;
		txtSkillNameRight.text = cardSkillName;
		txtSkillDescriptionRight.text = cardSkillDescription;
		txtSkillDescriptionLeft.text  = cardSkillDescription;
		int     skillTarget      = skill.skillTarget;

		//スコープ外だったら抜ける
		if (skillTarget < 1 || txtColorArray.Length < skillTarget)return;
		Color   txtColor = txtColorArray[skillTarget-1];
		txtSkillDescriptionRight.color = txtColor;
		txtSkillDescriptionLeft.color  = txtColor;
	}
	
	private void stepSkillBonus() {
		foreach (GameObject go in objFadeTarget) {
			// Every fade target must carry GMCutInFade, while GMCutInMove is optional.
			go.GetComponent<GMCutInFade>().StartFade(true);
			GMCutInMove gmMove = go.GetComponent<GMCutInMove>();
			if (gmMove == null)continue;
			gmMove.StartMove();
		}
		tCount.Reset();
		step = STEP.SKILL_BONUS_WAIT;
	}

	private void stepSkillBonusWait() {
		int     time      = tCount.Now;
		if (time < timeWait)return;

		// DUAL and PLAYER both begin with the left sweep; DUAL then continues to the right one
		// from stepShadowLeft.
		switch(mode) {
			case MODE.DUAL:    SetupLeft();  break;
			case MODE.PLAYER:  SetupLeft();  break;
			case MODE.PARTNER: SetupRight(); break;
			default:                         break;
		}
	}

	/// <summary>
	/// Anchors the line at pole idx and stores the direction to the next pole; on the last pole
	/// is_nextPole turns false, so no further advance happens.
	/// </summary>
	private void setPole(GameObject[] poleList, int idx) {
		nowPos = poleList[idx].transform.localPosition;
		if (idx + 1 >= poleList.Length) {
			is_nextPole = false;
			return;
		}
		nextVec     = poleList[idx+1].transform.localPosition - poleList[idx].transform.localPosition;
		is_nextPole = true;
	}

	private void SetupLeft() {
		objRight.transform.localScale = Vector3.zero;
		objLeft.transform.localScale  = Vector3.one;
		objLeft.GetComponent<GMCutInMove>().StartMove();
		tCount.Reset();
		nowPole = 0;
		setPole(objLeftPole, nowPole);
		is_text       = false;
		step          = STEP.SHADOW_LEFT;
	}

	private void SetupRight() {
		objLeft.transform.localScale  = Vector3.zero;
		objRight.transform.localScale = Vector3.one;
		objRight.GetComponent<GMCutInMove>().StartMove();
		tCount.Reset();
		nowPole = 0;
		setPole(objRightPole, nowPole);
		is_text       = false;
		step          = STEP.SHADOW_RIGHT;
	}

	private void stepShadowLeft() {
		int     time    = tCount.Now;

		float   rate    = timeRate(time, timeShadow);
		if (!is_text && rate >= triggerLeft) {
			objTextLeft.GetComponent<GMCutInSlide>().StartMove();
			is_text = true;
		}

		// Maps rate 0..1 to 0..1 along an S-curve centred at 0.5: rate 0.5 gives (0+1)/2 = 0.5 for
		// any positive exponent.
		float   baseRad  = (Mathf.Pow((rate*2-1), a_)+1) / 2;
		// The angle runs from 0 to -4π/3, so -π is reached at baseRad 0.75, before timeShadow has
		// fully elapsed.
		float   rad      = (-Mathf.PI*(4f/3f))*baseRad;
		// Once the angle reaches -π, PLAYER finishes, while DUAL starts the right sweep; the rest
		// of this method still runs for this frame.
		if (rad <= -Mathf.PI) {
			if (mode == MODE.PLAYER) {
				step = STEP.FINISH;
			} else {
				SetupRight();
			}
		}

		// At rad 0 the direction is (0, -1); at -π/2 it is (-1, 0).
		float   x        = Mathf.Sin(rad);
		float   y        = -Mathf.Cos(rad);
		Vector2 baseVec  = new Vector2(x, y);
		// Moves to the next pole once the line's reversed direction no longer points along the
		// segment toward it.
		if (is_nextPole && Vector2.Dot(nextVec, -baseVec) <= 0) {
			nowPole++;
			setPole(objLeftPole, nowPole);
		}

		cutLine.SetSlash(nowPos, baseVec);
	}

	private void stepShadowRight() {
		int     time    = tCount.Now;

		float   rate    = timeRate(time, timeShadow);
		if (!is_text && rate >= triggerRight) {
			objTextRight.GetComponent<GMCutInSlide>().StartMove();
			is_text = true;
		}

		float   baseRad  = (Mathf.Pow((rate*2-1), a_)+1) / 2;
		// Starts at π/3 and reaches 0 at baseRad 0.25, so the clamp below holds the line still for
		// the first part of the curve.
		float   rad      = Mathf.PI/3 - (Mathf.PI*(4f/3f))*baseRad;
		if (rad > 0) {
			rad = 0;
		}
		// The angle only reaches -π at baseRad 1, that is once time reaches timeShadow.
		if (rad <= -Mathf.PI) {
			step = STEP.FINISH;
		}

		// Mirror of the left sweep: at rad 0 the direction is (0, 1).
		float   x        = -Mathf.Sin(rad);
		float   y        =  Mathf.Cos(rad);
		Vector2 baseVec  = new Vector2(x, y);
		if (is_nextPole  && Vector2.Dot(nextVec, -baseVec) <= 0) {
			nowPole++;
			setPole(objRightPole, nowPole);
		}

		cutLine.SetSlash(nowPos, baseVec);
	}

	private void stepFinish() {
		foreach (GameObject go in objFadeTarget) {
			go.GetComponent<GMCutInFade>().StartFade(false);
		}
		tCount.Reset();
		step = STEP.DIE;
	}

	private void stepDie() {
		int     time    = tCount.Now;

		// The callback runs before Destroy, and only once timeFade has passed since stepFinish.
		if (timeFade <= time) {
			if(callback != null)callback();

			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Clamps time to maxTime before dividing, so 1000 of 2000 gives 0.5 and anything past 2000
	/// gives 1.
	/// </summary>
	private float timeRate(int time, int maxTime) {
		if (maxTime <= time) {
			time = maxTime;
		}

		float   t    = (float)time / (float)maxTime;
		return t;
	}
}
