/*
 * Drifts the object in a random direction inside a ±640 by ±360 box, bouncing off the edges, while
 * spinning about z in a random sense. Each bounce resets speed and spin to their random maximums.
 * Every frame both then shrink by 2/3, down to 0.3 units and 0.1 degree per frame.
 */
using UnityEngine;


public class GMCutInTriangle : MonoBehaviour
{
	float maxSpeed;
	float maxRot;
	[SerializeField]	float maxMovSpeed = 5f; //最大移動速度
	[SerializeField]	float maxRotDegSpeed = 1f;

	float nowSpeed;
	float nowRot;
	Vector2 moveVector = new Vector2();
	float signRot = 1f;
	Vector2 nowPos = new Vector2();

	void Start()
	{
		maxSpeed = Random.Range(2f, maxMovSpeed);
		float deg = Random.Range(1e-1f, maxRotDegSpeed);
		maxRot = deg * Mathf.PI/180f;

		nowSpeed = maxSpeed;
		nowRot   = maxRot;
		float rand = Random.Range(0f, Mathf.PI*2f);
		moveVector.x = Mathf.Cos(rand);
		moveVector.y = Mathf.Sin(rand);
		nowPos.x = Random.Range(-640f, 640f);
		nowPos.y = Random.Range(-360f, 360f);
		signRot = Random.Range(0, 100) < 50 ? -1f : +1f;
	}

	void Update()
	{
		nowPos += moveVector * nowSpeed;
		if(Mathf.Abs(nowPos.x) >= 640f)
		{
			moveVector.x = -moveVector.x;

			nowSpeed = maxSpeed;
			nowRot   = maxRot;
		}
		if(Mathf.Abs(nowPos.y) >= 360f)
		{
			moveVector.y = -moveVector.y;

			nowSpeed = maxSpeed;
			nowRot   = maxRot;
		}

		transform.localPosition = nowPos;

		// This z-axis quaternion holds sin and cos of half the angle, and multiplying it onto the
		// current rotation adds the turn each frame.
		float param = signRot*nowRot/2f;
		float qz = Mathf.Sin(param);
		float qw = Mathf.Cos(param);
		Quaternion rot = new Quaternion(0f, 0f, qz, qw);
		Quaternion cur = transform.localRotation;
		transform.localRotation = rot * cur;

		nowSpeed = nowSpeed * 2f/3f;
		if(nowSpeed < 0.3f)
		{
			nowSpeed = 0.3f;
		}
		nowRot   = nowRot * 2f/3f;
		if(nowRot < 0.0017453294f)
		{
			nowRot = 0.0017453294f;
		}
	}
}
