/*
 * Shared pointer logic that turns raw press, move and lift calls from a subclass into listener
 * callbacks. Each id gets a TouchInfo from its press until its release. When getVector reports a
 * result, the event goes to checkGesture, which reports rotation and zoom instead of a tap, drag
 * or release. The listener must be set before any event arrives.
 */
using UnityEngine;

public abstract partial class GMZigZagPointingDevice
{
	// ---------------------------------------------------
	// const/enum
	// ---------------------------------------------------
	public interface GMZigZagPointingDeviceListener
	{
		void onTap    (int id, float x, float y);
		void onDrag   (int id, float x, float y, ref Vector2 vec);
		void onRelease(int id, float x, float y, ref Vector2 vec);
		void onZoom	  (bool is_release, float rate);
		void onRotate (bool is_release, float sin_t, float cos_t);
	}

	private class TouchInfo
	{
		public int      touchId;
		public Vector2  posTap;
		public Vector2  posNow;
		public bool     isGesture;

		public TouchInfo( int id, float x, float y )
		{
			touchId   = id;
			posTap    = new Vector2( x, y );
			posNow    = posTap;
			isGesture = false;
		}
		public void SetPos( float x, float y )
		{
			posNow = new Vector2( x, y );
		}
		public void GetVec( out Vector2 vec)
		{
			vec = posNow - posTap;
		}
	}
	private const int MAX_TOUCH = 5;

	// ---------------------------------------------------
	// variables
	// ---------------------------------------------------
	private GMZigZagPointingDeviceListener listener;
	/// <summary>
	/// Indexed directly by pointer id, so ids must stay within 0..4.
	/// </summary>
	private TouchInfo[] touchInfo = new TouchInfo[MAX_TOUCH];
	private Vector2 gestureVector = new Vector2();
	
	// ---------------------------------------------------
	// constructer
	// ---------------------------------------------------
	protected GMZigZagPointingDevice()
	{
		
	}
	public void SetListener( GMZigZagPointingDeviceListener listener )
	{
		this.listener = listener;
	}

	public abstract void Init();
	public abstract void UpdateStatus();
	
	// ---------------------------------------------------
	// event of operating
	// ---------------------------------------------------
	protected void pointTap(int id, float x, float y)
	{
        // A press always replaces the slot's record. When getVector succeeds, the press only seeds
        // gestureVector for later comparison and sends no tap.
        touchInfo[id] = new TouchInfo( id, x, y );
		
		Vector2 vec = new Vector2();
        if (getVector(id, out vec))
        {
            gestureVector = vec;
        }
        else
        {
            listener.onTap(id, x, y);
        }
	}
	
	protected void pointDrag(int id, float x, float y)
	{
        // A move for an id that was never pressed is ignored.
        if (touchInfo[id] == null) return;
        touchInfo[id].SetPos(x, y);
		
       if (checkGesture(false, id, x, y)) return;

        // A drag reports the offset from where this pointer was first pressed, not from its last
        // position.
        if (!touchInfo[id].isGesture)
        {
            // call onDrag -------
            Vector2 vec = new Vector2();
            touchInfo[id].GetVec(out vec);
            listener.onDrag(id, x, y, ref vec);
            // -------------------
        }
	}
	
	protected void pointRelease(int id, float x, float y)
	{
		// The slot is cleared on both paths, so the next press for this id starts fresh.
		if(checkGesture(true, id, x, y)){
			touchInfo[id] = null;
			return;
		}
		if(!touchInfo[id].isGesture)
		{
			Vector2 vec = new Vector2();
			touchInfo[id].GetVec(out vec);
			listener.onRelease(id, x, y, ref vec);
		}
		touchInfo[id] = null;
	}
	
	private bool checkGesture(bool is_release, int id, float x, float y)
	{
		Vector2 vec = new Vector2();
		if(!getVector(id, out vec))
		{
			return false;
		}
		
		Vector3 v1 = new Vector3(gestureVector.x, gestureVector.y, 0);
		Vector3 v2 = new Vector3(vec.x,           vec.y, 0);
		
		// The vectors are not normalized, so both values scale with their lengths. For example, a
		// previous vector of (100,0) and a current one of (0,200) give a cos of 0 and a sin of
		// 20000, and the zoom rate below is 200/100 = 2.
		float cos_t = Vector3.Dot  ( v1, v2 );
		float sin_t = Vector3.Cross( v1, v2 ).z;
		
		listener.onRotate(is_release,sin_t,cos_t);

        float d1 = Vector2.Distance(vec, Vector2.zero);
        float d2 = Vector2.Distance(gestureVector, Vector2.zero);
        float rate = d1 / d2;
        listener.onZoom(is_release, rate);
		
        // Saving the current vector makes the next call measure change from this event rather than
        // from the start.
        gestureVector = vec;
		return true;
	}
}
