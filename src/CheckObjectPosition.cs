/*
 * Each frame compares the moving source's local y with the over line's: at or above it, this
 * object goes under the destination at vecOverObject, otherwise under the source at
 * vecNotOverObject, and it ends active either way.
 */
using UnityEngine;

/// <summary>
/// オブジェクトの移動元、移動先を判定し、
/// 別のオブジェクトの下にオブジェクトが移動した際に
/// 対象のオブジェクトを移動元、移動先へ自動で表示・非表示する
/// </summary>
public class CheckObjectPosition : ContentsBehaviour {
	public Transform trDestination;
	public Transform trMovingSource;
	public Transform trOverLine;
	public Vector3 vecOverObject;
	public Vector3 vecNotOverObject;


	void Update () {
		float overPos = trOverLine.localPosition.y;
		float sourcePos = trMovingSource.localPosition.y;

		if ( sourcePos >= overPos ) {
			transform.SetParent( trDestination );
			transform.localPosition = vecOverObject;
			UtilComponent.SetActive( this.gameObject, false );
		} else {
			transform.SetParent( trMovingSource );
			transform.localPosition = vecNotOverObject;
		}
		UtilComponent.SetActive( this.gameObject, true );
	}
}
