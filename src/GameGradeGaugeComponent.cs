/*
 * Animated score gauge with grade markers. Init copies the grade thresholds from customer data,
 * clones the rainbow material, and places partition markers at each threshold's fraction of the SS
 * score. UpdateGradeGaugeAndSprite stores a target score, picks the grade and its color, and lets
 * Update drive MoveGauge until it fires the callback. A score at or above SS swaps in the rainbow
 * gauge, whose material then pulses every frame. Init must run before any update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameGradeGaugeComponent : MonoBehaviour
{
    /// <summary>
    /// Order matters: the grade index counts the thresholds exceeded and also indexes colorArray,
    /// so E through S need six colors.
    /// </summary>
    private enum SCORE_GRADE
    {
        E,
        D,
        C,
        B,
        A,
        S,
        SS
    }

	[SerializeField]
	private Image imgGauge;

	[SerializeField]
	private Image imgGaugeRainbow;

	[SerializeField]
	private Color[] colorArray;

	[SerializeField]
	private GameObject objGradeDPartition;

	[SerializeField]
	private GameObject objGradeCPartition;

	[SerializeField]
	private GameObject objGradeAPartition;

	[SerializeField]
	private GameObject objGradeSPartition;

	/// <summary>
	/// Filled with each threshold's fraction of the SS score every time SetPartitionsPos runs.
	/// </summary>
	private List<float> gradeRateList = new List<float>();

	private Vector3 defaultGaugeLocalPos;

	private float imgGaugeWidth;

	private int scoreGradeD;

	private int scoreGradeC;

	private int scoreGradeB;

	private int scoreGradeA;

	private int scoreGradeS;

	private int scoreGradeSS;

	private int[] scoreGradeArray;

	private SCORE_GRADE currentScoreGrade;

	private string[] spriteNameArray;

	private bool isScoreMax;

	private bool isGaugeMoving;

	private float timerRate;

	private int score;

	private Action finishCallback;

    public ReceptionCustomerData customerData
    {
        get;
        private set;
    }

	public void Init(ReceptionCustomerData customerData, int score)
	{
		// The gauge's x starts at 0 and z is forced to 1, keeping the current y.
		defaultGaugeLocalPos = new Vector3(0f, imgGauge.transform.localPosition.y, 1f);
		imgGauge.transform.localPosition = defaultGaugeLocalPos;
		imgGaugeWidth = imgGauge.GetComponent<RectTransform>().sizeDelta.x;
		this.customerData = customerData;
		scoreGradeD = this.customerData.scoreGradeD;
		scoreGradeC = this.customerData.scoreGradeC;
		scoreGradeB = this.customerData.scoreGradeB;
		scoreGradeA = this.customerData.scoreGradeA;
		scoreGradeS = this.customerData.scoreGradeS;
		scoreGradeSS = this.customerData.scoreGradeSS;
		// SS is left out because it serves as the denominator and the full-gauge point instead.
		scoreGradeArray = new int[5]
		{
			scoreGradeD,
			scoreGradeC,
			scoreGradeB,
			scoreGradeA,
			scoreGradeS
		};
		// A per-instance copy, so animating _AddColor does not change the shared material asset.
		imgGaugeRainbow.material = new Material(imgGaugeRainbow.material);
		SetPartitionsPos();
	}

	private void SetPartitionsPos()
	{
		// The null slot is grade B: its rate is still recorded, but no marker is moved.
		GameObject[] array = new GameObject[5]
		{
			objGradeDPartition,
			objGradeCPartition,
			null,
			objGradeAPartition,
			objGradeSPartition
		};
		for (int i = 0; i < array.Length; i++)
		{
			// For example, D 2000 and SS 10000 give 0.2. On a 500-wide gauge the marker sits at
			// 100 minus half the D marker's width, which is used for every marker.
			float num = (float)scoreGradeArray[i] / (float)scoreGradeSS;
			gradeRateList.Add(num);
			float x = imgGauge.GetComponent<RectTransform>().sizeDelta.x;
			float x2 = x * num - objGradeDPartition.GetComponent<RectTransform>().sizeDelta.x / 2f;
			GameObject gameObject = array[i];
			if (!(gameObject == null))
			{
				gameObject.transform.localPosition = new Vector3(x2, gameObject.transform.localPosition.y, 1f);
			}
		}
	}

	private void Update()
	{
		if (isGaugeMoving)
		{
			MoveGauge(score, finishCallback);
		}
		if (isScoreMax)
		{
			PlayMaxGaugeAnimation();
		}
	}

	public void UpdateGradeGaugeAndSprite(int score, Action finishCallback)
	{
		this.score = score;
		this.finishCallback = finishCallback;
		// timerRate is not reset here; MoveGauge resets it when the move completes.
		isGaugeMoving = true;
		SetCurrentGrade();
		// SS shows white, while other grades take colorArray at their index.
		imgGauge.color = ((currentScoreGrade == SCORE_GRADE.SS) ? Color.white : colorArray[(int)currentScoreGrade]);
	}

	private void MoveGauge(int score, Action finishCallback)
	{
		// The fraction is clamped to 1, so 12000 against an SS of 10000 fills the gauge exactly.
		float num = (float)score / (float)customerData.scoreGradeSS;
		if (num > 1f)
		{
			num = 1f;
		}
		float x = defaultGaugeLocalPos.x + imgGaugeWidth * num;
		// The growing timerRate serves as the Lerp factor from the current position, easing in.
		// Once it reaches 1, the gauge lands on the target.
		timerRate += Time.deltaTime;
		imgGauge.transform.localPosition = Vector3.Lerp(imgGauge.transform.localPosition, new Vector3(x, imgGauge.transform.localPosition.y, 1f), timerRate);
		// With a null callback, isGaugeMoving stays true and the gauge keeps moving each frame
		// without ever completing.
		if (timerRate < 1f || finishCallback == null)
		{
			return;
		}
		// At a full gauge, SetSSGradeGauge may take over the callback.
		if (num >= 1f && SetSSGradeGauge(score, finishCallback))
		{
			timerRate = 0f;
			isGaugeMoving = false;
			return;
		}
		finishCallback();
		timerRate = 0f;
		isGaugeMoving = false;
	}

	private void SetCurrentGrade()
	{
		for (int i = 0; i < scoreGradeArray.Length; i++)
		{
			if (score > scoreGradeArray[i])
			{
				// For example, with D 1000, C 2000 and B 3000, a score of 2500 exceeds only D and
				// C, ending at grade C.
				currentScoreGrade = (SCORE_GRADE)(i + 1);
			}
		}
	}

	/// <summary>
	/// Returns true only when it has invoked the callback. The first time SS is reached, it swaps
	/// to the rainbow gauge and starts the pulse.
	/// </summary>
	private bool SetSSGradeGauge(int score, Action finishCallback)
	{
		if (currentScoreGrade == SCORE_GRADE.SS)
		{
			finishCallback();
			return true;
		}
		if (score >= scoreGradeSS)
		{
			currentScoreGrade = SCORE_GRADE.SS;
			imgGaugeRainbow.gameObject.SetActive(true);
			imgGauge.gameObject.SetActive(false);
			isScoreMax = true;
			finishCallback();
			return true;
		}
		return false;
	}

	private void PlayMaxGaugeAnimation()
	{
		// PingPong swings between 0 and 0.4, one full cycle every 1.6 seconds.
		imgGaugeRainbow.material.SetFloat("_AddColor", Mathf.PingPong(Time.time * 0.5f, 0.4f));
	}
}
