/*
 * Shows a floating count for a gained amount. Set fills the counter with a value, sprite format
 * and symbol chosen by type, then places and shows the indicator with its rising part hidden.
 * Update waits out any delay, starts a rise-and-fade tween lasting duration seconds, and calls
 * Hide once the timer passes duration. Hide either hands the indicator back through onHide for
 * reuse or asks the indicator manager to delete it. The coin type can play a coin effect first,
 * which sets that delay.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class RoomItemCountTextIndicator : RoomIndicatorBase
{
	const float DISPLAY_MIN_SCALE = 1f;
	const float SCALE_UP = 1.4f;
    [SerializeField]
    private GameObject objectRoot;
    [SerializeField]
    private EarningsCounter counter;
    [SerializeField]
    private float duration;
    [SerializeField]
    private string spriteNameFormatOfGold;
	[SerializeField]
    private string spriteNameFormatOfExp;
	[SerializeField]
    private string spriteNameFormatOfTrust;

	private bool isSetTween;
    
    private bool isTargetUI;
    private bool isEffect;
	private float delay;
	private float timer;

	private Action onHide;

	private GetCoinEffect coinEffect;

	public void Set(Vector3 emitPosition, bool isTargetUI, int value, string type, bool isEffect, Action onHide)
	{
		// All per-use state is reset so that a reused indicator starts over.
		this.isSetTween = false;
		this.isTargetUI = isTargetUI;
		this.isEffect = isEffect;
		this.timer = 0f;
		this.delay = 0f;
		this.onHide = onHide;

		// エフェクト破棄
		if(this.coinEffect != null)
			UtilComponent.SetActive(this.coinEffect.gameObject, false);

		// 設定
		var spriteType = string.Empty;
		var symbol = string.Empty;
		// An unknown type leaves counter.spriteNameFormat as it was, with an empty sprite type and
		// symbol.
		switch (type)
		{
			case "game_coin":
				spriteType = "g";
				SetGameCoinSettings();
				break;

			case "exp":
				spriteType = "exp";
				SetExpSettings();
				break;
			case "trust":
				symbol = "+";
				SetTrustSettings();
				break;
		}

		counter.Set(value, spriteType, symbol);

        // Room positions are converted to canvas space unless the target is UI or a tutorial is
        // running; in those cases emitPosition is used as given.
        if (!this.isTargetUI && !AppMgrs.tutorial.isTutorial)
		{
			emitPosition = context.MoveToCanvasFromRoomOffset(emitPosition);
		}

		transform.localPosition = emitPosition;
        transform.localScale = Vector3.one;
		SetActive(true);

		UpdateTransform();
		objectRoot.transform.SetLocalPositionY(0f);
		UtilComponent.SetActive(objectRoot, false);

		if(AppMgrs.tutorial.isTutorial)
		{
			AppMgrs.tutorial.AddMaskObject(this.transform, true);
		}
	}

	private void SetGameCoinSettings()
	{
		counter.spriteNameFormat = spriteNameFormatOfGold;

		// エフェクトを取得
		if(isEffect)
		{
			// シーンからリソースを取得
			if(this.coinEffect == null) this.coinEffect = PrefabBehaviour.Load<GetCoinEffect>("Prefabs/Parts/Room/GetCoinEffect", this.transform, true);

			// The effect object is created on first use and kept for later uses, and it is drawn
			// behind the count as the first sibling.
			if(this.coinEffect != null)
			{
				UtilComponent.SetActive(this.coinEffect.gameObject, true);

				this.coinEffect.transform.SetAsFirstSibling();
				this.coinEffect.transform.SetLocalScale(0.8f, 0.8f, 1f);
				this.coinEffect.Play();

				// 一旦止める処理 そうすると、数値が現在表示と違う物に上書きされてしまうため
				delay = 1.0f;
			}
		}
	}

	private void SetExpSettings()
	{
		counter.spriteNameFormat = spriteNameFormatOfExp;
	}

	private void SetTrustSettings()
	{
		counter.spriteNameFormat = spriteNameFormatOfTrust;
	}

	void Update()
	{
        UpdateTransform();
        if (isSetTween)
        {
            timer += Time.deltaTime;
            if (timer > duration)
            {
                Hide();
				return;
			}
        }
        else
        {
            // Delay starts at 0 unless the coin effect set it, so normally the tween begins on the
            // first frame, and the indicator stays visible for about delay plus duration.
            delay -= Time.deltaTime;
            if (delay <= 0f)
            {
				UtilComponent.SetActive(objectRoot, true);
                objectRoot.transform.DOLocalMoveY(60f, duration).SetEase(Ease.Linear);
                DOTween.To(() => 1f, (alpha) => counter.alpha = alpha, 0f, duration).SetEase(Ease.InCubic);
                isSetTween = true;
            }
        }
	}

    private void UpdateTransform()
    {
        if(!this.isTargetUI)
        {
            // Room-anchored counts grow with the room zoom but never drop below 1. A roomScale of
            // 0.5 with content scale 1 gives 0.7, clamped to 1, while a roomScale of 1 gives 1.4.
            var scale = Mathf.Max(DISPLAY_MIN_SCALE, context.roomScale * context.displayScale.content * SCALE_UP);
            transform.SetLocalScale(scale, scale, scale);
        }
    }

	/// <summary>
	/// コールバックが登録されているかで挙動を変える
	/// </summary>
	private void Hide()
	{
		// Deactivating first stops Update, so Hide runs once per use.
		SetActive(false);
		if (onHide != null)
		{
            onHide.Invoke();
		}
		else
		{
			context.indicatorManager.Delete(this);
		}
	}
}
