/*
 * Inspector harness for the required TweenPositionTo. debugIndex chooses a pair of x-axis
 * endpoints, and isLocal decides whether the tweener moves in local or world space. SetValue
 * copies isLocal to the tweener and picks the matching numbers. Update pushes them while idle when
 * the settings differ, and feeds the live position into the debug info while playing. Start
 * records both the local and world position so Initialize can put the object back before each run.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPositionTo))]
public class DebugTweenPositionTo : DebugTweener
{
	private TweenPositionTo tweenPositionTo;

	private Vector3 to		= Vector3.one;
	private Vector3 from	= Vector3.zero;

	[SerializeField]
	private bool isLocal = false;
	private Vector3 startPosition = Vector3.zero;
	private Vector3 startLocalPosition = Vector3.zero;


	[SerializeField]
	private DEBUG_TWEEN_POSITION_INDEX debugIndex = DEBUG_TWEEN_POSITION_INDEX.NONE;
	private DEBUG_TWEEN_POSITION_INDEX beforeIndex = DEBUG_TWEEN_POSITION_INDEX.NONE;

	private bool beforeIsLocal;

	private enum DEBUG_TWEEN_POSITION_INDEX : int
	{
		NONE,
		OUT_IN_OUT,
		OUT_IN,
		IN_OUT,
		IN_IN,
	}

	protected override void Start()
	{
		if(tweenPositionTo == null)
		{
			tweenPositionTo = GetComponent<TweenPositionTo>();
		}

		// Both spaces are recorded because isLocal can be toggled between runs.
		startLocalPosition = transform.localPosition;
		startPosition = transform.position;

		base.Start();
	}

	protected override void Update()
	{
		if(isPlaying)
		{
			// Reads the position in the same space the tweener is animating, so the reported value
			// matches the motion.
			debugTweenerInfo.UpdateTransform(tweenPositionTo.isLocal ?  tweenPositionTo.tweenObject.transform.localPosition : tweenPositionTo.tweenObject.transform.position);
		}
		else if(beforeIndex != debugIndex || isLocal != beforeIsLocal)
		{
			SetValue();
			tweenPositionTo.SetValue(from, to);
		}
		beforeIndex = debugIndex;

		base.Update();
	}

	protected override void Initialize()
	{
		base.Initialize();

		transform.localPosition = startLocalPosition;
		// The world position is assigned last, so it decides the final placement if the parent has
		// moved since Start.
		transform.position = startPosition;

		tweenPositionTo.onFinishedCallback = "TweenFinish";
		tweenPositionTo.callbackTargetObject = gameObject;
	}

	protected override void Tween()
	{
		SetValue();
		tweenPositionTo.SetValue(from, to);

		debugTweenerInfo = tweenPositionTo.GetDebugTweenerInfo();
		SetDebugLabel();

		tweenPositionTo.Play();
	}
	
	private void SetValue()
	{
		// Copied before choosing values so the numbers picked below and the space the tweener
		// applies them in always agree.
		tweenPositionTo.isLocal = isLocal;
		switch(debugIndex)
		{
			case DEBUG_TWEEN_POSITION_INDEX.OUT_IN_OUT:
				{
					// Local values are 1000 times the world ones along x: OUT_IN_OUT runs 2500 →
					// -2500 locally or 2.5 → -2.5 in world space. IN_IN breaks that ratio with 200
					// versus 0.55.
					from = isLocal ? new Vector3(2500,0,0) : new Vector3(2.5f, 0f, 0f);
					to = isLocal ? new Vector3(-2500, 0, 0) : new Vector3(-2.5f, 0f, 0f);
				}
				break;
			case DEBUG_TWEEN_POSITION_INDEX.OUT_IN:
				{
					from = isLocal ? new Vector3(2500, 0, 0) : new Vector3(2.5f, 0f, 0f);
					to = isLocal ? new Vector3(0,0,0) : new Vector3(0f, 0f, 0f);
				}
				break;

			case DEBUG_TWEEN_POSITION_INDEX.IN_OUT:
				{
					from = isLocal ? new Vector3(0, 0, 0) : new Vector3(0f, 0f, 0f);
					to = isLocal ? new Vector3(2500,0,0) : new Vector3(2.5f, 0f, 0f);
				}
				break;

			case DEBUG_TWEEN_POSITION_INDEX.IN_IN:
				{
					from = isLocal ? new Vector3(200, 0, 0) : new Vector3(0.55f, 0f, 0f);
					to = isLocal ? new Vector3(-200, 0, 0) : new Vector3(-0.55f, 0f, 0f);
				}
				break;
		}
	}
}
