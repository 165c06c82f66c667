/*
 * When this thrown object hits a unit, the unit's attribute goes to the context's VirusAttack.
 */
using UnityEngine;

/** ウイルス撃ち落とし弾クラス */
public class GMPuzzleVirusBullet : GMPuzzleThrowObject {
	protected override void HitUnit(GameObject target, GMPuzzleUnit unit)
	{
		//  ダメージうけます.
		var info = unit.GetInfo();
		context.VirusAttack (info.unitAttrib);
	}
}
