/*
 * Moves between two transforms. Update grows t as period × elapsed time, so period 2 makes each
 * leg last 0.5 seconds, then resets and flips direction once t passes 1. LateUpdate lerps forward
 * or back when isPingPong is set; otherwise it always lerps forward, jumping back to the start
 * each cycle.
 */
using UnityEngine;

public class old_MoveStraight : MonoBehaviour
{
	private float x;

	private float t;

	[SerializeField]
	private Transform startPoint;

	[SerializeField]
	private Transform endPoint;

	private bool isInverse;

	public float period = 2f;

	[SerializeField]
	private bool isPingPong = true;

	private void Update()
	{
		x += Time.deltaTime;
		t = period * x;
		if (t > 1f)
		{
			x = 0f;
			t = 0f;
			isInverse = !isInverse;
		}
	}

	private void LateUpdate()
	{
		if (isPingPong)
		{
			MovePingPong();
		}
		else
		{
			Move();
		}
	}

	private void MovePingPong()
	{
		if (!isInverse)
		{
			base.transform.localPosition = Vector3.Lerp(startPoint.localPosition, endPoint.localPosition, t);
		}
		else
		{
			base.transform.localPosition = Vector3.Lerp(endPoint.localPosition, startPoint.localPosition, t);
		}
	}

	private void Move()
	{
		base.transform.localPosition = Vector3.Lerp(startPoint.localPosition, endPoint.localPosition, t);
	}
}
