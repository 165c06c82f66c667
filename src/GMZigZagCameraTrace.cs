/*
 * Moves this camera toward a target object each frame, in one of two modes chosen by Trace or
 * LookAt. In trace mode it eases toward the target's position and takes on its rotation. In
 * look-at mode it stays where it is and only turns to face the target. Both modes share
 * cameraRotation, which blends by the same moveResolution fraction that movement uses.
 */
using UnityEngine;

public class GMZigZagCameraTrace : MonoBehaviour
{
    private enum MODE
    {
        TRACE,
        LOOKAT,
    }	

    [SerializeField] private GameObject initialCamera;
    
    private GameObject objTarget;
    private MODE mode;
	
    [SerializeField]
    private float moveResolution = 3;
    
    public void Trace(GameObject target)
    {
        objTarget = target;
        mode = MODE.TRACE;
    }
    
    public void LookAt(GameObject target)
    {
        objTarget = target;
        mode = MODE.LOOKAT;
    }
    
    // Use this for initialization
    void Start()
    {
        // The camera starts out tracing initialCamera, so Update needs a target from the first
        // frame.
        Trace(initialCamera);
    }
    
    // Update is called once per frame
    void Update()
    {
        switch(mode)
        {
            case MODE.TRACE:   modeTrace(); break;
            case MODE.LOOKAT:  modeLookAt(); break;
            default: break;
        }
    }
    
    private void modeTrace()
    {
        Vector3 cameraPos = transform.position;
        Vector3 targetPos = objTarget.transform.position;
        
        Vector3 direction = (targetPos - cameraPos);
        // Each frame the camera covers 1/moveResolution of the remaining gap, so it slows as it
        // closes in. For example, with a resolution of 3 and a gap of 9, it moves 3, then 2, then
        // about 1.33, and never lands exactly on the target.
        transform.position += direction / moveResolution;
        cameraRotation( objTarget.transform.rotation );
    }
    
    private void modeLookAt()
    {
        Vector3 targetPos = objTarget.transform.position;
        Vector3 cameraPos = transform.position;
        
        Vector3 v = targetPos - cameraPos;
        
        Vector3 direct = v.normalized;
        // LookRotation gets a zero vector when the camera sits exactly on the target.
        Quaternion dstQuat = Quaternion.LookRotation(direct);
        cameraRotation(dstQuat);
    }

	// -------------------------------------------------

	private void cameraRotation (Quaternion dstQuat)
	{
		// Slerp by the same fraction each frame gives the rotation the same easing as the
		// position.
		Quaternion spQuat = Quaternion.Slerp(transform.rotation, dstQuat, 1.0f/moveResolution);
		transform.rotation = spQuat;
	}
}
