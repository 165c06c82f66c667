/*
 * Base for views of one road panel: subclasses set panelData, then SetPanelEffectText shows the
 * effect label with text and outline colour from CocktailRoadContext.
 */
using UnityEngine;

public class CocktailRoadPanelDataViewBase : PrefabBehaviour
{

	[SerializeField]
	protected UnityEngine.UI.Text txtPanelEffect;

	[SerializeField]
	protected UnityEngine.UI.Outline outlineTextPanelEffect;

	public MstCocktailRoadPanelData panelData
	{
		get;
		protected set;
	}

	protected void SetPanelEffectText()
	{
		txtPanelEffect.gameObject.SetActive(true);
		txtPanelEffect.text = CocktailRoadContext.GetPanelEffectText(panelData);
		outlineTextPanelEffect.effectColor = CocktailRoadContext.GetPanelOutlineColor(panelData);
	}
}
