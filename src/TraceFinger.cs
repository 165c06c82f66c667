/*
 * Moves this object to follow the first touch in world space. It shows its sprites and trails when
 * a touch begins, and hides them once the longest trail has had time to fade after release.
 */
using UnityEngine;

public class TraceFinger : MonoBehaviour {
	public Camera _camera;

	private bool isTouching = false;
	private bool isEnding = false;

	public GameObject[] mySprites;
	public TrailRenderer[] trails;

	float endTime = 0;
	float nowTime = 0;

	private Vector3 tapPosition;
	
	float worldDepth = 10f;

	void Awake(){
		tapPosition = this.transform.position;
		worldDepth = this.transform.position.z;

		isTouching = false;
		foreach (var item in trails) {
			// endTime is the longest trail time; for example, trails of 0.5 and 1.2 seconds hide
			// everything 1.2 seconds after release.
			if(endTime<item.time) endTime = item.time;
		}
	}
	
	void Update(){
		bool wasTouching = isTouching;
		
		if (Input.touchCount >= 1){
			isTouching = true;
			
			
			Vector3 touchPos = (Vector3)Input.touches[0].position;
			
			Vector3 newPos = _camera.ScreenToWorldPoint(touchPos);
			
			newPos.z = worldDepth;
			
			tapPosition = newPos;
		}else{
			isTouching = false;
		}
		
		// A new touch during the fade cancels the pending hide.
		if(!wasTouching && isTouching){
			isEnding = false;
			ObjectActive(true);
		}else if(wasTouching && !isTouching){
			isEnding = true;
			nowTime = 0;
		}
		
		if(isEnding){
			nowTime+=Time.deltaTime;
			
			if(nowTime > endTime){
				isEnding = false;
				ObjectActive(false);
			}
		}
		
		this.transform.position = tapPosition;
	}
	
	void ObjectActive(bool isActive){
		foreach (var item in mySprites) {
			item.SetActive(isActive);
		}
		foreach (var item in trails) {
			item.gameObject.SetActive(isActive);
		}
	}


}
