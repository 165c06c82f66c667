using UnityEngine;

/// <summary>
/// Drives the ZigZag runner's animator from its speed and turn (degrees).
/// </summary>
public class GMZigZagLocomotion
{
	private Animator animator;

	public GMZigZagLocomotion(Animator animator)
	{
		this.animator = animator;
	}

	public void Do(float speed, float direction)
	{
		animator.SetFloat("Speed", speed);
		animator.SetFloat("Direction", direction);
	}
}
