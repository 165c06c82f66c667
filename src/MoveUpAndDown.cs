/*
 * Ping-pongs between startPosition and endPosition. Start snaps to the start, and Update flips
 * isReverse on reaching either end, then lerps in the matching direction.
 */
using UnityEngine;

public class MoveUpAndDown : GameAnimationBaseComponent
{
	[SerializeField]
	[Header("開始位置X座標を指定(値の範囲:-170~170)")]
	private Vector3 startPosition;

	[SerializeField]
	[Header("終了位置X座標を指定(値の範囲:-170~170)")]
	private Vector3 endPosition;

	private bool isReverse;

	private void Start()
	{
		base.transform.localPosition = startPosition;
	}

	private void Update()
	{
		if (base.transform.localPosition == endPosition)
		{
			isReverse = true;
		}
		else if (base.transform.localPosition == startPosition)
		{
			isReverse = false;
		}
		float num = 0f;
		base.transform.localPosition = (isReverse ? Vector3.Lerp(endPosition, startPosition, num) : Vector3.Lerp(startPosition, endPosition, num));
	}
}
