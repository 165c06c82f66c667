/*
 * Turns the Horizontal and Vertical input axes into a speed from 0 to 1 and a signed turn from -1
 * to 1 relative to root's facing, after rotating the input into the camera's ground-plane frame.
 */
using UnityEngine;

public class JoystickToEvents : MonoBehaviour {
    
    public static void Do(Transform root, Transform camera, ref float speed, ref float direction) {
        
        var forward = root.forward;

        var h = Input.GetAxis("Horizontal");
        var v = Input.GetAxis("Vertical");
        var inputDir = new Vector3(h, 0, v);

        var cameraForward = camera.forward;
        // Zeroing y keeps the camera's pitch out of the rotation.
        cameraForward.y = 0;

        var quat = Quaternion.FromToRotation(Vector3.forward, cameraForward);
        var aimDir = quat * inputDir;


        var axis = new Vector2(h, v);

        speed = Mathf.Clamp(axis.magnitude, 0, 1);
        if (speed > 0.01f) {
            var cross = Vector3.Cross(forward, aimDir);
            // Angle / 180 maps 0–180° to 0–1, signed by the cross product's y: input 90° to the
            // right of forward gives 0.5, and 90° to the left gives -0.5.
            direction = Vector3.Angle(forward, aimDir) / 180.0f * (cross.y < 0 ? -1 : 1);
        } else {
            direction = 0;
        }
    }

}
