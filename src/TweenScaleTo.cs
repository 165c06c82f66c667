/*
 * Scales tweenObject's local scale from a set start value to a set end value with iTween.ScaleTo.
 * Play writes from first, so with the default from of zero the object grows out of nothing each
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenScaleTo : Tweener
{

    [SerializeField]
    private Vector3 from = Vector3.zero;
    [SerializeField]
    private Vector3 to = Vector3.one;

    public override void Play()
    {
        base.Play();
        if (tweenObject == null)
        {
            return;
        }
        this.tweenObject.transform.localScale = this.from;

        var hushArray = new List<object>();
        hushArray.Add("scale");
        hushArray.Add(to);
        hushArray.Add("time");
        hushArray.Add(time);
        hushArray.Add("delay");
        hushArray.Add(delay);
        hushArray.Add("easetype");
        hushArray.Add(easeType);
        hushArray.Add("looptype");
        hushArray.Add(loopType);
        // When no callback target is set, no completion message is requested.
        if (callbackTargetObject != null)
        {
            hushArray.Add("oncomplete");
            hushArray.Add(onFinishedCallback);
            hushArray.Add("oncompletetarget");
            hushArray.Add(callbackTargetObject);
        }
        hushArray.Add("ignoretimescale");
        hushArray.Add(isIgnoreTimeScale);

        iTween.ScaleTo(tweenObject, iTween.Hash(hushArray.ToArray()));
    }

    /// <summary>
    /// Both values are read at the next Play.
    /// </summary>
    public void SetValue(Vector3 from, Vector3 to)
    {
        this.from = from;
        this.to = to;
    }

    /// <summary>
    /// Scale is always local here, so the debug info reports false for the local flag.
    /// </summary>
    public DebugTweenerInfo GetDebugTweenerInfo()
    {
        var info = new DebugTweenerInfo(false, this.from, this.to, this.time, this.easeType, this.loopType, this.onFinishedCallback, this.callbackTargetObject, DebugTweenerInfo.TweenType.SCALE);
        return info;
    }

}
