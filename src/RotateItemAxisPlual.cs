/*
 * Drives every transform in targetList with one shared angle, using the same spin,
 * stop-at-endAngle and one-shot callback flow as the single-object rotator.
 */
using UnityEngine;

public class RotateItemAxisPlual : MonoBehaviour {


	public bool rotateFlg = true;
	public float add_angle = 10.0f;
	
	public Transform[] targetList;


	public float up_angle;
	public bool endFlg;
	public float endAngle;
	System.Action CallBack;
	
	public Vector3 axis;
	// Use this for initialization
	void Start () {
		
	}
	
	public void setRotate(float i_end_angle)
	{
		rotateFlg=true;
		endFlg=true;
		endAngle = i_end_angle;
	}
	
	public void SetCalBack(System.Action callback){
		this.CallBack = callback;
	}
	
	// Update is called once per frame
	void Update () {
		rotateItem ();
	}

	public void ResetAngle(Vector3 i_angle){
		up_angle = 0.0f;
		
		SetAngle ( i_angle);
	}
	
	void rotateItem()
	{
		if (rotateFlg) {
			up_angle += Time.deltaTime * add_angle;
			
			// Each axis component scales the angle: axis (0,1,0) with up_angle 45 gives (0,45,0).
			SetAngle ( new Vector3(up_angle * axis.x, up_angle * axis.y, up_angle * axis.z));

			// The wrap runs after the angle is applied and only at 100 full turns (36000 degrees),
			// so a stop angle beyond 360 can still be reached.
			if (up_angle >= 360.0f*100.0f) {
				up_angle = 0.0f;
			} else if (up_angle <= -360.0f*100.0f) {
				up_angle = 0.0f;
			}
			
			if (endFlg) {
				bool endFlag = false;
				if (add_angle > 0.0f) {
					if (up_angle > endAngle) {
						endFlag = true;
					}
				} else {
					if (up_angle < endAngle) {
						endFlag = true;
					}
				}
				
				if (endFlag) {
					rotateFlg=false;
					SetAngle ( new Vector3(endAngle*axis.x,endAngle*axis.y,endAngle*axis.z));

					if (CallBack!=null) {
						System.Action cb = CallBack;
						CallBack=null;
						cb();
					}
				}
			}
			
		}
	}

	void SetAngle(Vector3 angle){
		foreach(Transform item in targetList){
			// All targets receive the same Euler angles, replacing their previous local rotation.
			item.localEulerAngles = angle;
		}
	}
}
