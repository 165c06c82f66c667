/*
 * Each frame restacks this object's children in a vertical column and highlights the child nearest
 * the scroll view's vertical position, recording it in centerObj. Children far from that position
 * have their hiedeObj switched off. Every child is expected to carry an ObjectCollider2D, whose
 * ElasticityObject and SpriteChanger do the highlighting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//見えているリストを、常に中心に配置する
public class ObjectListRePosition : UtilComponent {
	public enum Direction {
		Down,
		Up
	}

	public enum Sorting {
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom
	}

	public Direction direction = Direction.Down; //向き　
	public Sorting sorting = Sorting.None;

	public ScrollRect scrollView; //表示しているScrollView

	public float inActiveScale;
	public float activeScale;

	[HideInInspector]
	public GameObject centerObj;//一番中心に近づいた物


	public float bounds = 10;

	void Start() {
	}

	void Update() {
		ObjectRePosition();
	}

	/// <summary>
	/// ContextMenu lets the same layout pass be run from the Inspector.
	/// </summary>
	[ContextMenu("Execute")]
	void ObjectRePosition() {
		Transform myTrans = transform;
		List<Transform> grid = new List<Transform>();

		for(int i = 0; i < myTrans.childCount; i++) {
			Transform t = myTrans.GetChild(i);
			grid.Add(t);
		}

		//最初の配置を決定する
		int cnt = 0;
		foreach(Transform t in grid) {
			// Each slot is spaced by inActiveScale + bounds; e.g. 100 and 10 put the third child
			// (cnt 2) at y = −220 for Down or 220 for Up, keeping x and setting z to 0.
			float yUp = (inActiveScale + bounds) * (cnt);
			if(direction != Direction.Down) {
				t.localPosition = new Vector3(t.localPosition.x, yUp, 0);
			} else {
				t.localPosition = new Vector3(t.localPosition.x, -yUp, 0);
			}
			cnt++;
		}

		CenterObjectSearch(grid, cnt);
	}

	void CenterObjectSearch(List<Transform> list, int idx) {
		// Keyed by the truncated distance, so iteration runs from nearest to farthest; of two
		// children at the same whole-number distance only the first is kept, and the other is left
		// unchanged this frame.
		SortedDictionary<int, Transform> centerSearch = new SortedDictionary<int, Transform>();
		foreach(Transform trans in list) {
			var center = scrollView.gameObject.transform;
			var posYAbs = Math.Abs(trans.localPosition.y);
			//中央より上になったら終了
			if(center.localPosition.y < 0) continue;
			var centerPosYAbs = Math.Abs(center.localPosition.y);
			// Compares absolute values; e.g. the scroll view at y 300 and a child at −330 give 30.
			var difference = (int)System.Math.Abs(centerPosYAbs - posYAbs);
			if(centerSearch.ContainsKey(difference)) continue;
			centerSearch.Add(difference, trans);
		}

		bool check = true;

		bool isActive = true;
		// The first entry, the nearest child, is highlighted and becomes centerObj; every later
		// one is reset to its normal look.
		foreach(var center in centerSearch) {
			var obj = center.Value;
			obj.gameObject.GetComponent<ObjectCollider2D>().ElasticityObject(check);
			obj.gameObject.GetComponent<ObjectCollider2D>().SpriteChanger(check);
			if(check) {
				centerObj = obj.gameObject;
				check = false;
			}

			//横長のscrollViewに対しての対応
			if(center.Key > 480) {
				// Once a distance over 480 is met, isActive stays false, so that child and all
				// farther ones hide their hiedeObj.
				isActive = false;
			} 

			UtilComponent.SetActive(obj.gameObject.GetComponent<ObjectCollider2D>().hiedeObj, isActive);

		}


	}

}
