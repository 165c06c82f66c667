/*
 * Scrolls a row of background transforms sideways, spacing them bgSize apart. When roop is set,
 * any piece that scrolls past one end moves to the other end, so the strip repeats. Children can
 * be gathered automatically, and subclasses can react to each wrap through ResetPosition.
 */
using UnityEngine;

public class ScrollObject : ContentsBehaviour {
	
	public Transform[] backGrounds;
	
	public bool useChildren = false;
	
	public float moveSpeed = 1.0f;
	
	public bool isUpdateAuto = false;
	
	public float bgSize = 10.0f;
	
	public bool roop = true; // 切り替わるか
	
	// Use this for initialization
	override public void Awake () {
		base.Awake ();
		SetChildren();
		InitPosition();	
	}
	
	// Update is called once per frame
	void Update () {
		if (isUpdateAuto) {
			MoveBackGround(1.0f);
		}
	}
	
	protected void SetChildren() {
		if (useChildren) {
			backGrounds = new Transform[transform.childCount];
			for (int i = 0; i < transform.childCount; i++) {
				backGrounds[i] = transform.GetChild(i);
			}
		}
	}
	
	virtual public void InitPosition() {
		for (int i = 0; i < backGrounds.Length; i++) {
			Vector3 v = backGrounds[i].localPosition;
			// Pieces are laid out at x = 0, bgSize, 2 * bgSize and so on, in array order.
			v.x = bgSize * i;
			backGrounds[i].localPosition = v;
		}
	}
	
	public void MoveBackGround(float deltaPotition) {
		foreach (Transform tr in backGrounds) {
			Vector3 v = tr.localPosition;
			v.x -= deltaPotition * moveSpeed;
			if (roop) {
				// With 3 pieces of size 10 moving left, a piece reaching x -10.5 jumps by 30 to
				// 19.5, behind the last piece.
				if (moveSpeed > 0 && v.x < -bgSize) {
					v.x += bgSize * backGrounds.Length;
					ResetPosition(tr);
				}
				else if (moveSpeed < 0 && v.x > bgSize * (backGrounds.Length - 1)) {
					v.x -= bgSize * backGrounds.Length;
					ResetPosition(tr);
				}
			}
			tr.localPosition = v;
		}
		
	}
	
	/// <summary>
	/// Empty hook, called on each wrap before the new position is written to the transform.
	/// </summary>
	virtual protected void ResetPosition(Transform bg){
		
	}
	
	
}
