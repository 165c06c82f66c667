using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grows the scale by a constant factor every frame; 1001 gives 0.1% per frame, so the speed
/// depends on the frame rate.
/// </summary>
public class GMOrderSlowZoom : MonoBehaviour {
	[SerializeField]
	private int zoomRate = 1001;

	private float rate = 1f;

	// Use this for initialization
	private void Start () {
		this.rate = 1f;
	}
	
	// Update is called once per frame
	private void Update () {
		this.rate = this.rate * zoomRate / 1000f;
		transform.localScale = new Vector3 ( this.rate, this.rate, this.rate );
	}
}
