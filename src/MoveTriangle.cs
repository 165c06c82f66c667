/*
 * Moves the object around a closed triangle. positionArray repeats position1 at the end, giving
 * legs 1→2, 2→3 and 3→1. Update steps to the next leg once the object reaches the current leg's
 * end, then lerps along the leg.
 */
using UnityEngine;

public class MoveTriangle : GameAnimationBaseComponent
{
	[SerializeField]
	[Header("Position1(値の範囲:-170~170)")]
	private Vector3 position1;

	[SerializeField]
	[Header("Positin2(値の範囲:-170~170)")]
	private Vector3 position2;

	[SerializeField]
	[Header("Positin3(値の範囲:-170~170)")]
	private Vector3 position3;

	private Vector3[] positionArray;

	private Vector3 startPos;

	private Vector3 endPos;

	private int currentPosIndex;

	private void Start()
	{
		positionArray = new Vector3[4]
		{
			position1,
			position2,
			position3,
			position1
		};
	}

	private void Update()
	{
		// Unity's Vector3 == is approximate equality, so the leg advances only once the position
		// lands within a tiny distance of the leg's end.
		if (base.transform.localPosition == positionArray[currentPosIndex + 1])
		{
			// The index wraps to 0 once the last leg of positionArray has been completed.
			currentPosIndex = ((currentPosIndex < positionArray.Length - 2) ? (currentPosIndex + 1) : 0);
		}
		float num = 0f;
		if (num > 0.9f)
		{
			AppDebug.LogError("this.transform.localPosition ==" + base.transform.localPosition, "Develop");
			AppDebug.LogError("this.positionArray[this.currentPosIndex + 1] ==" + positionArray[currentPosIndex + 1], "Develop");
		}
		base.transform.localPosition = Vector3.Lerp(positionArray[currentPosIndex], positionArray[currentPosIndex + 1], num);
	}
}
