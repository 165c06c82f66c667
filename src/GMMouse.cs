/*
 * Polls the mouse each frame and turns button edges and held movement into the base class's tap,
 * release and drag events, with the button index as the touch id.
 */
using UnityEngine;

public class GMMouse : GMPointingDevice {
  bool[] preButtonStat = new bool[2];
  bool[] nowButtonStat = new bool[2];
  bool[] nowButtonTrig = new bool[2];
  bool[] nowButtonRelease = new bool[2];
  Vector2 nowPosition = new Vector2();

  public override void Init() {
    for ( int i=0; i<2; i++ ) {
      preButtonStat[i] = false;
      nowButtonStat[i] = false;
      nowButtonTrig[i] = false;
      nowButtonRelease[i] = false;
    }
  }

  public override void UpdateStatus() {
    Vector2 nowpos = Input.mousePosition;
    bool ismove = ( nowpos != nowPosition );
    nowPosition = nowpos;

    for ( int i=0; i<1; i++ ) {
      preButtonStat[i] = nowButtonStat[i];
      nowButtonStat[i] = Input.GetMouseButton( i );
      // The XOR is true only when the state changed, so pre false and now true gives a trigger,
      // pre true and now false a release; a drag needs the button held and the position changed
      // since last frame.
      nowButtonTrig[i] = ( nowButtonStat[i] ^ preButtonStat[i] ) && nowButtonStat[i];
      nowButtonRelease[i] = ( nowButtonStat[i] ^ preButtonStat[i] ) && ( !nowButtonStat[i] );
      if( nowButtonTrig[i] ) {
        pointTap( i, nowpos.x, nowpos.y );
      } else if( nowButtonRelease[i] ) {
        pointRelease( i, nowpos.x, nowpos.y );
      } else if( ismove && nowButtonStat[i] ) {
        pointDrag( i, nowpos.x, nowpos.y );
      }
    }
  }

}
