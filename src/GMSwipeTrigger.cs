/*
 * Turns touch input into left/right swipe events. It owns a GMTouchPanel, registers itself as its
 * listener in Start and polls it in every Update. On release, the sign of the vector's x picks the
 * direction passed to the callback set by SetListener. Tap and drag only log.
 */
using UnityEngine;

public class GMSwipeTrigger : MonoBehaviour, GMPointingDevice.GMPointingDeviceListener {
    public delegate void OnSwipe(bool is_left);

    OnSwipe callback;

    GMPointingDevice ptrDev = new GMTouchPanel();

    public void SetListener(OnSwipe callback)
    {
        this.callback = callback;
    }

    // Use this for initialization
    void Start () {
        ptrDev.SetListener(this);
    }
	
	// Update is called once per frame
	void Update () {
        ptrDev.UpdateStatus();
    }

    void GMPointingDevice.GMPointingDeviceListener.onTap(int id, float x, float y) {
        Debug.Log("TAP");
    }

    void GMPointingDevice.GMPointingDeviceListener.onDrag(int id, float x, float y, ref Vector2 vec) {
        Debug.Log("DRAG");
    }

    void GMPointingDevice.GMPointingDeviceListener.onRelease(int id, float x, float y, ref Vector2 vec) {
        if(callback != null)
        {
            // Negative x is a left swipe and positive x a right one; exactly 0 sends nothing, e.g.
            // (-30, 5) gives true.
            if(vec.x < 0) {
                callback(true);
            }
            else if(vec.x > 0) {
                callback(false);
            }
        }

        Debug.Log("RELEASE");
    }

    void GMPointingDevice.GMPointingDeviceListener.onZoom(bool is_release, float rate) {
    }

    void GMPointingDevice.GMPointingDeviceListener.onRotate(bool is_release, float sin_h, float cos_h) {
    }
}
