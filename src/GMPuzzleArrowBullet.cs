/*
 * A thrown arrow that turns its sprite to face its flight direction and, on hitting a unit, calls
 * RemoveThis(-1) on that unit's info.
 */
using UnityEngine;
using UnityEngine.UI;

/*
	@ brief プレイヤーが発射する矢

	GMPuzzleArrowBullet
 */
public class GMPuzzleArrowBullet : GMPuzzleThrowObject
{
	public GMPuzzleArrowBullet()
	{
	}

	/// <summary>
	/// Rotates about z by the signed angle from +y to dir. For example, dir (-1,0) gives
	/// acos(0)=π/2 with sign +1, so the quaternion is (0,0,sin π/4,cos π/4), a 90° counterclockwise
	/// turn.
	/// </summary>
	protected override void SetTransform( Vector3 dir )
	{
		Vector3 vf = dir.normalized;
		float cos_t = vf.y;
		float tmp = -vf.x;
		float sign = tmp < 0.0f ? -1.0f : 1.0f;
		float theta = Mathf.Acos( cos_t )*sign;
		cos_t = Mathf.Cos( theta/2 );
		float sin_t = Mathf.Sin( theta/2 );

		transform.localRotation = new Quaternion( 0, 0, sin_t, cos_t );
	}

	protected override void HitUnit( GameObject target, GMPuzzleUnit unit )
	{
		GMPuzzleUnitInfo info = unit.GetInfo();

		info.RemoveThis( -1 );	// ヒットした単位から取り外す
	}
}
