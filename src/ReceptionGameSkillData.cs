/*
 * Pairs a deck slot with a card and one of its skills. Card data comes from the user card when one
 * is given, and otherwise from the supplied master card. The leader skill is read from whichever
 * of those was stored, while the unique skill always comes from the stored master card.
 */
using UnityEngine;

public class ReceptionGameSkillData
{
	public MstCardSkillData mstSkillData
	{
		get;
		private set;
	}

	public int deckIndex
	{
		get;
		private set;
	}

	public UserCardData userCardData
	{
		get;
		private set;
	}

	public MstCardData mstCardData
	{
		get;
		private set;
	}

	public ReceptionGameSkillData(int deckIndex, UserCardData userCardData, MstCardData mstCardData = null, bool isLearderSkill = false)
	{
		this.deckIndex = deckIndex;
		// At least one of userCardData and mstCardData must be non-null, because the skill is read
		// from whichever one was stored.
		if (userCardData != null)
		{
			this.userCardData = userCardData;
			this.mstCardData = userCardData.mstCardData;
		}
		else
		{
			this.mstCardData = mstCardData;
		}
		if (isLearderSkill)
		{
			if (userCardData != null)
			{
				mstSkillData = this.userCardData.leaderCardSkill;
			}
			else
			{
				mstSkillData = this.mstCardData.leaderCardSkill;
			}
		}
		else
		{
			mstSkillData = this.mstCardData.uniqueCardSkill;
		}
	}
}
