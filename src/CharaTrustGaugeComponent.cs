/*
 * Trust gauge for a character. Two stacked bars show the current exp ratio (front) and a previewed
 * or animated ratio (back), next to a rank drawn from one sprite per digit with a pink or yellow
 * heart. Init must run first: it stores the character and its current gauge info, which
 * SetAddTrustRankPoint uses to preview added points and PlayTrustRankPointAnimation uses as the
 * animation's start point. While isPlaying is set, Update steps the back bar each frame, raises
 * the rank one step at a time with a sound, and finally re-runs Init and invokes the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharaTrustGaugeComponent : ContentsBehaviour
{
	[SerializeField]
	private Text txtTrustRankNext;

	[SerializeField]
	private SpriteAtlasUV sprNowTrustExpGauge;

	[SerializeField]
	private SpriteAtlasUV sprAfterTrustExpGauge;

	[SerializeField]
	private GameObject objRankUpHeartYellow;

	[SerializeField]
	private GameObject objNormalHeartPink;

	[SerializeField]
	private SpriteAtlasUV sprRankUnitHandred;

	[SerializeField]
	private SpriteAtlasUV sprRankUnitTen;

	[SerializeField]
	private SpriteAtlasUV sprRankUnitOne;

	private UserCharaData userCharaData;

	private TrustRankGaugeInfo nowGaugeInfo;

	private bool isPlaying;

	private Action callback;

	private int animationTmpRank;

	private float animationTmpRate;

	private float animationTmpRateBack;

	private const string FORMAT_SAME_RANK_NUMBER_ICON = "trust_gauge_rank_{0}";

	private const string FORMAT_RANK_UP_NUMBER_ICON = "trust_gauge_rank_up_{0}";

	[SerializeField]
	[Range(0.1f, 5f)]
	private float speed = 1f;

	private float imgHeartColorTimer;

	public TrustRankGaugeInfo afterGaugeInfo { get; private set; }

	public int addTrustPoint { get; private set; }

	public void Init(UserCharaData userCharaData)
	{
		if (userCharaData != null)
		{
			this.userCharaData = userCharaData;
			// Gauge info computed with 0 added points describes the current state. Both bars start
			// at its ratio.
			nowGaugeInfo = this.userCharaData.GetTrustRankGaugeInfo(0);
			SetAddTrustRankPoint(0);
			if (sprNowTrustExpGauge != null)
			{
				sprNowTrustExpGauge.transform.localScale = new Vector3(nowGaugeInfo.expRatio, sprNowTrustExpGauge.transform.localScale.y);
			}
			if (sprAfterTrustExpGauge != null)
			{
				sprAfterTrustExpGauge.transform.localScale = new Vector3(nowGaugeInfo.expRatio, sprAfterTrustExpGauge.transform.localScale.y);
			}
			DisplayRank(this.userCharaData.trustRank);
			// The "#,0" format adds group separators, so 12345 shows as "12,345".
			UtilComponent.SetLabel(txtTrustRankNext, $"{nowGaugeInfo.remainingExp:#,0}");
		}
	}

	public bool SetAddTrustRankPoint(int addTrustRankPoint)
	{
		bool result = false;
		if (userCharaData != null)
		{
			afterGaugeInfo = userCharaData.GetTrustRankGaugeInfo(addTrustRankPoint);
			addTrustPoint = afterGaugeInfo.addTrustRankPoint;
			// flag is true when the added points would change the rank. The rank is then drawn
			// with the yellow heart and the current-exp bar is hidden.
			bool flag = !nowGaugeInfo.afterTrustRank.Equals(afterGaugeInfo.afterTrustRank);
			// When the preview reaches max rank, the method returns true. The current bar stays
			// visible only if the character is already at max.
			if (afterGaugeInfo.afterTrustRank == userCharaData.trustMaxRank)
			{
				UtilComponent.SetActive(sprNowTrustExpGauge, userCharaData.isTrustMaxRank());
				result = true;
			}
			else
			{
				UtilComponent.SetActive(sprNowTrustExpGauge, !flag);
			}
			if (sprAfterTrustExpGauge != null)
			{
				sprAfterTrustExpGauge.transform.localScale = new Vector3(afterGaugeInfo.expRatio, sprAfterTrustExpGauge.transform.localScale.y);
			}
			DisplayRank(afterGaugeInfo.afterTrustRank, flag);
			UtilComponent.SetLabel(txtTrustRankNext, $"{afterGaugeInfo.remainingExp:#,0}");
		}
		return result;
	}

	private void DisplayRank(int rank, bool isYellowHeart = false)
	{
		// Ranks above the max are drawn as the max.
		if (rank >= userCharaData.trustMaxRank)
		{
			rank = userCharaData.trustMaxRank;
		}
		string format = (!isYellowHeart) ? "trust_gauge_rank_{0}" : "trust_gauge_rank_up_{0}";
		bool hasHundreds = rank >= 100;
		int hundreds = rank / 100;
		if (hasHundreds)
		{
			UtilComponent.SetSpriteAtlasUV(sprRankUnitHandred, string.Format(format, hundreds));
		}
		bool hasTens = rank >= 10;
		// Digits are split by division. Rank 123 gives hundreds 1, tens 2, ones 3. Rank 7 hides
		// the hundreds and tens sprites and shows only the ones digit.
		int tens = (rank - hundreds * 100) / 10;
		if (hasTens)
		{
			UtilComponent.SetSpriteAtlasUV(sprRankUnitTen, string.Format(format, tens));
		}
		int ones = rank - (hundreds * 100 + tens * 10);
		UtilComponent.SetSpriteAtlasUV(sprRankUnitOne, string.Format(format, ones));
		UtilComponent.SetActive(objRankUpHeartYellow, isYellowHeart);
		UtilComponent.SetActive(objNormalHeartPink, !isYellowHeart);
		UtilComponent.SetActive(sprRankUnitHandred, hasHundreds);
		UtilComponent.SetActive(sprRankUnitTen, hasTens);
		UtilComponent.SetActive(sprRankUnitOne, isActive: true);
	}

	public void PlayTrustRankPointAnimation(UserCharaData userCharaData, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice, Action callback)
	{
		// The start rank and ratio are read from the state stored by the last Init before the
		// updated character replaces it, so Init must have been called with the earlier data.
		animationTmpRank = this.userCharaData.trustRank;
		animationTmpRate = nowGaugeInfo.expRatio;
		this.userCharaData = userCharaData;
		afterGaugeInfo = this.userCharaData.GetTrustRankGaugeInfo(0);
		isPlaying = true;
		this.callback = callback;
		// The back bar restarts empty and refills from 0 in UpdateTrustRank.
		sprAfterTrustExpGauge.transform.localScale = new Vector3(0f, sprAfterTrustExpGauge.transform.localScale.y);
	}

	private void UpdateTrustRank()
	{
		// Per-frame step is deltaTime / speed, so a full bar takes speed seconds. With speed 2,
		// one full bar takes 2 s.
		float num = 1f / speed * Time.deltaTime;
		// If the bar starts full and the rank is below max, the animation moves on one rank at
		// once without a sound and restarts both bars at 0.
		if (animationTmpRate >= 1f && animationTmpRank < userCharaData.trustMaxRank)
		{
			animationTmpRank++;
			animationTmpRate = 0f;
			animationTmpRateBack = 0f;
			sprNowTrustExpGauge.transform.localScale = new Vector3(0f, sprNowTrustExpGauge.transform.localScale.y);
		}
		animationTmpRateBack += num;
		// While the animated rank trails the real rank, the back bar fills to 1. Each time it
		// does, a sound plays, the rank goes up by one, the digits are shown with the yellow heart
		// and the heart timer restarts.
		if (animationTmpRank != userCharaData.trustRank)
		{
			if (animationTmpRateBack >= 1f)
			{
				AppMgrs.audio.PlaySe("se_trust", null, Cache.CACHE_TYPE.PANEL);
				animationTmpRank++;
				animationTmpRateBack = 0f;
				sprNowTrustExpGauge.transform.localScale = new Vector3(0f, sprNowTrustExpGauge.transform.localScale.y);
				DisplayRank(animationTmpRank, isYellowHeart: true);
				imgHeartColorTimer = 0f;
			}
			sprAfterTrustExpGauge.transform.localScale = new Vector3(animationTmpRateBack, sprNowTrustExpGauge.transform.localScale.y);
		}
		else
		{
			// On the final rank the back bar stops at the target ratio instead of filling
			// completely.
			if (animationTmpRateBack >= afterGaugeInfo.expRatio)
			{
				animationTmpRateBack = afterGaugeInfo.expRatio;
			}
			sprAfterTrustExpGauge.transform.localScale = new Vector3(animationTmpRateBack, sprNowTrustExpGauge.transform.localScale.y);
		}
		imgHeartColorTimer += Time.deltaTime;
		// Once more than 0.3 s have passed since the last rank step, the digits are redrawn each
		// frame in the pink style, so the yellow look lasts about 0.3 s.
		if (imgHeartColorTimer > 0.3f)
		{
			DisplayRank(animationTmpRank);
		}
		// Completion checks wait until the animated rank has caught up with the real rank.
		if (animationTmpRank < userCharaData.trustRank)
		{
			return;
		}
		if (userCharaData.isTrustMaxRank())
		{
			// At max rank the front bar is pinned full and the animated rank is set to the max.
			animationTmpRate = 1f;
			animationTmpRank = userCharaData.trustMaxRank;
			sprNowTrustExpGauge.transform.localScale = new Vector3(animationTmpRate, sprNowTrustExpGauge.transform.localScale.y);
		}
		if (animationTmpRateBack >= afterGaugeInfo.expRatio)
		{
			// Init re-reads the gauge from the updated character, so the next preview or animation
			// starts from the new state. Then the front bar is set to the final ratio and the
			// callback runs once, as isPlaying is cleared.
			Init(userCharaData);
			isPlaying = false;
			sprNowTrustExpGauge.transform.localScale = new Vector3(afterGaugeInfo.expRatio, 1f, 1f);
			if (callback != null)
			{
				callback();
			}
		}
	}

	private void Update()
	{
		if (isPlaying)
		{
			UpdateTrustRank();
		}
	}
}
