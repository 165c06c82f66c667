using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// One animated part of a view: SetActive(true) plays it in from its hidden state, SetActive(false)
/// plays it out. The target's active state is left to the caller.
/// </summary>
public abstract class DoTweenElement : MonoBehaviour
{
	public Transform target;
	public float duration = 0.25f;
	public float delay = 0f;

	private Tween tween;
	private Action pendingCallback;
	private float progress;

	// Starting again ends the running play first, and its callback still runs.
	public void SetActive(bool isActive, Action callback = null, float delay = 0f)
	{
		Finish(true);
		if (target == null) {
			target = transform;
		}
		pendingCallback = callback;
		Prepare(isActive);
		progress = 0f;
		Apply(isActive, 0f);
		tween = DOTween.To(() => progress, x => { progress = x; Apply(isActive, x); }, 1f, duration)
			.SetEase(isActive ? Ease.OutCubic : Ease.InCubic)
			.SetDelay(this.delay + delay)
			.OnComplete(() => Finish(false));
	}

	private void Finish(bool isKill)
	{
		Tween running = tween;
		tween = null;
		if (isKill && running != null) {
			running.Kill();
		}
		Action cb = pendingCallback;
		pendingCallback = null;
		if (cb != null) {
			cb();
		}
	}

	private void OnDestroy()
	{
		if (tween != null) {
			tween.Kill();
			tween = null;
		}
		pendingCallback = null;
	}

	// Called once before a play starts, with the direction.
	protected virtual void Prepare(bool isActive) { }

	// rate runs from 0 to 1 over the play; appearing ends shown, disappearing ends hidden.
	protected abstract void Apply(bool isActive, float rate);
}
