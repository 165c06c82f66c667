using UnityEngine;

public class MoveCircle : GameAnimationBaseComponent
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
		// Sin gives x and Cos gives y, so angle 0 puts the object straight above basePos, radius
		// away. z is always 1.
		float x = Mathf.Sin(d) * radius + basePos.localPosition.x;
		float y = Mathf.Cos(d) * radius + basePos.localPosition.y;
		base.gameObject.transform.localPosition = new Vector3(x, y, 1f);
	}
}
