/*
 * Debug driver for a TweenScaleTo on the same GameObject, built like the rotation driver. An
 * inspector preset picks the start and end scales, and while idle a preset change is pushed to the
 * tween straight away. Tween applies the preset and plays, and while playing the object's local
 * scale is copied into the info each frame for the live label.
 */
using UnityEngine;

[RequireComponent(typeof(TweenScaleTo))]
public class DebugTweenScaleTo : DebugTweener {
    private TweenScaleTo tweenScaleTo;

    private Vector3 from = Vector3.zero;
    private Vector3 to = Vector3.one;

    private Vector3 startScale;

    private enum DEBUG_TWEEN_SCALE_INDEX {
        NONE,
        ZERO_TO_ONE,
        ONE_TO_ZERO,
        ONE_TO_FREE,
        ZERO_TO_FREE,
    }
    [SerializeField]
    private DEBUG_TWEEN_SCALE_INDEX debugIndex;
    private DEBUG_TWEEN_SCALE_INDEX beforeIndex;

    protected override void Start() {
        if (tweenScaleTo == null) {
            tweenScaleTo = GetComponent<TweenScaleTo>();
        }

        // Recorded before base.Start, whose Initialize call writes it back, so the baseline is the
        // scale the object had when the component started.
        startScale = this.transform.localScale;

        base.Start();
    }

    protected override void Update() {
        if (isPlaying) {
            debugTweenerInfo.UpdateTransform(tweenScaleTo.tweenObject.transform.localScale);
        } else {
            if (beforeIndex != debugIndex) {
                SetValue();
                tweenScaleTo.SetValue(from, to);
            }
        }

        beforeIndex = debugIndex;

        base.Update();
    }

    protected override void Initialize() {
        base.Initialize();

        this.transform.localScale = startScale;

        tweenScaleTo.onFinishedCallback = "TweenFinish";
        tweenScaleTo.callbackTargetObject = this.gameObject;
    }

    protected override void Tween() {
        SetValue();

        tweenScaleTo.SetValue(from, to);
        debugTweenerInfo = tweenScaleTo.GetDebugTweenerInfo();

        SetDebugLabel();

        tweenScaleTo.Play();
    }

    private void SetValue() {
        // NONE matches no case, so from and to keep their previous values.
        switch (debugIndex) {
            case DEBUG_TWEEN_SCALE_INDEX.ZERO_TO_ONE:
                from = Vector3.zero;
                to = Vector3.one;
                break;
            case DEBUG_TWEEN_SCALE_INDEX.ONE_TO_ZERO:
                from = Vector3.one;
                to = Vector3.zero;
                break;
            case DEBUG_TWEEN_SCALE_INDEX.ONE_TO_FREE:
                from = Vector3.one;
                // The zero x squashes the object flat on that axis by the end of the run.
                to = new Vector3(0f, 0.8f, 0.9f);
                break;
            case DEBUG_TWEEN_SCALE_INDEX.ZERO_TO_FREE:
                from = Vector3.zero;
                to = new Vector3(0.7f, 1f, 0.4f);
                break;
        }
    }
}
