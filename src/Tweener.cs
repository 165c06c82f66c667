using UnityEngine;


/// <summary>
/// ゲーム的Tween系基底クラス
/// </summary>
public class Tweener : ContentsBehaviour
{

    /// <summary>
    /// Duration of the tween as passed to iTween as "time".
    /// </summary>
    public float time = 30F;
    public string onFinishedCallback = string.Empty;
    public iTween.EaseType easeType = iTween.EaseType.easeOutExpo;
    public bool isIgnoreTimeScale;
    public GameObject tweenObject;
    public float delay;
    public GameObject callbackTargetObject;
    public iTween.LoopType loopType;
    public bool isTweenAwake;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Awake()
    {
        // When isTweenAwake is set, the tween starts from Awake, before Start runs.
        if (isTweenAwake)
        {
            Play();
        }
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 再生
    /// </summary>
    public virtual void Play()
    {
        // Subclasses call this first. It returns only from itself, so each subclass checks
        // tweenObject again before using it.
        if (tweenObject == null)
        {
            return;
        }
    }

    public override void OnDestroy()
    {

        // Stops iTween tweens on this component's own gameObject when it is destroyed.
        iTween.Stop(this.gameObject);
    }

}
