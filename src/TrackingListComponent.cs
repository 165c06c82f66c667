/*
 * Awake builds four tracking objects from a prefab and hands all of them one shared
 * MoveListOption, so a state change made by any child, such as a click setting LEFT, is seen by
 * every child.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Movement settings shared by reference among tracking objects; moveState starts as WAIT, the
/// enum's first value.
/// </summary>
public class MoveListOption {
	public enum MoveState {
		WAIT,
		UP,
		DOWN,
		RIGHT,
		LEFT,
	}

	public delegate void InstantiateFunc(GameObject parent, object info);

	public MoveState moveState;

	public readonly InstantiateFunc instantiateFune;

	//ターゲットの差
	public float delaytion;

	public float speed;

	//移動先のIndex
	public int moveIdx;

	//移動対象
	public List<TrackingObjectComponent> trackingObjChildren = new List<TrackingObjectComponent>();
	//移動中の子供
	public List<TrackingObjectComponent> moving = new List<TrackingObjectComponent>();

	public bool IsMoving {
		get { return moving.Count == 0; }
	}

	//1段階ごとの差分
	public int moveNearCount = 1;

}
public class TrackingListComponent : PrefabBehaviour {
	private MoveListOption listMoveingOpt = new MoveListOption();
	private string prefabSelectMusic = "Prefabs/Common/TrackingObject";



	public override void Awake() {
		base.Awake();
		InstanceObject();



	}

	void InstanceObject() {
		// Each child gets its loop index both as the string passed to Load and as its idx, so idx
		// runs from 0 to 3 in creation order.
		for(int i = 0; i < 4; i++) {
			var idx = string.Format("{0}", i);
			var instanceObj = Load<TrackingObjectComponent>(prefabSelectMusic, gameObject.transform, true, idx);
			instanceObj.ViewWillAppear(null);
			instanceObj.idx = i;
			instanceObj.Init(listMoveingOpt);
			listMoveingOpt.trackingObjChildren.Add(instanceObj);
		}

	}

}
