/*
 * Feeds each frame's touches to the base class by phase, using fingerId as the touch id;
 * Stationary and Canceled phases send nothing.
 */
using UnityEngine;

public class GMTouchPanel : GMPointingDevice {
  public override void Init() {
    return;
  }

  public override void UpdateStatus() {
    Touch[] touches = Input.touches;
    foreach( Touch t in touches ) {
      int id = t.fingerId;
      switch ( t.phase ) {
      case TouchPhase.Began:
        pointTap( id, t.position.x, t.position.y );
        break;
      case TouchPhase.Moved:
        pointDrag( id, t.position.x, t.position.y );
        break;
      case TouchPhase.Ended:
        pointRelease( id, t.position.x, t.position.y );
        break;
      }
    }
  }
}
