using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a card skill's name, description and title tint from master data, and activates itself in
/// Initialize. FinishAnimation hands completion to the caller's callback. FinishAnimation2 hides
/// the object and restores the local position captured in Awake.
/// </summary>
public class GameCardSkillComponent : MonoBehaviour
{
	[SerializeField]
	private Text txtSkillName;

	[SerializeField]
	private Text txtSkilLDetail;

	[SerializeField]
	private Image imgSkillTitle;

	public Color[] imgColorArray;

	private Action finishCallBack;

	/// <summary>
	/// Captured in Awake so FinishAnimation2 can undo any movement made while the object was shown.
	/// </summary>
	private Vector3 defaultPos;

	private MstCardSkillData mstSkillData;

	private void SetAttributeColor()
	{
		Color color = Color.gray;
		// Targets 1 to 4 pick entries 0 to 3. Larger targets use the last color, so target 6 on a
		// five-entry array uses index 4.
		if (mstSkillData.skillTarget <= 4)
		{
			color = imgColorArray[mstSkillData.skillTarget - 1];
		}
		else
		{
			color = imgColorArray[imgColorArray.Length - 1];
		}
		imgSkillTitle.color = color;
	}

	private void Awake()
	{
		defaultPos = base.gameObject.transform.localPosition;
	}

	public void Initialize(MstCardSkillData mstCardSkillData, UserCardData cardData, Action finishCallBack)
	{
		mstSkillData = mstCardSkillData;
		txtSkillName.text = mstCardSkillData.skillName;
		txtSkilLDetail.text = mstCardSkillData.skillDescription;
		// SetAttributeColor at the end of this method overwrites this tint, so the final color is
		// the one it picks.
		SetSkillColor(mstCardSkillData.skillTarget);
		this.finishCallBack = finishCallBack;
		base.gameObject.SetActive(true);
		SetAttributeColor();
	}

	private void FinishAnimation()
	{
		finishCallBack();
	}

	private void FinishAnimation2()
	{
		base.gameObject.SetActive(false);
		base.transform.localPosition = defaultPos;
	}

	private void SetSkillColor(int targetAttribute)
	{
		imgSkillTitle.color = imgColorArray[targetAttribute - 1];
	}
}
