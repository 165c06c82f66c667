/*
 * Drives a three-stage gacha reveal. Initialize stores the animation data and chains phase01 and
 * phase02 so that each one's completion starts the next step, and StartAnimation records the final
 * callback before showing phase one. Control runs from phase01 to StepPhase02, then phase02 to
 * StepPhase03 with the glass array, then phase03 to FinishAnimation, which calls the stored
 * callback. Light and lens-flare particles play only for platinum orders. The white-sprite fades
 * are public DOTween helpers. Initialize must run before StartAnimation, since both the data and
 * the phase links are set there.
 */
using UnityEngine;
using DG.Tweening;

public class GachaAnimationController : ContentsBehaviour
{
    [SerializeField] private GachaPhase01Component phase01;
    [SerializeField] private GachaPhase02Component phase02;
    [SerializeField] private GachaPhase03Component phase03;

    [SerializeField] private ParticleSystem particleLightRainbow;
    [SerializeField] private ParticleSystem particleLightWhite;
    [SerializeField] private ParticleSystem particleLensFlare;
    [SerializeField] private SpriteRenderer whiteInImage;

    public GachaAnimationData gachaAnimationData { get; private set; }

    private System.Action callbackFinishAnimation;

    public void Initialize(GachaAnimationData gachaAnimationData)
    {
        AppDebug.LogError("GachaAnimationController.Initialize", "Develop");
        this.gachaAnimationData = gachaAnimationData;

        // phase03 is not linked here because its Init needs the glass array that phase02 hands to
        // StepPhase03.
        phase01.Init(StepPhase02);
        phase02.Init(StepPhase03);
    }

    public void StartAnimation(System.Action callbackFinishAnimation)
    {
        // Kept in a field so FinishAnimation, reached later through phase03's end callback, can
        // call it.
        this.callbackFinishAnimation = callbackFinishAnimation;        
        StepPhase01();
    }

    public void FinishAnimation()
    {
        // For platinum orders the light restarted in StepPhase03 and the lens flare started in
        // StepPhase02 are still playing, so both are stopped before control is handed back.
        if (this.gachaAnimationData.isPlatinumOrder)
        {
            this.ParticleLightStop();
            this.ParticleLensFlareStop();
        }

        if (this.callbackFinishAnimation != null)
        {
            this.callbackFinishAnimation();
        }
    }

    private void StepPhase01()
    {
        UtilComponent.SetActive(this.phase01, true);
        this.ParticleLightPlay();
        this.phase01.WaitAnimationStart();
    }

    private void StepPhase02()
    {
        UtilComponent.SetActive(this.phase01, false);
        UtilComponent.SetActive(this.phase02, true);
        // During phase two the light particles are swapped for the lens flare, but only on
        // platinum orders.
        if (this.gachaAnimationData.isPlatinumOrder)
        {
            this.ParticleLightStop();
            this.ParticleLensFlarePlay();
        }
        this.phase02.AnimationStart();
    }

    private void StepPhase03(GachaGlassComponent[] glassArray)
    {
        UtilComponent.SetActive(this.phase02, false);
        UtilComponent.SetActive(this.phase03, true);
        this.ParticleLightPlay();
        this.phase03.Init(glassArray, FinishAnimation);
        this.phase03.AnimationStart();
    }

    public void ParticleLightPlay()
    {
        if (this.gachaAnimationData.isPlatinumOrder)
        {
            // Every door type other than RAINBOW falls through to the white particle.
            if (this.gachaAnimationData.doorEffectType.Equals(DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.RAINBOW))
            {
                this.particleLightRainbow.Play();
            }
            else
            {
                this.particleLightWhite.Play();
            }
        }
    }

    public void ParticleLightStop()
    {
        // Uses the same rainbow-or-white choice as ParticleLightPlay but has no platinum check;
        // both callers in this class call it only inside one.
        if (this.gachaAnimationData.doorEffectType.Equals(DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.RAINBOW))
        {
            this.particleLightRainbow.Stop();
        }
        else
        {
            this.particleLightWhite.Stop();
        }
    }

    public void ParticleLensFlarePlay()
    {
        if (this.gachaAnimationData.isPlatinumOrder)
        {
            this.particleLensFlare.Play();
        }
    }

    public void ParticleLensFlareStop()
    {
        if (this.gachaAnimationData.isPlatinumOrder)
        {
            this.particleLensFlare.Stop();
        }
    }

    public void WhiteShow(bool isShow)
    {
        // Sets alpha at once with no tween, for example to reset the sprite before WhiteIn.
        UtilComponent.SetSpriteRendererAlpha(this.whiteInImage, isShow ? 1.0f : 0.0f);
    }

    public void WhiteIn(System.Action cb = null, float duration = 0.2f)
    {
        // The callback runs only when the fade finishes; by default the fade in takes 0.2 s and
        // the fade out 0.4 s.
        DG.Tweening.ShortcutExtensions43.DOFade(this.whiteInImage, 1.0f, duration).OnComplete(() =>
        {
            if (cb != null)
            {
                cb();
            }
        });
    }
    
    public void WhiteOut(System.Action cb = null, float duration = 0.4f)
    {        
        DG.Tweening.ShortcutExtensions43.DOFade(this.whiteInImage, 0.0f, duration).OnComplete(() =>
        {
            if (cb != null)
            {
                cb();
            }
        });
    }

    public void WhiteInToOut(System.Action cb = null, float duration = 0.5f)
    {
        // The same duration drives both halves, so the default is 0.5 s in plus 0.5 s out, about
        // 1.0 s, and cb runs after the fade out.
        WhiteIn(() =>{ WhiteOut(cb, duration); }, duration);
    }
}
