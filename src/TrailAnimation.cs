/*
 * Treats startWidth, endWidth and time as multipliers of the trail renderer's own values captured
 * in Start, which also resets the width multipliers to 1. Update writes each product to the
 * renderer only when it differs from the last one written.
 */
using UnityEngine;

public class TrailAnimation : MonoBehaviour {
	public TrailRenderer trailRenderer;
	public float startWidth = 1f;
	public float endWidth = 1f;
	public float time = 1f;

	private float startWidthBase = 1f;
	private float endWidthBase = 1f;
	private float timeBase = 1f;
	private float _startWidth;
	private float _endWidth;
	private float _time;

	void Start () {
		if ( trailRenderer == null ) {
			trailRenderer = GetComponent<TrailRenderer>();
		}
		if ( trailRenderer != null ) {
			startWidth = 1f;
			startWidthBase = trailRenderer.startWidth;
			endWidth = 1f;
			endWidthBase = trailRenderer.endWidth;
			timeBase = trailRenderer.time;
		}
	}

	void Update () {
		if ( trailRenderer == null ) {
			return;
		}
		// A base width of 0.4 with startWidth 0.5 writes 0.2.
		if ( _startWidth != startWidth * startWidthBase ) {
			_startWidth = startWidth * startWidthBase;
			trailRenderer.startWidth = _startWidth;
		}
		if ( _endWidth != endWidth * endWidthBase ) {
			_endWidth = endWidth * endWidthBase;
			trailRenderer.endWidth = _endWidth;
		}
		if ( _time != time * timeBase ) {
			_time = time * timeBase;
			trailRenderer.time = _time;
		}
	}
}
