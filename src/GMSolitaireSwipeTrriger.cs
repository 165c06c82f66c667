/*
 * Forwards touch input to cards. Start picks the card camera, falling back to the main camera, and
 * registers this object as listener of a GMTouchPanel. Update polls the device, and its tap
 * callback raycasts from the screen point and hands the tap to the hit card. Drag and release only
 * log, and zoom and rotate do nothing.
 */
using UnityEngine;

public class GMSolitaireSwipeTrriger : MonoBehaviour, GMPointingDevice.GMPointingDeviceListener {
	[SerializeField]	private GameObject		objCardsCamera;
	Camera			cardsCamera;
	GMPointingDevice	ptrDev	= new GMTouchPanel();

	// Use this for initialization
	void Start () {
		this.cardsCamera	= this.objCardsCamera != null	? this.objCardsCamera.GetComponent<Camera>() : null;
		if( this.cardsCamera == null )	this.cardsCamera	= Camera.main;
		this.ptrDev.SetListener( this );
	}

	// Update is called once per frame
	void Update () {
		// Listener callbacks come from this poll, once per frame.
		this.ptrDev.UpdateStatus();
	}

	void GMPointingDevice.GMPointingDeviceListener.onTap( int id, float x, float y ) {
		Debug.Log("TAP");
		Ray ray = this.cardsCamera.ScreenPointToRay( new Vector3( x, y, 0 ) );
		RaycastHit _raycastHit = new RaycastHit();
		Debug.Log("Camera.main = [" + Camera.main.name + "]");
		
		// カードを選択。
		if( Physics.Raycast( ray, out _raycastHit ) )
		{
			GameObject c = _raycastHit.collider.gameObject;
			// The hit object's GMSolitaireTrump handles the tap and receives the object itself.
			c.GetComponent<GMSolitaireTrump>().onTap(c);
		}
	}

	void GMPointingDevice.GMPointingDeviceListener.onDrag( int id, float x, float y, ref Vector2 vec ){
		Debug.Log("DRAG");
	}

	void GMPointingDevice.GMPointingDeviceListener.onRelease( int id, float x, float y, ref Vector2 vec ) {
		Debug.Log("RELEASE");
	}

	void GMPointingDevice.GMPointingDeviceListener.onZoom( bool is_release, float rate ) {}
	void GMPointingDevice.GMPointingDeviceListener.onRotate( bool is_release, float sin_h, float cos_h ) {}

}
