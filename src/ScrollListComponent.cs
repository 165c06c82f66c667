/*
 * Manages a horizontal list of items under parentRoot. AddObject reparents and numbers each item
 * and remembers the first and last; AddEnd asks the grid to lay them out and adds page points.
 * Every checkIntervalTime seconds, Update reads the item chosen by objectSelectTarget, moves the
 * page indicator to its index and shows the arrows and end marker for whether it is first or last.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollListComponent : ContentsBehaviour {

	public GameObject leftSignObject;
	public GameObject rightSignObject;
	public GameObject readendObject;
	public GameObject unreadendObject;
	public Transform parentRoot;
	public SpeedGrid speedGrid;
	public ObjectSelectTarget objectSelectTarget;
	public ScrollPointComponent scrollPoint;

	public GameObject centerObject{ get; private set; }
	private GameObject leftestObject;
	private GameObject rightestObject;

	public float checkIntervalTime = 0.2f;
	private float stopTime;

	private List<GameObject> objectList;

	public void AddObject(GameObject obj) {
		if (obj == null) {
			return;
		}
		// Local position and scale are saved and restored because SetParent keeps world position
		// by default, which would change them.
		Vector3 bkPos = obj.transform.localPosition;
		Vector3 bkScale = obj.transform.localScale;
		obj.transform.SetParent(parentRoot);
		obj.transform.localPosition = bkPos;
		obj.transform.localScale = bkScale;

		// The child count is prefixed as three digits, such as 005, so names sort in insertion
		// order.
		obj.name = string.Format("{0:D3}", parentRoot.childCount) + obj.name;

		if (leftestObject == null) {
			leftestObject = obj;
		}
		rightestObject = obj;

		if (objectList == null) {
			objectList = new List<GameObject>();
		}
		objectList.Add(obj);
	}

	public void AddEnd() {
		if (speedGrid != null) {
			speedGrid.reposition = true;
		}
		if (scrollPoint != null) {
			// The child count minus the existing point count is passed on; 6 children and 4 points
			// give 2.
			int pointIdx = parentRoot.childCount - scrollPoint.points.Length;
			scrollPoint.AddSwitchingPoint(pointIdx);
		}
	}
	
	// Update is called once per frame
	void Update () {
		UpdateCenterItem();
	}

	void UpdateCenterItem() {
		stopTime += Time.deltaTime;
		if (stopTime < checkIntervalTime) {
			return;
		}
		stopTime = 0.0f;
		var target = objectSelectTarget.targetObject;
		// The page indicator and signs are refreshed only when some target is currently selected.
		if (target != null && target != centerObject) {
			if (scrollPoint) {
				for (var idx = 0; idx < objectList.Count; idx++) {
					if (target == objectList[idx]) {
						scrollPoint.SwitchingPoint(idx);
					}
				}
			}
			UpdateSignObject(leftestObject == target, rightestObject == target);
		}
	}

	void UpdateSignObject(bool isLeftestNow, bool isRightestNow){
		// The left arrow hides on the first item and the right arrow on the last, where the end
		// marker is shown.
		UtilComponent.SetActive(this.leftSignObject, !isLeftestNow);
		UtilComponent.SetActive(this.rightSignObject, !isRightestNow);
		UtilComponent.SetActive(this.readendObject, isRightestNow);
	}

}
