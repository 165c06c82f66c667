/*
 * Rotates tweenObject by a fixed Euler amount with iTween.RotateAdd, which adds addValue to
 * whatever rotation the object has when Play runs. Unlike the other tweens, this one sets no start
 * value. Calling Play twice with (0, 90, 0) therefore leaves the object turned 180 degrees.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenRotateAdd : Tweener
{

    [SerializeField]
    private Vector3 addValue = Vector3.zero;

    public bool isLocal;

    public override void Play()
    {
        base.Play();
        if (tweenObject == null)
        {
            return;
        }

        var hushArray = new List<object>();
        hushArray.Add("amount");
        hushArray.Add(addValue);

        hushArray.Add("time");
        hushArray.Add(time);
        hushArray.Add("delay");
        hushArray.Add(delay);
        hushArray.Add("easetype");
        hushArray.Add(easeType);
        hushArray.Add("looptype");
        hushArray.Add(loopType);
        // oncomplete is added only when there is a target to receive it.
        if (callbackTargetObject != null)
        {
            hushArray.Add("oncomplete");
            hushArray.Add(onFinishedCallback);
            hushArray.Add("oncompletetarget");
            hushArray.Add(callbackTargetObject);
        }
        hushArray.Add("ignoretimescale");
        hushArray.Add(isIgnoreTimeScale);

        iTween.RotateAdd(tweenObject, iTween.Hash(hushArray.ToArray()));

    }

    /// <summary>
    /// The new amount takes effect on the next Play; a tween that is already running keeps its old
    /// amount.
    /// </summary>
    public void SetAddValue(Vector3 addValue)
    {
        this.addValue = addValue;
    }

    public DebugTweenerInfo GetDebugTweenerInfo()
    {
        var info = new DebugTweenerInfo(this.isLocal, this.addValue, this.time, this.easeType, this.loopType, this.onFinishedCallback, this.callbackTargetObject, DebugTweenerInfo.TweenType.ROTATE_ADD);
        return info;
    }

}
