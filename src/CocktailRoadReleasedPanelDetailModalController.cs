/*
 * Shows the detail of a panel that is already released. Initialize reads the panel view from
 * CocktailRoadReleasedPanelDetailModalDisplayOption and fills the description, the panel sprite
 * and the effect text, with no cost or release buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class CocktailRoadReleasedPanelDetailModalController : ModalController
{
    [SerializeField] private SpriteAtlasUV sprPanel = null;
    [SerializeField] private Text txtPanelDescription = null;
    [SerializeField] private Text txtPanelEffectValue = null;
    [SerializeField] private Outline outlineTextPanelEffect = null;
    private MstCocktailRoadPanelData panelData;

    public override void Initialize()
    {
        base.Initialize();
        var dispOpt = GetOption<CocktailRoadReleasedPanelDetailModalDisplayOption>();
        var panelDataView = dispOpt.panelDataView;
        panelData = panelDataView.panelData;
        this.txtPanelDescription.text = this.panelData.panelEffectData.panelEffectDescription;
        this.sprPanel.spriteName = panelDataView.GetPanelImageName();
        SetPanelEffectText();
    }

    /// <summary>
    /// Sets the same effect text and outline colour as CocktailRoadModalBase.SetPanelEffectText,
    /// both taken from CocktailRoadContext.
    /// </summary>
    private void SetPanelEffectText()
    {
        this.txtPanelEffectValue.gameObject.SetActive(true);
        this.txtPanelEffectValue.text = CocktailRoadContext.GetPanelEffectText(this.panelData);
        this.outlineTextPanelEffect.effectColor = CocktailRoadContext.GetPanelOutlineColor(this.panelData);
    }

}
