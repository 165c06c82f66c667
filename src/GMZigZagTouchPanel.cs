/*
 * Feeds Unity touch input into the shared pointer handling, keyed by finger id: Began is a tap,
 * Moved is a drag and Ended is a release. Stationary and Canceled phases send nothing.
 */
using UnityEngine;

public class GMZigZagTouchPanel : GMZigZagPointingDevice
{
    public GMZigZagTouchPanel() { }

    // nop
    public override void Init() { }

    public override void UpdateStatus()
    {
        // Input.touches only shows this frame's phases, so this has to be called each frame to
        // catch every begin and end.
        foreach (Touch touch in Input.touches)
        {
            int fingerId = touch.fingerId;
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    pointTap(fingerId, touch.position.x, touch.position.y);
                    break;
                case TouchPhase.Moved:
                    pointDrag(fingerId, touch.position.x, touch.position.y);
                    break;
                case TouchPhase.Ended:
                    pointRelease(fingerId, touch.position.x, touch.position.y);
                    break;
                default: break;
            }
        }
    }
}
