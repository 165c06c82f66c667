/*
 * Base component for the tween debug drivers, where the inspector booleans play and reset act as
 * buttons, detected on their false-to-true edge in Update. A play edge while idle sets isPlaying
 * and calls the subclass's Tween, which fills debugTweenerInfo and starts its tween; while
 * isPlaying, the flow label is refreshed every frame. Initialize clears both flags and isPlaying.
 * It runs from Start, from a reset edge while idle, and two seconds after TweenFinish. The shown
 * subclasses override Start and Update but call the base versions, so the edge logic keeps
 * running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DebugTweener : MonoBehaviour
{
    /// <summary>
    /// Set only here: true from a play edge until the next Initialize, and while true, further play
    /// and reset edges are ignored.
    /// </summary>
    protected bool isPlaying
    {
        get;
        private set;
    }
    [SerializeField]
    private bool play;
    [SerializeField]
    private bool reset;
    private bool beforePlay;
    private bool beforeReset;

    // UI
    public Text debugFixedValueText;
    public Text debugFlowValueText;
    protected DebugTweenerInfo debugTweenerInfo;

    protected virtual void Start()
    {
        Initialize();
    }

    protected virtual void Initialize()
    {
        // The boxes are cleared together with their previous values, so they show unticked and the
        // next tick gives a fresh false-to-true edge.
        beforePlay = false;
        play = false;
        beforeReset = false;
        reset = false;

        isPlaying = false;
    }

    protected virtual void Update()
    {
        // This refresh happens before the edge checks, so on the frame a run starts the label
        // comes from SetDebugLabel inside Tween instead.
        if (isPlaying)
        {
            UpdateDebugLabel();
        }

        // 0 >>> 1
        if (!beforePlay && play && !isPlaying)
        {
            isPlaying = true;
            CallTween();
        }
        beforePlay = play;

        // A reset during a run is ignored, yet beforeReset still follows the box, so it must be
        // ticked again after the run.
        if (!beforeReset && reset && !isPlaying)
        {
            Initialize();
        }
        beforeReset = reset;
    }

    public void CallTween()
    {
        Tween();
    }

    protected virtual void Tween()
    {
    }

    /// <summary>
    /// Nothing here calls it directly; the subclasses register the name "TweenFinish" as their
    /// tween's finish callback on this GameObject.
    /// </summary>
    private void TweenFinish()
    {
        StartCoroutine(WaitInitialize());
    }

    IEnumerator WaitInitialize()
    {
        // The pause keeps the finished pose on screen before the subclass Initialize restores the
        // start transform and allows play again.
        yield return new WaitForSeconds(2f);
        Initialize();
    }

    protected virtual void SetDebugLabel()
    {
        // Nothing is written if either label or the info object is missing, so a run without UI
        // still plays.
        if (debugFixedValueText == null || debugFlowValueText == null || debugTweenerInfo == null)
        {
            return;
        }

        // Builds the fixed description: isLocal, the from/to values for the tween type, then time,
        // easing, loop and callback. For a local POSITION tween the lines read LocalPositionFrom
        // and LocalPositionTo.
        debugFixedValueText.text = "IsLocal : " + debugTweenerInfo.isLocal + ", \n";
        string str = string.Empty;
        if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.ALPHA)
        {
            str = "AlphaFrom : " + debugTweenerInfo.alphaFrom + ", \n";
            str += "AlphaTo : " + debugTweenerInfo.alphaTo;
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.COLOR)
        {
            Color from = debugTweenerInfo.colorFrom;
            Color to = debugTweenerInfo.colorTo;
            str = "ColorFrom : " + "[R:" + from.r + " G:" + from.g + " B:" + from.b + " A:" + from.a + "], \n";
            str += "ColorTo : " + "[R:" + to.r + " G:" + to.g + " B:" + to.b + " A:" + to.a + "], \n";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.POSITION)
        {
            string typeStr = (debugTweenerInfo.isLocal) ? "LocalPosition" : "WorldPosition";
            Vector3 from = debugTweenerInfo.from;
            Vector3 to = debugTweenerInfo.to;
            str = typeStr + "From : " + "[X:" + from.x + " Y:" + from.y + " Z:" + from.z + "], \n";
            str += typeStr + "To : " + "[X:" + to.x + " Y:" + to.y + " Z:" + to.z + "], \n";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.ROTATE_TO)
        {
            string typeStr = (debugTweenerInfo.isLocal) ? "LocalEulerAngles" : "EulerAngles";
            Vector3 from = debugTweenerInfo.from;
            Vector3 to = debugTweenerInfo.to;
            str = typeStr + "From : " + "[X:" + from.x + " Y:" + from.y + " Z:" + from.z + "], \n";
            str += typeStr + "To : " + "[X:" + to.x + " Y:" + to.y + " Z:" + to.z + "], \n";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.ROTATE_ADD)
        {
            string typeStr = string.Empty;
            Vector3 v = debugTweenerInfo.addValue;
            str = typeStr + "addValue : " + "[X:" + v.x + " Y:" + v.y + " Z:" + v.z + "], \n";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.SCALE)
        {
            Vector3 from = debugTweenerInfo.from;
            Vector3 to = debugTweenerInfo.to;
            str = "ScaleFrom : " + "[X:" + from.x + " Y:" + from.y + " Z:" + from.z + "], \n";
            str += "ScaleTo : " + "[X:" + to.x + " Y:" + to.y + " Z:" + to.z + "], \n";
        }

        debugFixedValueText.text += str;
        debugFixedValueText.text += "Time : " + debugTweenerInfo.time + ", \n";
        debugFixedValueText.text += "EaseType : " + debugTweenerInfo.easeType + ", \n";
        debugFixedValueText.text += "LoopType : " + debugTweenerInfo.loopType + ", \n";
        debugFixedValueText.text += "OnComplete : " + debugTweenerInfo.onComplete + ", \n";
        debugFixedValueText.text += "OnCompleteTarget : " + debugTweenerInfo.onCompleteTarget + ".";

        UpdateDebugLabel();
    }

    protected virtual void UpdateDebugLabel()
    {
        if (debugFixedValueText == null || debugFlowValueText == null || debugTweenerInfo == null)
        {
            return;
        }

        string str = string.Empty;
        if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.ALPHA)
        {
            str = "AlphaNow : " + debugTweenerInfo.alphaNow;
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.COLOR)
        {
            Color now = debugTweenerInfo.colorNow;
            str = "ColorNow : " + "[R:" + now.r + " G:" + now.g + " B:" + now.b + " A:" + now.a + "], \n";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.POSITION)
        {
            Vector3 now = debugTweenerInfo.now;
            str = "PositionNow : " + "[X:" + now.x + " Y:" + now.y + " Z:" + now.z + "]";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.ROTATE_TO)
        {
            Vector3 now = debugTweenerInfo.now;
            str = "RotateNow : " + "[X:" + now.x + " Y:" + now.y + " Z:" + now.z + "]";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.ROTATE_ADD)
        {
            Vector3 now = debugTweenerInfo.now;
            str = "RotateNow : " + "[X:" + now.x + " Y:" + now.y + " Z:" + now.z + "]";
        }
        else if (debugTweenerInfo.tweenType == DebugTweenerInfo.TweenType.SCALE)
        {
            Vector3 now = debugTweenerInfo.now;
            str = "ScaleNow : " + "[X:" + now.x + " Y:" + now.y + " Z:" + now.z + "]";
        }

        // An unmatched type such as NONE leaves str empty and blanks the flow label.
        debugFlowValueText.text = str;
    }
}
