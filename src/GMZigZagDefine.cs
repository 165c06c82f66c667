/*
 * Holds the game's tuning values as public static mutable fields, which any code can read or
 * change at runtime; angles are in radians.
 */
using UnityEngine;

public class GMZigZagDefine {

	public static int cubesNumberinFirstRank = 90;

	public static int increaseCubesNumber = 18;

	public static int displayBlocksMaxNumber = 10;

	public static float firstExpectedValue = 18;

	public static float timeLimit = 60;

	public static float decreaseRate = 0.9f;

	public static int maxCubesInBlock = 10;

	public static float distanceCubes = 1;

	/// <summary>
	/// π/4 is 45 degrees, and π/2 below is 90 degrees.
	/// </summary>
	public static float radianCubes = Mathf.PI / 4;

	public static float radianPlayerRotation = Mathf.PI / 2;

	public static float rateChangeSpeedMarks = 0.5f;
}
