/*
 * Regular battle bullet. It carries an attribute index shown as its sprite and, on hitting a unit,
 * reports the hit to GMPuzzleMain together with whether it struck the front and which attribute
 * applies.
 */
using UnityEngine;
using UnityEngine.UI;

/*
	@ brief バトルで使う通常の弾

	GMPuzzleBulletクラス
 */
public class GMPuzzleBullet : GMPuzzleThrowObject
{
	public GMPuzzleBullet()
	{
	}

	GameObject objMain;
	int myAttr;

	public void SetAttrib( GameObject objMain, GMPuzzleContext context, int attr )
	{
		this.objMain = objMain;
		myAttr = attr;
		GetComponent<SpriteAtlasUV>().spriteName = context.unitAttribName[attr];
	}

	protected override void HitUnit( GameObject target, GMPuzzleUnit unit )
	{
		var info = unit.GetInfo();
		var vec = transform.position - target.transform.position;
		// A non-negative dot with the unit's travel direction means the bullet lies ahead of the
		// target along its stream.
		float cos_t = Vector3.Dot( unit.vecStream, vec );
		bool is_front = (cos_t >= 0) ? true : false;

		// Attribute 0 takes the hit unit's own attribute; any other value is used as it is.
		int attrib = ( myAttr == 0 )?  unit.infoUnit.unitAttrib : myAttr;

		objMain.GetComponent<GMPuzzleMain>().HitTarget( info, is_front, attrib );
	}
}
