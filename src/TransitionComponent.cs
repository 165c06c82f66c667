using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TransitionComponent : MonoBehaviour {

	public enum Status
	{
		NONE,
		TWEENING,
		TWEENING_OPEN,
		TWEENING_CLOSE,
		CLOSED,
		OPENED,
	}

	public float duration = 1.0f;		// 遷移にかける時間
	public AnimationCurve curve;		// 遷移にかけるカーブ
	public bool isAutoFadeOut = false;	// 勝手に閉じていくかどうか
	private float divisor = 1.0f;
	private Action endCb = null;
	public SpriteAtlasUV sprite;		// 黒塗りのスプライト
	public Canvas parentPanel;			// 親Canvas

	public bool isTween { get { switch (status) { case Status.TWEENING_OPEN: case Status.TWEENING_CLOSE: return true; default: return false; } } }	// 遷移中だったらtrue
	public Status status { get; private set; }

	void Start () {
		// divisor turns elapsed seconds into a 0..1 curve position; a zero duration makes it
		// infinite, so duration must be positive.
		divisor = 1.0f / duration;
		if (sprite == null)
		{
			sprite = this.GetComponent<SpriteAtlasUV>();
		}
		if (parentPanel == null)
		{
			parentPanel = this.GetComponentInParent<Canvas>();
		}
		if (isAutoFadeOut)
		{
			this.Close();
        }
    }

	/// <summary>
	/// 開ける
	/// </summary>
	/// <param name="endCb"></param>
	public void Open(Action endCb = null)
	{
        gameObject.SetActive(true);
        SetWidgetEnable(true);
		StartCoroutine(OpenIE(endCb));
	}

	/// <summary>
	/// 開ける
	/// </summary>
	/// <param name="endCb">End cb.</param>
	public IEnumerator OpenIE(Action endCb = null)
	{
		this.gameObject.SetActive(true);
        SetWidgetEnable(true);
        // Open expects the curve to start above 0.5, so a curve starting low is mirrored left to
        // right before it plays.
        if (curve.Evaluate(0.0f) <= 0.5f) { SetFlipCurve(); }
		this.endCb = endCb;
		yield return StartCoroutine(Tweening(true));
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	/// <param name="endCb">End cb.</param>
	public void Close(Action endCb = null)
	{
		if (Util.IsNullOrInactive(gameObject))	return;
		StartCoroutine(CloseIE(endCb));
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	public void Pause()
	{
		if (this.status == Status.TWEENING_OPEN) this.status = Status.OPENED;
		else if (this.status == Status.TWEENING_CLOSE) this.status = Status.CLOSED;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	/// <param name="endCb">End cb.</param>
	public IEnumerator CloseIE(Action endCb = null)
	{
        // Close expects the curve to start at or below 0.5, so a curve starting high is mirrored
        // first. Each flip replaces the stored curve, so later opens and closes reuse the mirrored
        // one.
        if (curve.Evaluate(0.0f) > 0.5f) { SetFlipCurve(); }
		this.endCb = endCb;
		yield return StartCoroutine(Tweening(false));
        if (AppMgrs.scene != null)AppMgrs.scene.CheckFrontActive(false);
    }

	/// <summary>
	/// 遷移の処理
	/// </summary>
	/// <param name="isOpen">If set to <c>true</c> Openのとき</param>
	/// <returns></returns>
	private IEnumerator Tweening(bool isOpen)
	{
        // 遷移ステータスを変更
        this.status = isOpen ? Status.TWEENING_OPEN : Status.TWEENING_CLOSE;
		float t = Time.time;
		// The loop also ends when isTween turns false, which Pause does by setting OPENED or
		// CLOSED early.
		while (Time.time - t < duration && isTween) {
            // The wait comes before the first evaluation, so the first colour is set one frame
            // after the start.
            yield return 0;
	        // アニメーションカーブからalpha(1-0)を算出
	        float val = curve.Evaluate((Time.time - t) * divisor);
            // The curve value is taken as alpha, so 1 gives a transparent overlay and 0 gives full
            // dark. For example, val 0.25 gives alpha 191.25 on the 0 to 255 scale.
            UtilComponent.SetSpriteAtlasUVColor(sprite, Util.ConvertColor(30, 30, 30, 255.0f - val * 255.0f));
        }
        // The callback runs before the final status is set, so inside it the status still reads as
        // tweening.
        if (endCb != null)	endCb();
        // 閉じるとき、ステータスを閉じたかどうか分かるようにラベルを変更する
        if (!isOpen)
        {
        SetWidgetEnable(false);
            status = Status.CLOSED;
        } else
        {
            status = Status.OPENED;
        }
	}

	/// <summary>
	/// 状態を強制的に変更する
	/// </summary>
	/// <param name="isOpen">If set to <c>true</c> Openのとき</param>
	public void ForceSet(bool isOpen)
	{
		float a = isOpen ? 255.0f : 0.0f;
		status = isOpen ? Status.OPENED : Status.CLOSED;
        // This passes alpha on the same 0 to 255 scale as Tweening; both go through the
        // same ConvertColor call.
        UtilComponent.SetSpriteAtlasUVColor(sprite, Util.ConvertColor(30, 30, 30, a));
		this.gameObject.SetActive(isOpen);
	}

	/// <summary>
	/// カーブを反転する
	/// </summary>
	private void SetFlipCurve()
	{
		curve = FlipCurve();
	}

	/// <summary>
	/// カーブを完全に反転する（左右）
	/// </summary>
	/// <returns></returns>
	private AnimationCurve FlipCurve () {
		AnimationCurve temp = new AnimationCurve ();
		for (int i = 0; i < curve.length; i++) {
			Keyframe key = curve [i];
			key.time = 1.0f - key.time;
			key.inTangent *= -1f;
			key.outTangent *= -1f;
			temp.AddKey (key);
		}
		return temp;
	}

    private void SetWidgetEnable(bool in_enableFlg) {
	    if (sprite) {
		    sprite.enabled = in_enableFlg;
	    }
	    if (parentPanel) {
		    parentPanel.enabled = in_enableFlg;
	    }
    }
}
