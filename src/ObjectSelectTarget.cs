/*
 * Trigger volume that keeps one ObjectCollider2D selected at a time. Entering or staying in an
 * item selects it and deselects the previous one. Leaving clears the selection only when
 * permitNoTarget is set.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class ObjectSelectTarget : UtilComponent {
	public GameObject targetObject;

	//実際に選択されオブジェクトに沿ったクラス
	private ObjectCollider2D targetObjectCollider;

	public bool permitNoTarget = false;

	void Awake() {
		var col = GetComponent<BoxCollider>();
		// Must be a trigger for the OnTrigger callbacks to fire; the required Rigidbody lets them
		// fire against colliders that have none.
		col.isTrigger = true;
	}

	private void OnTriggerEnter(Collider col) {

		SetTargetObject(col.GetComponent<ObjectCollider2D>());

	}

	void OnTriggerStay(Collider col) {

		SetTargetObject(col.GetComponent<ObjectCollider2D>());
	}

	void OnTriggerExit(Collider col) {

		// Without permitNoTarget, the last item stays selected after it is left; exits of items
		// other than the current target are ignored.
		if(permitNoTarget == false || targetObject != col.gameObject) { return; }

		if(targetObjectCollider != null) {
			targetObjectCollider.OnSelected(false);
			targetObject = null;
			targetObjectCollider = null;
		}

	}

	void SetTargetObject(ObjectCollider2D target) {
		// OnTriggerStay fires every physics step, so the same-target check keeps OnSelected from
		// being called again and again.
		if(target == null || targetObjectCollider == target) { return; }

		if(targetObjectCollider != null) {
			targetObjectCollider.OnSelected(false);
		}

		targetObject = target.gameObject;

		targetObjectCollider = target;
		targetObjectCollider.OnSelected(true);
	}


}
