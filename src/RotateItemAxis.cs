/*
 * Spins this object's local rotation about the axis vector at add_angle degrees per second while
 * rotateFlg is set. setRotate arms a stop at endAngle, where the rotation snaps exactly to that
 * angle, spinning halts and the stored callback runs.
 */
using UnityEngine;

public class RotateItemAxis : MonoBehaviour {

	public bool rotateFlg = true;
	public float add_angle = 10.0f;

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

		this.transform.localEulerAngles = i_angle;
	}

	void rotateItem()
	{
		if (rotateFlg) {
			// At add_angle 10 a full turn takes 36 seconds, whatever the frame rate.
			up_angle += Time.deltaTime * add_angle;

			if (up_angle >= 360.0f) {
				up_angle = 0.0f;
			} else if (up_angle <= -360.0f) {
				up_angle = 0.0f;
			}

			this.transform.localEulerAngles = this.axis * up_angle ;

			if (endFlg) {
				bool endFlag = false;
				// A negative add_angle spins backwards, so the stop is crossed from above.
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
					this.transform.localEulerAngles= new Vector3(endAngle*axis.x,endAngle*axis.y,endAngle*axis.z);
					if (CallBack!=null) {
						System.Action cb = CallBack;
						// Cleared before the call, so the callback fires once per SetCalBack.
						CallBack=null;
						cb();
					}
				}
			}
			
		}
	}
}
