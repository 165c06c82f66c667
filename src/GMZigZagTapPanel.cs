/*
 * Registers itself as listener of a GMZigZagTouchPanel device, whose pointing callbacks are all
 * empty here, and forwards OnDown to the finish callback. SetContext only stores the context for
 * the zigzagContext property.
 */
using UnityEngine;

public class GMZigZagTapPanel : MonoBehaviour, GMZigZagPointingDevice.GMZigZagPointingDeviceListener {

    public GMZigZagContext zigzagContext { get; private set; }

    public delegate void FinishSet ();

    FinishSet callback;

    GMZigZagPointingDevice ptrDev = new GMZigZagTouchPanel ();

    public void SetContext (GMZigZagContext context) {
        zigzagContext = context;
    }

    public void SetFinishCallback (FinishSet cb) {
        callback = cb;
    }

    // Use this for initialization
    void Start () {
	    ptrDev.SetListener( this );
    }

    // Update is called once per frame
    void Update () {}

    /// <summary>
    /// The callback is invoked without a null check, so SetFinishCallback must run before OnDown.
    /// </summary>
    public void OnDown () {
        callback.Invoke ();
    }

    /// <summary>
    /// Explicit interface members are callable only through the listener interface; each one
    /// ignores its event.
    /// </summary>
    void GMZigZagPointingDevice.GMZigZagPointingDeviceListener.onTap (int id, float x, float y) {
    }

    void GMZigZagPointingDevice.GMZigZagPointingDeviceListener.onDrag (int id, float x, float y, ref Vector2 vec) {
    }

    void GMZigZagPointingDevice.GMZigZagPointingDeviceListener.onRelease (int id, float x, float y, ref Vector2 vec) {
    }

    void GMZigZagPointingDevice.GMZigZagPointingDeviceListener.onZoom (bool is_release, float rate) {
    }

    void GMZigZagPointingDevice.GMZigZagPointingDeviceListener.onRotate (bool is_release, float sin_t, float cos_t) {
    }
}
