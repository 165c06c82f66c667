using UnityEngine;

/// <summary>
/// The ZigZag runner's locomotion: Locomotion's speed and turn, under the name its player uses.
/// </summary>
public class GMZigZagLocomotion : Locomotion
{
	public GMZigZagLocomotion(Animator animator) : base(animator)
	{
	}
}
