/*
 * Shows a card's level and three attribute values, each as base plus added amount, e.g. red 120
 * with bonus 30 shows 150. Smile shows red, passion blue and cool yellow. SetCardInfo reads the
 * card stored by Init.
 */
using UnityEngine;

public class CocktailRoadUserCardDataView : PrefabBehaviour
{
	private UserCardData userCardData;

	[SerializeField]
	private UnityEngine.UI.Text txtLevel;

	[SerializeField]
	private UnityEngine.UI.Text txtSmileParam;

	[SerializeField]
	private UnityEngine.UI.Text txtPassionParam;

	[SerializeField]
	private UnityEngine.UI.Text txtCoolParam;

	public void Init(UserCardData userCardData)
	{
		this.userCardData = userCardData;
		SetCardInfo();
	}

	public void SetCardInfo()
	{
		txtLevel.text = userCardData.level.ToString();
		txtSmileParam.text = string.Format("{0}", userCardData.attributeValueRed + userCardData.addAttributeValueRed);
		txtPassionParam.text = string.Format("{0}", userCardData.attributeValueBlue + userCardData.addAttributeValueBlue);
		txtCoolParam.text = string.Format("{0}", userCardData.attributeValueYellow + userCardData.addAttributeValueYellow);
	}
}
