/*
 * Write-only helpers that scale the required path mover. distance adds value × path length / 24,
 * and speed sets value × length / 8. On a length of 240, distance 1 adds 10.
 */
using UnityEngine;
using WhiteCat.Paths;

[RequireComponent(typeof(MoveAlongPathWithSpeed))]
public class WhiteCatUtility : MonoBehaviour
{
	private MoveAlongPathWithSpeed _move;

	public MoveAlongPathWithSpeed move => _move ?? (_move = GetComponent<MoveAlongPathWithSpeed>());

	public float distance
	{
		set
		{
			MoveAlongPathWithSpeed moveAlongPathWithSpeed = move;
			moveAlongPathWithSpeed.distance += value * move.path.length / 24f;
		}
	}

	public float speed
	{
		set
		{
			move.speed = value * move.path.length / 8f;
		}
	}
}
