/*
 * Debug driver for a TweenRotateTo on the same GameObject. In the inspector you pick one of six
 * preset yaw pairs and a local/world flag, and while idle a preset change is pushed to the tween
 * at once. When DebugTweener's play flag starts a run, Tween applies the preset, takes the tween's
 * info object, writes the label and plays. While playing, each frame copies the tweened object's
 * current Euler angles into the info for the live label, using local or world angles according to
 * the tween's flag.
 */
using UnityEngine;

[RequireComponent(typeof(TweenRotateTo))]
public class DebugTweenRotateTo : DebugTweener {
    private TweenRotateTo tweenRotateTo;

    [SerializeField]
    private bool isLocal;
    private Vector3 from = Vector3.zero;
    private Vector3 to = Vector3.one;

    private Vector3 startRotation;
    private Vector3 startLocalRotation;

    private enum DEBUG_TWEEN_ROTATION_INDEX {
        NONE,
        HALF_LESS_TO_HALF_ENOUGH,
        HALF_ENOUGH_TO_HALF_LESS,
        ONE_LOOP,
        ONE_LOOP_INVERSE,
        HALF_ENOUGH_TO_MORE_ENOUGH,
        HALF_LESS_TO_MORE_LESS,
    }
    [SerializeField]
    private DEBUG_TWEEN_ROTATION_INDEX debugIndex;
    private DEBUG_TWEEN_ROTATION_INDEX beforeIndex;
    private bool beforeIsLocal;

    /// <summary>
    /// The component is fetched before base.Start because base.Start runs Initialize, which writes
    /// the callback fields on tweenRotateTo.
    /// </summary>
    protected override void Start() {
        if (tweenRotateTo == null) {
            tweenRotateTo = GetComponent<TweenRotateTo>();
        }

        startLocalRotation = this.transform.localPosition;
        startRotation = this.transform.position;

        base.Start();
    }

    protected override void Update() {
        if (isPlaying) {
            debugTweenerInfo.UpdateTransform(tweenRotateTo.isLocal ? tweenRotateTo.tweenObject.transform.localEulerAngles : tweenRotateTo.tweenObject.transform.eulerAngles);
        } else {
            if (beforeIndex != debugIndex || this.isLocal != this.beforeIsLocal) {
                SetValue();
                tweenRotateTo.SetValue(from, to);
            }
        }

        // beforeIndex is updated every frame, even while playing, so a preset changed during a run
        // is only picked up by the next Tween call.
        beforeIndex = debugIndex;

        base.Update();
    }

    protected override void Initialize() {
        base.Initialize();

        this.transform.localPosition = startLocalRotation;
        this.transform.position = startRotation;

        tweenRotateTo.onFinishedCallback = "TweenFinish";
        tweenRotateTo.callbackTargetObject = this.gameObject;
    }

    protected override void Tween() {
        SetValue();

        tweenRotateTo.SetValue(from, to);
        debugTweenerInfo = tweenRotateTo.GetDebugTweenerInfo();

        SetDebugLabel();

        tweenRotateTo.Play();
    }

    private void SetValue() {
        tweenRotateTo.isLocal = isLocal;

        // NONE matches no case, so from and to keep their last values, which start as zero and
        // one.
        switch (debugIndex) {
            case DEBUG_TWEEN_ROTATION_INDEX.HALF_LESS_TO_HALF_ENOUGH:
                from = new Vector3(0f, 70f, 0f);
                to = new Vector3(0f, 250f, 0f);
                break;
            case DEBUG_TWEEN_ROTATION_INDEX.HALF_ENOUGH_TO_HALF_LESS:
                from = new Vector3(0f, 200f, 0f);
                to = new Vector3(0f, 40f, 0f);
                break;
            case DEBUG_TWEEN_ROTATION_INDEX.ONE_LOOP:
                from = Vector3.zero;
                to = new Vector3(0f, 360f, 0f);
                break;
            case DEBUG_TWEEN_ROTATION_INDEX.ONE_LOOP_INVERSE:
                from = new Vector3(0f, 360f, 0f);
                to = Vector3.zero;
                break;
            case DEBUG_TWEEN_ROTATION_INDEX.HALF_ENOUGH_TO_MORE_ENOUGH:
                from = new Vector3(0f, 200f, 0f);
                to = new Vector3(0f, 300f, 0f);
                break;
            case DEBUG_TWEEN_ROTATION_INDEX.HALF_LESS_TO_MORE_LESS:
                from = new Vector3(0f, 80f, 0f);
                to = new Vector3(0f, 20f, 0f);
                break;
        }
    }
}
