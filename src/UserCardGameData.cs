/*
 * Wraps a user card for play. It tracks the card's deck slot, support flag, leader and unique
 * skills, and skill-effect multipliers that accumulate over the game. GetScore builds the card's
 * effective value from its total value plus effect and same-attribute bonuses. It then passes that
 * value with the base score to GameCalculationFormula.Common.GetScore.
 */
using UnityEngine;

public class UserCardGameData
{
	public UserCardData userCardData
	{
		get;
		private set;
	}

	public int deckSlotIndex
	{
		get;
		private set;
	}

	public bool isSupportCard
	{
		get;
		private set;
	}

	/// <summary>
	/// Either 0.5 or 0, set by SetSameAttributeBonus.
	/// </summary>
	public float sameAttributeBonusValue;

	public MstCardSkillData mstLeaderCardSkillData
	{
		get;
		private set;
	}

	public MstCardSkillData mstUniqueCardSkillData
	{
		get;
		private set;
	}

	/// <summary>
	/// Accumulated as a fraction; two self effects of 20 give 0.4.
	/// </summary>
	public float timesEffectValueForSelfAttribute
	{
		get;
		private set;
	}

	public float timesEffectValueForAllAttribute
	{
		get;
		private set;
	}

	public int skillTriggerAddRatio
	{
		get;
		private set;
	}

	public int activeSkillRatio
	{
		get
		{
			// The unique skill's base trigger ratio plus every addition made so far.
			return userCardData.mstCardData.uniqueCardSkill.activeRatio + skillTriggerAddRatio;
		}
	}

	public UserCardGameData(UserCardData userCardData, int deckSlotIndex, bool isSupportCard = false)
	{
		this.userCardData = userCardData;
		this.deckSlotIndex = deckSlotIndex;
		mstLeaderCardSkillData = this.userCardData.leaderCardSkill;
		mstUniqueCardSkillData = this.userCardData.mstCardData.uniqueCardSkill;
		this.isSupportCard = isSupportCard;
		timesEffectValueForSelfAttribute = 0f;
		timesEffectValueForAllAttribute = 0f;
		// The card's own attribute always matches, so every card starts with the 0.5 bonus. Later
		// calls with another attribute reset the bonus to 0.
		SetSameAttributeBonus(userCardData.mstCardData.attribute);
	}

	public void SetCardSlotIndex(int index)
	{
		deckSlotIndex = index;
	}

	public void SetSameAttributeBonus(int customerAttribute)
	{
		if (customerAttribute == userCardData.mstCardData.attribute)
		{
			sameAttributeBonusValue = 0.5f;
		}
		else
		{
			sameAttributeBonusValue = 0f;
		}
	}

	public float GetScore(float baseScore)
	{
		int cardTotalValue = GetCardTotalValue();
		return GameCalculationFormula.Common.GetScore(cardTotalValue, baseScore);
	}

	private int GetCardTotalValue()
	{
		// Example: totalValue 1000, card attribute sweet, sweet 400, bitter 200, fresh 100, self
		// 0.2, all 0.1, same bonus 0.5. That gives 80 + 40 + 20 + 10 + 200, for 1350. Each bonus
		// is truncated to an int separately.
		int totalValue = userCardData.totalValue;
		int attributeValue = userCardData.GetAttributeValue((DEFINE_APP.COMMON.ATTRIBUTE)userCardData.mstCardData.attribute);
		int selfAttrBonus = (int)((float)attributeValue * timesEffectValueForSelfAttribute);
		int sweetBonus = (int)((float)userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.SWEET) * timesEffectValueForAllAttribute);
		int bitterBonus = (int)((float)userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.BITTER) * timesEffectValueForAllAttribute);
		int freshBonus = (int)((float)userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.FRESH) * timesEffectValueForAllAttribute);
		int effectBonus = selfAttrBonus + sweetBonus + bitterBonus + freshBonus;
		int sameAttrBonus = (int)((float)attributeValue * sameAttributeBonusValue);
		return totalValue + effectBonus + sameAttrBonus;
	}

	/// <summary>
	/// Scales only the card's own attribute value. For example, 400 × 1.5 gives 600.
	/// </summary>
	public int GetScoreValueBySkillEffect(float value)
	{
		int attributeValue = userCardData.GetAttributeValue((DEFINE_APP.COMMON.ATTRIBUTE)userCardData.mstCardData.attribute);
		return (int)((float)attributeValue * value);
	}

	public void SetEffectValue(float value, bool isForAllAttribute = false)
	{
		// value is a percentage that adds to the running multiplier; 30 adds 0.3. Nothing here
		// resets it.
		if (!isForAllAttribute)
		{
			timesEffectValueForSelfAttribute += value / 100f;
		}
		else
		{
			timesEffectValueForAllAttribute += value / 100f;
		}
	}

	public void SetSkillTrigerAddRatio(int value)
	{
		// Additive; each call raises activeSkillRatio by value.
		skillTriggerAddRatio += value;
	}
}
