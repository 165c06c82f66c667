/*
 * Moves tweenObject from a set start point to a set end point with iTween. Play first snaps the
 * object to from, in local or world space according to isLocal. It then passes iTween the end
 * point with the same islocal flag, so both ends are read in one space.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenPositionTo : Tweener
{

    [SerializeField]
    private Vector3 from = Vector3.zero;
    [SerializeField]
    private Vector3 to = Vector3.one;

    public bool isLocal;


    public override void Play()
    {
        base.Play();
        if (tweenObject == null)
        {
            return;
        }

        // Snapping here means every Play restarts from the same point instead of from wherever the
        // object currently is.
        if (isLocal)
        {
            this.tweenObject.transform.localPosition = from;
        }
        else
        {
            this.tweenObject.transform.position = from;
        }

        var hushArray = new List<object>();
        hushArray.Add("position");
        hushArray.Add(to);
        hushArray.Add("islocal");
        hushArray.Add(isLocal);
        hushArray.Add("time");
        hushArray.Add(time);
        hushArray.Add("delay");
        hushArray.Add(delay);
        hushArray.Add("easetype");
        hushArray.Add(easeType);
        hushArray.Add("looptype");
        hushArray.Add(loopType);
        // Without a callback target, no oncomplete message is requested.
        if (callbackTargetObject != null)
        {
            hushArray.Add("oncomplete");
            hushArray.Add(onFinishedCallback);
            hushArray.Add("oncompletetarget");
            hushArray.Add(callbackTargetObject);
        }
        hushArray.Add("ignoretimescale");
        hushArray.Add(isIgnoreTimeScale);

        iTween.MoveTo(tweenObject, iTween.Hash(hushArray.ToArray()));


    }

    /// <summary>
    /// Lets other code read where the move will end without starting it.
    /// </summary>
    public Vector3 GetPositionTo()
    {
        return to;
    }

    public void SetValue(Vector3 from, Vector3 to)
    {
        this.from = from;
        this.to = to;
    }

    public DebugTweenerInfo GetDebugTweenerInfo()
    {
        var info = new DebugTweenerInfo(this.isLocal, this.from, this.to, this.time, this.easeType, this.loopType, this.onFinishedCallback, this.callbackTargetObject, DebugTweenerInfo.TweenType.POSITION);
        return info;
    }

}
