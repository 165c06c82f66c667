/*
 * Awake finds the path mover and sets its speed to path length divided by timesSpeed. Start then
 * places it at distanceRate of the path, so SetStartPoint must be called before Start.
 */
using UnityEngine;
using WhiteCat.Paths;

public class GameAnimationBaseComponent : MonoBehaviour
{
	[SerializeField]
	private MoveAlongPathWithSpeed moveAlongPathWithSpeed;

	[SerializeField]
	private float distanceRate;

	[SerializeField]
	private float timesSpeed = 1f;

	public float TimesSpeed()
	{
		return timesSpeed;
	}

	public void Awake()
	{
		if (moveAlongPathWithSpeed == null)
		{
			moveAlongPathWithSpeed = GetComponent<MoveAlongPathWithSpeed>();
		}
		moveAlongPathWithSpeed.speed = moveAlongPathWithSpeed.path.length / timesSpeed;
	}

	public void SetStartPoint(float addDistanceRate)
	{
		distanceRate += addDistanceRate;
	}

	private void Start()
	{
		// For example, distanceRate 0.25 on a path of length 400 starts at distance 100.
		moveAlongPathWithSpeed.distance = moveAlongPathWithSpeed.path.length * distanceRate;
	}
}
