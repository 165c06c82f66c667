/*
 * Base for pointing devices. Subclasses poll hardware in UpdateStatus and call pointTap, pointDrag
 * and pointRelease, which keep a TouchInfo record per id and forward events to the listener. When
 * getVector returns true for a touch, the input is treated as a gesture and reported as rotation
 * and zoom against the stored gestureVector instead of as a tap, drag or release. SetListener must
 * be called before any event arrives, since the listener is used without a null check.
 */
using UnityEngine;

public abstract partial class GMPointingDevice {
  private GMPointingDeviceListener listener;
  /// <summary>
  /// Touch ids index touchInfo directly, so each id must be 0 to 4.
  /// </summary>
  private const int MAX_TOUCH = 5;
  public abstract void Init();
  public abstract void UpdateStatus();
  private class TouchInfo {
    public int touchId;
    public Vector2 posTap;
    public Vector2 posNow;
    public bool isGesture;
    public TouchInfo( int id, float x, float y ) {
      touchId = id;
      posTap = new Vector2( x, y );
      posNow = posTap;
      isGesture = false;
    }
    public void SetPos( float x, float y ) {
      posNow = new Vector2( x, y );
    }
    public void GetVec( out Vector2 vec ) {
      vec = posNow - posTap;
    }
  }
  private bool isGestureActive = true;
  private TouchInfo[] touchInfo = new TouchInfo[ MAX_TOUCH ];
  private Vector2 gestureVector = new Vector2();

  public interface GMPointingDeviceListener {
    void onTap( int id, float x, float y );
    void onDrag( int id, float x, float y, ref Vector2 vec );
    void onRelease( int id, float x, float y, ref Vector2 vec );
    void onZoom( bool is_release, float rate );
    void onRotate( bool is_release, float sin_t, float cos_t );
  }

  public void SetListener( GMPointingDeviceListener listener ) {
    this.listener = listener;
  }
  public void SetGestureActive( bool is_active ) {
    isGestureActive = is_active;
  }
  protected void pointTap( int id, float x, float y ) {
    touchInfo[id] = new TouchInfo( id, x, y );
    Vector2 vec = new Vector2();
    if( getVector( id, out vec ) ) {
      gestureVector = vec;
    } else {
      listener.onTap( id, x, y );
    }
  }
  /// <summary>
  /// Drags for an id with no recorded tap are ignored.
  /// </summary>
  protected void pointDrag( int id, float x, float y ) {
    if( touchInfo[id] == null ) return;
    touchInfo[id].SetPos( x, y );
    if( checkGesture( false, id, x, y ) ) return;
    if( !touchInfo[id].isGesture ) {
      Vector2 vec = new Vector2();
      touchInfo[id].GetVec( out vec );
      listener.onDrag( id, x, y, ref vec );
    }
  }
  protected void pointRelease( int id, float x, float y ) {
    if( checkGesture( true, id, x, y ) ) {
      touchInfo[id] = null;
      return;
    }
    if( !touchInfo[id].isGesture ) {
      Vector2 vec = new Vector2();
      touchInfo[id].GetVec( out vec );
      listener.onRelease( id, x, y, ref vec );
    }
    touchInfo[id] = null;
  }
  /// <summary>
  /// When gestures are off, it clears isGesture and lets the plain event through. cos_t and sin_t
  /// are the dot product and the z of the cross product of the raw vectors, so both lengths stay in
  /// them: previous (2,0) and now (0,4) give cos_t 0, sin_t 8 and rate 4/2 = 2.
  /// </summary>
  private bool checkGesture( bool is_release, int id, float x, float y ) {
    if( !isGestureActive ) {
      touchInfo[id].isGesture = false;
      return ( false );
    }
    Vector2 vec = new Vector2();
    if( !getVector( id, out vec ) ) return ( false );
    Vector3 pre = new Vector3( gestureVector.x, gestureVector.y, 0.0f );
    Vector3 now = new Vector3( vec.x, vec.y, 0.0f );
    float cos_t = Vector3.Dot( pre, now );
    float sin_t = Vector3.Cross( pre, now ).z;
    listener.onRotate( is_release, sin_t, cos_t );
    float rate = Vector2.Distance( vec, Vector2.zero ) / Vector2.Distance( gestureVector, Vector2.zero );
    listener.onZoom( is_release, rate );
    // The new vector becomes the baseline, so each report is relative to the previous one.
    gestureVector = vec;
    return ( true );
  }
}
