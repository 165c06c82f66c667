/*
 * Drives the required TweenAlphaTo from the inspector: the serialized debugIndex selects one of
 * six fixed from/to alpha pairs. SetValue writes that pair into the tweener whenever the choice
 * changes while nothing is playing, and again each time Tween starts playback. Start records the
 * graphic's alpha so Initialize can put it back before a run. While playing, Update copies the
 * graphic's live alpha into the base class's debug info.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TweenAlphaTo))]
public class DebugTweenAlphaTo : DebugTweener
{
	private TweenAlphaTo tweenAlphaTo;

	private float to = 1.0f;
	private float startAlpha;
	private float from	= 0f;

	private Graphic graphic;

	[SerializeField]
	private DEBUG_TWEEN_ALPHA_INDEX debugIndex = DEBUG_TWEEN_ALPHA_INDEX.NONE;
	private DEBUG_TWEEN_ALPHA_INDEX beforeIndex = DEBUG_TWEEN_ALPHA_INDEX.NONE;

	private enum DEBUG_TWEEN_ALPHA_INDEX : int
	{
		NONE,
		ONE_TO_ZERO,
		EIGHT_TO_THREE,
		HALF_TO_ZERO,
		ZERO_TO_HALF,
		THREE_TO_EIGHT,
		ZERO_TO_ONE,
	}

	protected override void Start()
	{
		if(tweenAlphaTo == null)
		{
			tweenAlphaTo = GetComponent<TweenAlphaTo>();
		}

		if(graphic == null)
		{
			graphic = tweenAlphaTo.graphic;
		}

		// Captured once, before base.Start, so every later Initialize restores the alpha the
		// graphic had when this component started.
		startAlpha = graphic.color.a;

		base.Start();
	}

	protected override void Update()
	{
		if(isPlaying)
		{
			debugTweenerInfo.UpdateAlpha(graphic.color.a);
		}
		else if(beforeIndex != debugIndex)
		{
			SetValue();
			tweenAlphaTo.SetValue(from, to);
		}
		// Updated after the check, so a new index is pushed to the tweener once, on the frame it
		// changes. A change made during playback is not pushed here, but Tween picks it up through
		// SetValue.
		beforeIndex = debugIndex;

		base.Update();
	}

	protected override void Initialize()
	{
		base.Initialize();

		Color startColor = graphic.color;
		startColor.a= startAlpha;
		graphic.color = startColor;

		// The tweener reports completion by calling a method named TweenFinish on this GameObject.
		tweenAlphaTo.onFinishedCallback = "TweenFinish";
		tweenAlphaTo.callbackTargetObject = gameObject;
	}

	protected override void Tween()
	{
		SetValue();
		tweenAlphaTo.SetValue(from, to);

		debugTweenerInfo = tweenAlphaTo.GetDebugTweenerInfo();
		SetDebugLabel();
		tweenAlphaTo.Play();
	}

	/// <summary>
	/// NONE matches no case, so from and to keep their previous values, which start as 0 and 1.
	/// </summary>
	private void SetValue()
	{
		switch(debugIndex)
		{
			case DEBUG_TWEEN_ALPHA_INDEX.ONE_TO_ZERO:
				{
					from		= 1f;
					to			= 0f;
				}
				break;

			case DEBUG_TWEEN_ALPHA_INDEX.EIGHT_TO_THREE:
				{
					from		= 0.8f;
					to			= 0.3f;
				}
				break;

			case DEBUG_TWEEN_ALPHA_INDEX.HALF_TO_ZERO:
				{
					from		= 0.5f;
					to			= 0f;
				}
				break;

			case DEBUG_TWEEN_ALPHA_INDEX.ZERO_TO_HALF:
				{
					from		= 0f;
					to			= 0.5f;
				}
				break;
			case DEBUG_TWEEN_ALPHA_INDEX.THREE_TO_EIGHT:
				{
					from		= 0.3f;
					to			= 0.8f;
				}
				break;

			case DEBUG_TWEEN_ALPHA_INDEX.ZERO_TO_ONE:
				{
					from		= 0f;
					to			= 1f;
				}
				break;
		}
	}
}
