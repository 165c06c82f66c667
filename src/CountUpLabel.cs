/*
 * Animates a UI Text from a start integer to an end integer over `time` seconds, after an optional
 * delay, and then fires an end callback. InitCountUp arms the state. Update advances it each frame
 * while isActive is true, and SkipCountUp jumps straight to the final value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountUpLabel : ContentsBehaviour
{
	public bool isActive { get; private set; }
	public float time = 1.0f;
	public float delayTime = 0.0f;
	public Text countUpLabel;
	public string countUpFormat = "{0}";
	public bool useLeadingAndSeparatFormat = false;
	public int leadingAndSpreadLength = 9;
	private int startValue, endValue;
	private float now;
	private System.Action actionEnd;

	public void InitCountUp(int startValue, int endValue, System.Action actionEnd = null)
	{
		this.startValue = startValue;
		this.endValue = endValue;
		this.actionEnd = actionEnd;
		// now starts negative, so the first delayTime seconds are spent counting up to zero while
		// the label is left unchanged.
		now = -delayTime;
		isActive = true;
	}

	public void SkipCountUp()
	{
		now = time;
		EndCountUp();
	}

	void Update()
	{
		if (isActive) {
			UpdateCountUp ();
		}
	}

	void UpdateCountUp()
	{
		now += Time.deltaTime;
		if (now <= 0.0f) {
			return;
		}
		float per = now / time;
		// This is linear interpolation. With start 0, end 100, time 1 and now 0.25, per is 0.25
		// and the label shows 25; the cast truncates toward zero.
		int now_in_time = (int)(startValue * (1.0f - per) + endValue * per);
		DisplayValue (now_in_time);
		// The final frame always shows endValue exactly, and the end callback is cleared before it
		// runs so it fires only once.
		if (now > time) {
			now = time;
			EndCountUp ();
		}
	}

	void DisplayValue(int value)
	{
		// Either a helper pads and separates the digits to leadingAndSpreadLength, or
		// string.Format fills {0} in countUpFormat with the value.
		if (useLeadingAndSeparatFormat) {
			UtilComponent.SetLabel(countUpLabel, Util.GetLeadingAndSeparatFormatValue (value, leadingAndSpreadLength));
		} else {
			UtilComponent.SetLabel(countUpLabel, string.Format (countUpFormat, value));
		}
	}

	void EndCountUp()
	{
		DisplayValue (endValue);
		isActive = false;
		if (actionEnd != null) {
			System.Action action = actionEnd;
			actionEnd = null;
			action ();
		}
	}
}
