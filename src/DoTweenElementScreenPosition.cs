using UnityEngine;

/// <summary>
/// Slides the target in from hideOffset (in anchored units for a RectTransform, local units
/// otherwise) to where it was laid out, and back out.
/// </summary>
public class DoTweenElementScreenPosition : DoTweenElement
{
	public Vector2 hideOffset = new Vector2(0f, -200f);

	private bool isRecorded;
	private Vector2 showPosition;
	private Vector2 fromPosition;

	protected override void Prepare(bool isActive)
	{
		if (!isRecorded) {
			showPosition = GetPosition();
			isRecorded = true;
		}
		fromPosition = isActive ? showPosition + hideOffset : GetPosition();
	}

	protected override void Apply(bool isActive, float rate)
	{
		Vector2 to = isActive ? showPosition : showPosition + hideOffset;
		SetPosition(Vector2.LerpUnclamped(fromPosition, to, rate));
	}

	private Vector2 GetPosition()
	{
		var rect = target as RectTransform;
		if (rect != null) {
			return rect.anchoredPosition;
		}
		return target.localPosition;
	}

	private void SetPosition(Vector2 position)
	{
		var rect = target as RectTransform;
		if (rect != null) {
			rect.anchoredPosition = position;
			return;
		}
		target.localPosition = new Vector3(position.x, position.y, target.localPosition.z);
	}
}
