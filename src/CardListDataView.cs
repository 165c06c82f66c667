/*
 * Card list cell built on CardDataView that adds overlays for a shadow, a remove mark, a new badge
 * and a selected mark. Both Init overloads clear these overlays before the base class fills in the
 * card. SetSlotData and SetNewBadge then set them per slot.
 */
using System;
using UnityEngine;

public class CardListDataView : CardDataView
{
	[SerializeField]
	private GameObject shadow;

	[SerializeField]
	private GameObject objRemove;

	[SerializeField]
	private GameObject objNewBadge;

	[SerializeField]
	private GameObject objSelected;

	public override void Init(MstCardData mstCardData, Action<BaseDataView> callbackOnTap = null, Action<BaseDataView> callbackOnLongTap = null)
	{
		UtilComponent.SetActive(shadow, isActive: false);
		base.Init(mstCardData, callbackOnTap, callbackOnLongTap);
	}

	public override void Init(UserCardData userCardData, Action<BaseDataView> callbackOnTap = null, Action<BaseDataView> callbackOnLongTap = null)
	{
		// Selection and remove marks are cleared only for user cards. The badge follows the card's
		// isBadge flag, and keeps its previous state when the data is null.
		UtilComponent.SetActive(shadow, isActive: false);
		UtilComponent.SetActive(objSelected, isActive: false);
		UtilComponent.SetActive(objRemove, isActive: false);
		if (userCardData != null)
		{
			UtilComponent.SetActive(objNewBadge, userCardData.isBadge);
		}
		base.Init(userCardData, callbackOnTap, callbackOnLongTap);
	}

	public void SetSlotData(bool isSelected, bool isRemove, bool isShadow)
	{
		UtilComponent.SetActive(objSelected, isSelected);
		UtilComponent.SetActive(objRemove, isRemove);
		UtilComponent.SetActive(shadow, isShadow);
		((Behaviour)selectBtn).enabled = !isShadow;
	}

	public void SetNewBadge(bool isNewBadge)
	{
		UtilComponent.SetActive(objNewBadge, isNewBadge);
	}
}
