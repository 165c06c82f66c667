/*
 * Data holder that a tween returns for the debug drivers. Each constructor serves one tween family
 * (colour, from/to vectors, added vector, alpha): it first resets every field through Initialize,
 * then sets its own group plus the shared time, easing, loop, callback and type fields. The
 * matching now value starts at the from value and is updated through UpdateColor, UpdateAlpha or
 * UpdateTransform. DebugTweener reads tweenType to choose which group to print.
 */
using UnityEngine;

public class DebugTweenerInfo
{
    /// <summary>
    /// These defaults equal the values Initialize sets, and every constructor calls Initialize
    /// first.
    /// </summary>
    public bool isLocal = false;
    public Color colorFrom = Color.white;
    public Color colorTo = Color.black;
    public Color colorNow = Color.gray;
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;
    public Vector3 now = Vector3.zero;
    public Vector3 addValue = Vector3.zero;
    public float alphaFrom = 1f;
    public float alphaTo = 0f;
    public float alphaNow = 1f;
    public float time = 1f;
    public iTween.EaseType easeType = iTween.EaseType.easeOutExpo;
    public iTween.LoopType loopType;
    public string onComplete = string.Empty;
    public GameObject onCompleteTarget;

    /// <summary>
    /// Chooses which field group the labels print; NONE, left by Initialize, prints no group.
    /// </summary>
    public enum TweenType
    {
        NONE = 0,
        ALPHA,
        COLOR,
        POSITION,
        ROTATE_TO,
        ROTATE_ADD,
        SCALE,
    }
    public TweenType tweenType;

    public DebugTweenerInfo(Color colorFrom, Color colorTo, float time, iTween.EaseType easeType, iTween.LoopType loopType, string onComplete, GameObject onCompleteTarget, TweenType tweenType)
    {
        // Initialize runs first, so fields outside the colour group hold its defaults, for example
        // from at zero and to at one.
        Initialize();

        this.colorFrom = colorFrom;
        this.colorTo = colorTo;
        // colorNow starts equal to colorFrom, so the live label shows the start colour before the
        // first update.
        this.colorNow = this.colorFrom;
        this.time = time;
        this.easeType = easeType;
        this.loopType = loopType;
        this.onComplete = onComplete;
        this.onCompleteTarget = null;
        this.tweenType = tweenType;
    }

    /// <summary>
    /// isLocal changes the from/to label wording only for POSITION and ROTATE_TO; SCALE prints
    /// Scale either way.
    /// </summary>
    public DebugTweenerInfo(bool isLocal, Vector3 from, Vector3 to, float time, iTween.EaseType easeType, iTween.LoopType loopType, string onComplete, GameObject onCompleteTarget, TweenType tweenType)
    {
        Initialize();

        this.isLocal = isLocal;
        this.from = from;
        this.to = to;
        this.now = this.from;
        this.time = time;
        this.easeType = easeType;
        this.loopType = loopType;
        this.onComplete = onComplete;
        this.onCompleteTarget = onCompleteTarget;
        this.tweenType = tweenType;
    }

    /// <summary>
    /// now stays at zero from Initialize, since an added rotation has no from value; the live label
    /// shows zero until the first UpdateTransform.
    /// </summary>
    public DebugTweenerInfo(bool isLocal, Vector3 addValue, float time, iTween.EaseType easeType, iTween.LoopType loopType, string onComplete, GameObject onCompleteTarget, TweenType tweenType)
    {
        Initialize();

        this.isLocal = isLocal;
        this.addValue = addValue;
        this.time = time;
        this.easeType = easeType;
        this.loopType = loopType;
        this.onComplete = onComplete;
        this.onCompleteTarget = onCompleteTarget;
        this.tweenType = tweenType;
    }

    public DebugTweenerInfo(float alphaFrom, float alphaTo, float time, iTween.EaseType easeType, iTween.LoopType loopType, string onComplete, GameObject onCompleteTarget, TweenType tweenType)
    {
        Initialize();

        this.alphaFrom = alphaFrom;
        this.alphaTo = alphaTo;
        this.alphaNow = this.alphaFrom;
        this.time = time;
        this.easeType = easeType;
        this.loopType = loopType;
        this.onComplete = onComplete;
        this.onCompleteTarget = onCompleteTarget;
        this.tweenType = tweenType;
    }

    private void SetParams(bool isLocal, Color colorFrom, Color colorTo, Vector3 from, Vector3 to, float alphaFrom, float alphaTo, float time, iTween.EaseType easeType, iTween.LoopType loopType, string onComplete, GameObject onCompleteTarget, TweenType tweenType)
    {
        this.isLocal = isLocal;

        this.colorFrom = colorFrom;
        this.colorTo = colorTo;
        this.colorNow = this.colorFrom;
        this.from = from;
        this.to = to;
        this.now = this.from;
        this.alphaFrom = alphaFrom;
        this.alphaTo = alphaTo;
        this.alphaNow = this.alphaFrom;

        this.time = time;
        this.easeType = easeType;
        this.loopType = loopType;
        this.onComplete = onComplete;
        this.onCompleteTarget = onCompleteTarget;
        this.tweenType = tweenType;
    }

    /// <summary>
    /// Sets every field, with tweenType NONE and loopType none, so an object from any constructor
    /// starts from the same known state.
    /// </summary>
    private void Initialize()
    {
        this.isLocal = false;
        this.colorFrom = Color.white;
        this.colorTo = Color.black;
        this.colorNow = this.colorFrom;
        this.from = Vector3.zero;
        this.to = Vector3.one;
        this.now = this.from;
        this.alphaFrom = 1f;
        this.alphaTo = 0f;
        this.alphaNow = this.alphaFrom;
        this.time = 1f;
        this.easeType = iTween.EaseType.easeOutExpo;
        this.loopType = iTween.LoopType.none;
        this.onComplete = string.Empty;
        this.onCompleteTarget = null;

        tweenType = TweenType.NONE;
    }

    public void UpdateColor(Color color)
    {
        colorNow = color;
    }
    public void UpdateAlpha(float alpha)
    {
        alphaNow = alpha;
    }
    /// <summary>
    /// Stores the vector as given; the rotation driver passes local or world Euler angles and the
    /// scale driver passes local scale.
    /// </summary>
    public void UpdateTransform(Vector3 now)
    {
        this.now = now;
    }
}
