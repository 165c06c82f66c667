/*
 * Plays a leader-skill cut-in for one card. Init makes the object visible, stores the skill and
 * the finish callback, loads the card's standing image, and fills in the skill name, description
 * and title background. FinishSkillCutInAnimation runs the stored callback and then destroys the
 * object, so Init must have run before it.
 */
using System;
using static DEFINE_APP.FILE;
using UnityEngine;
using UnityEngine.UI;

public class GameLeaderSkillCutIn : MonoBehaviour
{
	public Color[] txtColorArray;

    [SerializeField]
    private Text txtSkillName, txtSkillDescription;

    private MstCardSkillData skill;
    public GameImageView imgCardChara;

    [SerializeField]
    private Image imgSkillTitleBg;
    private Action finishCallBack;

	public void Init(MstCardSkillData skill, UserCardData userCardData, Action finishCallBack)
	{
		gameObject.SetActive(true);
		this.skill = skill;
		this.finishCallBack = finishCallBack;
		SetCharaImg(userCardData);
		SetSkillInfo();
	}

    private void SetCharaImg(UserCardData userCardData)
    {
        imgCardChara.LoadCardImage(IMAGE_TYPE.CARD_STAND, userCardData);
    }

	private void SetSkillInfo()
	{
		string skillName = skill.skillName;
		string skillDescription = skill.skillDescription;
		int num = skill.skillTarget;
		txtSkillName.text = skillName;
		txtSkillDescription.text = skillDescription;
		// The title background is recolored only when txtColorArray has at least skillTarget
		// entries. Otherwise it keeps the color it already had.
		if (txtColorArray.Length >= num)
		{
			Color[] array = new Color[4]
			{
				DEFINE_APP.COLOR.attrSweet,
				DEFINE_APP.COLOR.attrBitter,
				DEFINE_APP.COLOR.attrFresh,
				DEFINE_APP.COLOR.allAttrCustomerColor
			};
			Color color = Color.white;
			// Targets 1 to 4 pick from the local table; for example, target 2 gives attrBitter.
			// Any other value, including 0 or a negative one, gives white.
			if (num <= 4 && num > 0)
			{
				color = array[num - 1];
			}
			imgSkillTitleBg.color = color;
		}
	}

	private void FinishSkillCutInAnimation()
	{
		finishCallBack();
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
