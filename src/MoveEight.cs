/*
 * Each LateUpdate places the object around basePos at angle d, with x = cos(d)·radius and y =
 * sin(2d)·radius/3. At d 0 that puts it radius to the right of basePos.
 */
using UnityEngine;

public class MoveEight : GameAnimationBaseComponent
{
	[SerializeField]
	[Header("アニメーションするオブジェクトの中心ポジション")]
	protected Transform basePos;

	[SerializeField]
	[Header("半径(最大170)")]
	protected float radius = 170f;

	private void LateUpdate()
	{
		MoveObj();
	}

	private void MoveObj()
	{
		float d = 0f;
		float x = Mathf.Cos(d) * radius + basePos.localPosition.x;
		float y = Mathf.Sin(d * 2f) * radius / 3f + basePos.localPosition.y;
		base.gameObject.transform.localPosition = new Vector3(x, y, 1f);
	}
}
