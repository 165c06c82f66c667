/*
 * Plays the serialized Animation on request and invokes the callback stored by Init from
 * FinishAnimation; each step skips when its target is null.
 */
using System;
using UnityEngine;

public class AnimationEndHandler : MonoBehaviour
{
	private Action callback;

	[SerializeField]
	private Animation animation;

	public void Init(Action callback)
	{
		this.callback = callback;
	}

	public void StartAnimation()
	{
		if (animation == null)
		{
			return;
		}
		animation.Play();
	}

	private void FinishAnimation()
	{
		if (callback == null)
		{
			return;
		}
		callback();
	}
}
