/// <summary>
/// Support-player profile that reports card values from userLeaderCard when it exists, and
/// otherwise from the profile's main-center card fields.
/// </summary>
public class ReceptionSupportInfo : UserProfileData
{
	// カード合計値
	public int cardTotalValue
	{
		get
		{
			if (this.userLeaderCard != null)
			{
				return this.userLeaderCard.totalValue;
			}
			else
			{
				return this.mainCenterCardAttributeValueSmile
				+ this.mainCenterCardAttributeValueCool
				+ this.mainCenterCardAttributeValuePassion;
			}
		}
	}

	// カード属性
	public int cardAttribute
	{
		get
		{
			if (this.userLeaderCard != null)
			{
				return this.userLeaderCard.mstCardData.attribute;
			}
			else
			{
				// The fallback attribute comes from the card master by mainCenterCardId.
				return Cache.mst.card[this.mainCenterCardId].attribute;
			}
		}
	}

	// リーダースキル
	public MstCardSkillData leaderSkill
	{
		get
		{
			// Null when the leader skill id is not in the master table.
			if (Cache.mst.cardSkill.ContainsKey(this.mainCenterCardLeaderSkillId))
			{
				return Cache.mst.cardSkill[this.mainCenterCardLeaderSkillId];
			}
			else
			{
				return null;
			}
		}
	}
	
	public bool IsLevelMax
	{
		get
		{
			return false;
		}
	}
	
    public ReceptionSupportInfo(AppData param) : base(param)
    {
    }

    public int GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE attribute)
	{
        if (userLeaderCard != null)
        {
            return this.userLeaderCard.GetAttributeValue(attribute);
        }

		// Without a leader card, SWEET maps to the Smile value, BITTER to Cool and FRESH to
		// Passion; any other attribute gives 0.
		switch (attribute)
		{
			case DEFINE_APP.COMMON.ATTRIBUTE.SWEET:
				return this.mainCenterCardAttributeValueSmile;

			case DEFINE_APP.COMMON.ATTRIBUTE.BITTER:
				return this.mainCenterCardAttributeValueCool;

			case DEFINE_APP.COMMON.ATTRIBUTE.FRESH:
				return this.mainCenterCardAttributeValuePassion;
			
			default:
				return 0;
		}
	}
}
