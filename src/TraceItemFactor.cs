/*
 * Holds one recorded trace sample: the time it was taken, its position and its scale.
 */
using UnityEngine;

[SerializeField]
public class TraceItemFactor {
	public float time;
	public Vector3 position;
	public Vector3 scale;
	public TraceItemFactor(float time, Vector3 position, Vector3 scale){
		this.time = time;
		this.position = position;
		this.scale = scale;
	}
}
