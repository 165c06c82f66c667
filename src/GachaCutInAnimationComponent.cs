/*
 * Runs one card cut-in. Init shows the object, resets the skip flags, starts the card animation
 * and wires two buttons. CutInCardNameAnimationStart shows the card name and the skip-to-result
 * button. Both buttons do nothing until OnEnableSkipCutin is called. After that, the first button
 * press sets isFadeOut and tells the phase component once, either to continue or to skip to the
 * result. FinishFadeOut hides the card, clears the listed sprites, objects and particles, and
 * deactivates the object so the next Init starts clean.
 */
using UnityEngine;

public class GachaCutInAnimationComponent : PrefabBehaviour
{
    [SerializeField] private GachaCutInCardComponent cutInCard;
    [SerializeField] private GachaCutInCardNameComponent cutInCardName;
    [SerializeField] public ButtonComponent btnSkipCutin;
    [SerializeField] private ButtonComponent btnSkipResult;
    [Header("プラチナオーダーの時に動作させないパーティクル")] 
    [SerializeField] private GameObject[] particleArrayDontWorkInPlatinumOrder;
    
    [Header("カットイン演出終了時にalphaを0に戻すもの")] 
    [SerializeField] private SpriteRenderer[] sprResetAlphaArray;
    [Header("カットイン演出終了時にactiveをfalseにするもの")] 
    [SerializeField] private GameObject[] objUnActivateArray;

    [Header("カットイン演出終了時に停止するparticle")] 
    [SerializeField] private ParticleSystem[] particleArray;

    public GachaPhase03Component phaseComponent { get; private set; }

    private bool isEnableCutinSkip;
    public void Init(GachaPhase03Component phaseComponent, GachaAnimationUnitData unitData, DEFINE_APP.GACHA.CUT_IN_CARD_ICON iconId)
    {
        UtilComponent.SetActive(this.gameObject, true);
        UtilComponent.SetActive(this.cutInCardName, false);
        int characterId = unitData.itemId;
        this.phaseComponent = phaseComponent;
        // These objects are set active exactly when the order is not platinum.
        UtilComponent.SetActive(this.particleArrayDontWorkInPlatinumOrder, !unitData.gachaAnimationData.isPlatinumOrder);
        this.cutInCard.Init(this, unitData);
        this.cutInCardName.Init(characterId, iconId);
        this.cutInCard.AnimationStart();
        // Both flags are reset on each Init because the component is reused for each card.
        this.isEnableCutinSkip = false;
        this.isFadeOut = false;
        // The cut-in skip button plays no sound effect.
        this.btnSkipCutin.seId = DEFINE_APP.SE_ID.NONE;
        this.btnSkipCutin.BtnInit(OnEndCutin ,ButtonComponent.Trigger.OnClick);
        this.btnSkipResult.BtnInit(OnSkipToResult, ButtonComponent.Trigger.OnClick);
        // Hidden until CutInCardNameAnimationStart shows it.
        UtilComponent.SetActive(this.btnSkipResult, false);
    }

    public void CutInCardNameAnimationStart()
    {
        UtilComponent.SetActive(this.btnSkipResult, true);
        UtilComponent.SetActive(this.cutInCardName, true);
        this.cutInCardName.AnimationStart();
    }

    public void CutInCardNameAnimationOut()
    {
        this.cutInCardName.AnimationOut();
    }

    public void FinishFadeOut()
    {
        this.cutInCard.Disappear();
        Reset();
        UtilComponent.SetActive(this.gameObject, false);
    }

    public void OnEnableSkipCutin()
    {
        this.isEnableCutinSkip = true;
    }

    private bool isFadeOut;

    public void OnEndCutin()
    {
        // isFadeOut makes the two handlers one-shot per Init; a click before skipping is enabled
        // is ignored and does not set the flag.
        if (this.isFadeOut) { return; }
        if (!this.isEnableCutinSkip) { return; }
        this.isFadeOut = true;
        this.phaseComponent.CutInWillDisappear();
    }

    public void OnSkipToResult()
    {
        if (this.isFadeOut) { return; }
        if (!this.isEnableCutinSkip) { return; }
        this.isFadeOut = true;
        this.phaseComponent.OnSkipToResult();
    }

    private void Reset()
    {
        for(int i = 0; i < this.particleArray.Length; i++)
        {
            this.particleArray[i].Stop();
        }

        for (int i = 0; i < this.sprResetAlphaArray.Length; i++)
        {
            // Keeps RGB and sets only alpha to 0, so the next fade-in starts from invisible with
            // the same tint.
            Color defaultColor = this.sprResetAlphaArray[i].color;
            this.sprResetAlphaArray[i].color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0.0f);
        }

        for (int i = 0; i < this.objUnActivateArray.Length; i++)
        {
            UtilComponent.SetActive(this.objUnActivateArray[i], false);
        }
    }
}
