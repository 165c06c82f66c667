/*
 * Tweens a UI Graphic from one color to another. Play snaps the graphic to from, then iTween runs
 * a 0-to-1 ratio and sends each step to SetColor on this object, which blends every channel, alpha
 * included. Completion goes to callbackTargetObject when one is set, and to this object otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 色変更Tween
/// </summary>
public class TweenColorTo : Tweener
{

    [SerializeField]
    private Color from = Color.white;
    [SerializeField]
    private Color to = Color.black;

    private Graphic _graphic = null;

    public Graphic graphic
    {
        get
        {
            if (_graphic == null)
            {
                _graphic = tweenObject.GetComponent<Graphic>();
            }
            return _graphic;
        }
        private set
        {
            _graphic = value;
        }
    }

    public override void Play()
    {
        base.Play();

        if (tweenObject == null || graphic == null)
        {
            return;
        }

        // This makes the graphic start at from even before the first update arrives.
        graphic.color = from;

        iTween.ValueTo(tweenObject, iTween.Hash("from", 0F, "to", 1F, "time", time, "delay", delay, "easetype", easeType, "onupdate", "SetColor", "onupdatetarget", gameObject, "oncomplete", onFinishedCallback, "oncompletetarget", callbackTargetObject != null ? callbackTargetObject : gameObject, "ignoretimescale", isIgnoreTimeScale));
    }

    /// <summary>
    /// Blends each channel linearly; from white to black at ratio 0.25 gives (0.75, 0.75, 0.75, 1),
    /// since alpha is 1 at both ends.
    /// </summary>
    public void SetColor(float ratio)
    {
        var vec = to - from;
        graphic.color = new Color(from.r + vec.r * ratio, from.g + vec.g * ratio, from.b + vec.b * ratio, from.a + vec.a * ratio);
    }

    public void SetValue(Color from, Color to)
    {
        this.from = from;
        this.to = to;
    }

    public DebugTweenerInfo GetDebugTweenerInfo()
    {
        var info = new DebugTweenerInfo(this.from, this.to, time, this.easeType, this.loopType, this.onFinishedCallback, this.callbackTargetObject, DebugTweenerInfo.TweenType.COLOR);
        return info;
    }

}
