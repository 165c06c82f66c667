/*
 * Makes this object replay a target's path after a delay. Each checkInterval of accumulated time
 * it queues the target's position and scale, stamped with a running clock. When the oldest entry
 * is waitTime old, the object moves there and drops that entry. itemCount exposes the queue
 * length.
 */
using UnityEngine;
using System.Collections.Generic;

public class TraceItem : MonoBehaviour {
	public Transform target;
	public float waitTime = 1f;
	public float checkInterval = 0.1f;
	public bool updateScale = true;
	private float interval;
	private float now;
	private Vector3 targetPrePos;
	// trueにすると、ターゲットが停止時は最後の座標を保持します
	public bool stopTargetIsStoping;
	// トレースオブジェクトの残数
	public int itemCount;
	private LinkedList<TraceItemFactor> tracePositions;

	void Start () {
		tracePositions = new LinkedList<TraceItemFactor>();
		targetPrePos = Vector3.zero;
		now = 0f;
	}

	void Update () {
		// With stopTargetIsStoping set, time accumulates only while the target moves, so replay
		// pauses when the target stops.
		if ( !stopTargetIsStoping || target.position != targetPrePos ) {
			interval += Time.deltaTime;
			targetPrePos = target.position;
		}
		if ( interval >= checkInterval ) {
			now += interval;
			interval = 0f;

			// ターゲットオブジェクトの座標を保持
			tracePositions.AddLast( new TraceItemFactor( now, target.position, target.localScale ) );

			if ( tracePositions.Count > 0 ) {
				TraceItemFactor pos = tracePositions.First.Value;
				// At most one entry is consumed per entry added, so with interval 0.1 and wait 1
				// the queue holds about ten entries.
				if ( now >= pos.time + waitTime ) {
					// 待機時間を経過したので、ターゲットオブジェクトの位置に移動する
					transform.position = pos.position;
					if ( updateScale ) {
						transform.localScale = pos.scale;
					}
					tracePositions.RemoveFirst();
				}
			}
			itemCount = tracePositions.Count;
		}
	}
}
