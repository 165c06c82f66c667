/*
 * One scheduled step of an ObjectTransitioner pass: the kind of change, the object, its local
 * start and end positions, and the seconds after the pass starts at which it fires.
 */
using UnityEngine;

public class TransitionObject {
	public enum TRANSITON_TYPE { MOVE, ACTIVATE }

	public bool isApear;
	public TRANSITON_TYPE tranType;
	public Vector3 moveFrom;
	public Vector3 moveTo;
	public GameObject tranObj;
	public float apearTime;
	public bool hasTweenPos;

	public TransitionObject(TRANSITON_TYPE type, bool isApear, Vector3 movefrom, Vector3 moveto, float apearTime, GameObject obj) {
		tranType = type;
		this.isApear = isApear;
		moveFrom = movefrom;
		moveTo = moveto;
		tranObj = obj;
		this.apearTime = apearTime;
		// Recorded once here, so a tween added or removed later is not reflected.
		hasTweenPos = tranObj.GetComponent<TweenPositionTo>() != null;
	}
}
