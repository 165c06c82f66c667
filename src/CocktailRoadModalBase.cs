/*
 * Shared base for the Cocktail Road panel modals that show a panel's image, effect and required
 * cost. ViewActionInstantiate fixes the order of setup. First the subclass's InitBase fills
 * panelDataView, panelData, userCardData and callbackReleasePanel from its display option, then
 * SetNeedItems lists the cost. Init then wires the close button and back callback and draws the
 * image, effect text, attribute change and status-dependent buttons. Every step after InitBase
 * reads those fields, so a subclass that leaves them unset makes the later steps hit null
 * references.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

/// <summary>
/// カクテルロード確認モーダルベース
/// </summary>
public abstract class CocktailRoadModalBase : ModalController
{
    [SerializeField] protected ButtonComponent closebtn = null;
	[SerializeField] protected Image imgPanel = null;
    [SerializeField] protected Text txtPanelEffectValue = null;
    [SerializeField] protected Outline outlineTextPanelEffect = null;
    [SerializeField] protected Text panelEffectDescriptionLabel = null;

    // パラメータ
    [SerializeField] protected GameObject objParams = null;
    [SerializeField] protected SpriteAtlasUV imgAttributeTitle = null;
    [SerializeField] protected Text nowParamLabel = null;
    [SerializeField] protected Text newParamLabel = null;

    /// <summary>
    /// Called with a release flag, the panel view and the card; the subclasses shown pass 0 for
    /// item release and 1 for crystal release.
    /// </summary>
    protected Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel;
    protected MstCocktailRoadPanelData panelData;
	protected CocktailRoadPanelDataView panelDataView;
    protected UserCardData userCardData;

    protected string panelmageNameStr;
    protected string panelEffectDescriptionStr;
    protected string itemImageNameStr;
    protected string itemCountStr;

    protected override void ViewActionInstantiate()
    {
        base.ViewActionInstantiate();
        InitBase();
        SetNeedItems();     // サブクラスで宣言
        Init();
    }

    protected virtual void InitBase()
    {
    }

    private void Init()
    {
        closebtn.BtnInit(CloseModal);
        SetOnBackCallback(CloseModal);

		SetPanelImage();
		SetPanelReleaseText();
        SetChangeParamInfo();
        // Runs last, after SetNeedItems, so subclasses can base button state on values
        // SetNeedItems stored.
        SetBtnAndMessagebyStatus();
    }

	private void SetPanelImage()
	{
        // A null image name keeps whatever sprite the prefab already shows.
        if (panelDataView.panelImageNameStr != null)
        {
            imgPanel.GetComponent<SpriteAtlasUV>().spriteName = panelDataView.panelImageNameStr;
        }
	}

    private void SetPanelReleaseText()
	{
        SetPanelEffectText();
		string panelEffectDescriptionStr = panelData.panelEffectData.panelEffectDescription;
		panelEffectDescriptionLabel.text = panelEffectDescriptionStr;
	}

    private void SetChangeParamInfo()
    {
        int effectType = panelData.panelEffectData.panelEffectType;
        switch (effectType)
        {
            // Only the three attribute effects show the before/after parameter block; any other
            // effect type hides it.
            case (int)DEFINE_APP.COMMON.ATTRIBUTE.SWEET:
            case (int)DEFINE_APP.COMMON.ATTRIBUTE.BITTER:
            case (int)DEFINE_APP.COMMON.ATTRIBUTE.FRESH:
                objParams.SetActive(true);
                string[] titleStrArr = new string[]{ "attribute_1", "attribute_2", "attribute_3"};
                // Maps SWEET, BITTER and FRESH by value minus one onto attribute_1 to
                // attribute_3. This assumes they are 1 to 3.
                int titleStrIndex = effectType - 1;
                imgAttributeTitle.spriteName = titleStrArr[titleStrIndex];

                int now = userCardData.GetAttributeValue((DEFINE_APP.COMMON.ATTRIBUTE)effectType);
                // The "##,000" format pads to at least three digits and groups thousands, so 5
                // shows as 005 and 1234 as 1,234. With a current value of 120 and an effect value
                // of 30, the two labels read 120 and 150.
                UtilComponent.SetLabel(nowParamLabel, now.ToString("##,000"));
                UtilComponent.SetLabel(newParamLabel, (now + panelData.panelEffectData.panelEffectValue).ToString("##,000"));
                break;
            default:
                objParams.SetActive(false);
                break;
        }
    }

    private void CloseModal()
    {
        HideModal();
    }

    protected void SetPanelEffectText()
    {
        txtPanelEffectValue.gameObject.SetActive(true);
        txtPanelEffectValue.text = CocktailRoadContext.GetPanelEffectText(panelData);
        outlineTextPanelEffect.effectColor = CocktailRoadContext.GetPanelOutlineColor(panelData);
    }

    protected abstract void SetNeedItems();
    protected abstract void SetBtnAndMessagebyStatus();
    protected abstract void ReleasePanel();
}
