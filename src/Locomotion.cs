using UnityEngine;

/// <summary>
/// Hands a character's speed and turn (degrees) to its animator as the "Speed" and "Direction"
/// parameters that drive the locomotion blend.
/// </summary>
public class Locomotion
{
	private Animator animator;

	public Locomotion(Animator animator)
	{
		this.animator = animator;
	}

	public void Do(float speed, float direction)
	{
		animator.SetFloat("Speed", speed);
		animator.SetFloat("Direction", direction);
	}
}
