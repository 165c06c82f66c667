/*
 * Fades a UI Graphic's alpha between two values with iTween. Play caches the graphic's current
 * color, then has iTween tween a plain float and send each step to SetAlpha on this object.
 * SetAlpha writes back only the alpha, so the RGB stays as it was when Play ran.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TweenAlphaTo : Tweener
{

    [SerializeField]
    private float from = 0f;
    [SerializeField]
    private float to = 1f;
    private Graphic _graphic = null;
    private Color color;

    /// <summary>
    /// The graphic is found lazily on tweenObject and cached. Play tests tweenObject for null first
    /// because this getter dereferences it.
    /// </summary>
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

    /// <summary>
    /// 再生
    /// </summary>
    public override void Play()
    {
        base.Play();

        if (tweenObject == null || graphic == null)
        {
            return;
        }
        color = graphic.color;

        // iTween.Hash pairs these entries as key, value, key, value, so each Add must stay next to
        // its partner.
        var hushArray = new List<object>();
        hushArray.Add("from");
        hushArray.Add(from);
        hushArray.Add("to");
        hushArray.Add(to);
        hushArray.Add("time");
        hushArray.Add(time);
        hushArray.Add("delay");
        hushArray.Add(delay);
        hushArray.Add("easetype");
        hushArray.Add(easeType);
        hushArray.Add("onupdate");
        hushArray.Add("SetAlpha");
        hushArray.Add("onupdatetarget");
        hushArray.Add(gameObject);
        hushArray.Add("looptype");
        hushArray.Add(loopType);
        // A completion message is requested only when a callback target is set.
        if (callbackTargetObject != null)
        {
            hushArray.Add("oncomplete");
            hushArray.Add(onFinishedCallback);
            hushArray.Add("oncompletetarget");
            hushArray.Add(callbackTargetObject);
        }
        hushArray.Add("ignoretimescale");
        hushArray.Add(isIgnoreTimeScale);

        iTween.ValueTo(tweenObject, iTween.Hash(hushArray.ToArray()));

    }

    /// <summary>
    /// iTween calls this on every step; for example, a cached color of (1, 0.5, 0, 1) with alpha
    /// 0.3 becomes (1, 0.5, 0, 0.3).
    /// </summary>
    public void SetAlpha(float alpha)
    {
        this.color.a = alpha;
        this.graphic.color = this.color;
    }

    public void SetValue(float from, float to)
    {
        this.from = from;
        this.to = to;
    }

    public DebugTweenerInfo GetDebugTweenerInfo()
    {
        var info = new DebugTweenerInfo(this.from, this.to, this.time, this.easeType, this.loopType, this.onFinishedCallback, this.callbackTargetObject, DebugTweenerInfo.TweenType.ALPHA);
        return info;
    }

}
