/*
 * Inspector harness for the required TweenColorTo. The serialized debugIndex picks a fixed from/to
 * colour pair, and SetValue builds it from 0–255 channel numbers scaled by calcVal. Update pushes
 * the pair to the tweener when the index changes while idle. While playing, Update reports the
 * graphic's live colour to the base class's debug info. Start stores the graphic's colour so
 * Initialize can reset it before each run, and Tween sets the pair again, takes fresh debug info,
 * labels it and plays.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TweenColorTo))]
public class DebugTweenColorTo : DebugTweener
{
	private TweenColorTo tweenColorTo;
	
	private Color from	= Color.white;
	private Color to		= Color.black;
	/// <summary>
	/// Converts 0–255 channel values to Unity's 0–1 range; for example 200 * calcVal = 200/255 ≈
	/// 0.784.
	/// </summary>
	private float calcVal = 1f/255f;
	private Color startColor;

	private Graphic graphic;

	[SerializeField]
	private DEBUG_TWEEN_COLOR_INDEX debugIndex = DEBUG_TWEEN_COLOR_INDEX.NONE;
	private DEBUG_TWEEN_COLOR_INDEX beforeIndex = DEBUG_TWEEN_COLOR_INDEX.NONE;

	private enum DEBUG_TWEEN_COLOR_INDEX : int
	{
		NONE,
		SAME_COLOR,
		RGBA_ALL_DOWN,
		RGBA_ALL_UP,
		ONLY_ALPHA_DOWN,
		ONLY_ALPHA_UP,
		ONLY_RGB_DOWN,
		ONLY_RGB_UP,
		G_UP_RB_DOWN,
		G_DOWN_RB_UP
	}

	protected override void Start()
	{
		if(tweenColorTo == null)
		{
			tweenColorTo = GetComponent<TweenColorTo>();
		}

		if(graphic == null)
		{
			graphic = tweenColorTo.graphic;
		}

		// Read once before base.Start; Initialize writes it back so each test run begins from the
		// original colour.
		startColor = graphic.color;

		base.Start();
	}

	protected override void Update()
	{
		if(isPlaying)
		{
			debugTweenerInfo.UpdateColor(graphic.color);
		}
		else if(beforeIndex != debugIndex)
		{
			SetValue();
			tweenColorTo.SetValue(from, to);
		}
		// Assigned after the comparison so an index change triggers exactly one SetValue while
		// idle; during playback the new pair is only applied when Tween runs.
		beforeIndex = debugIndex;

		base.Update();
	}

	protected override void Initialize()
	{
		base.Initialize();

		graphic.color = startColor;

		tweenColorTo.onFinishedCallback = "TweenFinish";
		tweenColorTo.callbackTargetObject = gameObject;
	}

	protected override void Tween()
	{
		SetValue();
		tweenColorTo.SetValue(from, to);

		debugTweenerInfo = tweenColorTo.GetDebugTweenerInfo();
		SetDebugLabel();
		tweenColorTo.Play();
	}
	
	/// <summary>
	/// NONE matches no case and leaves from and to as they were, initially white and black.
	/// SAME_COLOR uses cyan for both ends, so the colour stays constant for the whole run.
	/// </summary>
	private void SetValue()
	{
		switch(debugIndex)
		{
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.SAME_COLOR:
				{
					from = Color.cyan;
					to = Color.cyan;
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.RGBA_ALL_DOWN:
				{
					from = new Color(200 * calcVal, 150 * calcVal, 100 * calcVal, 1.0f);

					// Every channel falls: red goes from 200/255 ≈ 0.78 to 160/255 ≈ 0.63, blue
					// from 100 to 20, and alpha from 1.0 to 0.4.
					to = new Color(160 * calcVal, 110 * calcVal, 20 * calcVal, 0.4f );
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.RGBA_ALL_UP:
				{
					from = new Color(60 * calcVal, 160 * calcVal, 85 * calcVal, 0.4f);

					// Every channel rises, e.g. red 60 to 160 and alpha 0.4 to 1.0.
					to = new Color(160 * calcVal, 190 * calcVal, 205 * calcVal, 1.0f);
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.ONLY_ALPHA_DOWN:
				{
					from = new Color(200 * calcVal, 140 * calcVal, 0 * calcVal, 1.0f);

					// RGB (200, 140, 0) is identical at both ends, so only alpha moves, from 1.0
					// to 0.3; ONLY_ALPHA_UP is the same pair reversed.
					to = new Color(200 * calcVal, 140 * calcVal, 0 * calcVal, 0.3f);
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.ONLY_ALPHA_UP:
				{
					from = new Color(200 * calcVal, 140 * calcVal, 0 * calcVal, 0.3f);
					
					to = new Color(200 * calcVal, 140 * calcVal, 0 * calcVal, 1.0f);
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.ONLY_RGB_DOWN:
				{
					from = new Color(200 * calcVal, 140 * calcVal, 90 * calcVal, 1.0f);

					// Each RGB channel is halved (200→100, 140→70, 90→45) while alpha stays 1.
					to = new Color(100 * calcVal, 70 * calcVal, 45 * calcVal, 1f);
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.ONLY_RGB_UP:
				{
					from = new Color(80 * calcVal, 40 * calcVal, 10 * calcVal, 1.0f);

					// RGB rises from (80, 40, 10) to (200, 140, 80) at full alpha.
					to = new Color(200 * calcVal, 140 * calcVal, 80 * calcVal, 1.0f);
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.G_UP_RB_DOWN:
				{
					from = new Color(200 * calcVal, 50 * calcVal, 200 * calcVal, 1.0f);

					// Green climbs from 50 to 250 while red and blue fall, so the channels move in
					// opposite directions; G_DOWN_RB_UP below flips that pattern.
					to = new Color(80 * calcVal, 250 * calcVal, 100 * calcVal, 1.0f);
				}
				break;
			// ----------------------------------------------------------------
			case DEBUG_TWEEN_COLOR_INDEX.G_DOWN_RB_UP:
				{
					from = new Color(50 * calcVal, 180 * calcVal, 120 * calcVal, 1.0f);

					to = new Color(150 * calcVal, 70 * calcVal, 190 * calcVal, 1.0f);
				}
				break;
			// ----------------------------------------------------------------
		}
	}
}
